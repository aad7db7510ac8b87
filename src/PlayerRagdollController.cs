/*
 * Runs the same animation-to-ragdoll switch as for enemies, but for the player. Start sets every
 * Rigidbody on this object and its children to kinematic and disables every Collider there.
 */
using UnityEngine;

public class PlayerRagdollController : MonoBehaviour
{
    private Collider[] colliders;
    private Rigidbody[] rigidbodies;

    private Vitals vitals;
    private Animator animator;

    void Start()
    {
        colliders = GetComponentsInChildren<Collider>();
        rigidbodies = GetComponentsInChildren<Rigidbody>();
        
        vitals = GetComponentInParent<Vitals>();

        animator = GetComponent<Animator>();

        foreach (Rigidbody rigidbody in rigidbodies)
        {
            rigidbody.isKinematic = true;
        }
        foreach (Collider collider in colliders)
        {
            collider.enabled = false;
        }
    }

    void Update()
    {
        // When the parent Vitals reports death, the physics parts are released and the Animator
        // stops; this repeats each frame afterward.
        if (vitals.isDead)
        {
            foreach (Rigidbody rigidbody in rigidbodies)
            {
                rigidbody.isKinematic = false;
            }
            foreach (Collider collider in colliders)
            {
                collider.enabled = true;
            }

            animator.enabled = false;
        }
    }
}
