/*
 * Raises UnityEvents when a collider with requiredTag enters, leaves or stays inside this object's
 * trigger. Enter and exit each invoke their event after their own delay, running as a coroutine.
 * While a delay is pending, further entries or exits of the same kind are ignored, so a burst
 * produces one invocation. Stay fires with no delay on every physics step.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvents : MonoBehaviour
{
    [Tooltip("Object that enters this trigger must have this tag.")]
    public string requiredTag = "Player";

    public UnityEvent onTriggerEnter = new UnityEvent();

    [Space(16)]
    public float enterDelay;
    private bool isEnterRunning = false;

    IEnumerator Enter()
    {
        isEnterRunning = true;
        yield return new WaitForSeconds(enterDelay);
        onTriggerEnter.Invoke();
        isEnterRunning = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(requiredTag))
        {
            // For example, with an enterDelay of 2, a second entry at 1 second is dropped, and the
            // event fires once at 2 seconds.
            if (!isEnterRunning)
            {
                StartCoroutine(Enter());
            }
        }
    }

    public UnityEvent onTriggerExit = new UnityEvent();

    [Space(16)]
    public float exitDelay;
    private bool isExitRunning = false;

    IEnumerator Exit()
    {
        isExitRunning = true;
        yield return new WaitForSeconds(exitDelay);
        onTriggerExit.Invoke();
        isExitRunning = false;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(requiredTag))
        {
            if (!isExitRunning)
            {
                StartCoroutine(Exit());
            }
        }
    }

    [Space(16)]
    public UnityEvent onTriggerStay = new UnityEvent();

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag(requiredTag))
        {
            onTriggerStay.Invoke();
        }
    }
}
