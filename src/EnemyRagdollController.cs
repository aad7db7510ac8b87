/*
 * Switches an enemy between animation and ragdoll. Start makes every Rigidbody on this object and
 * its children kinematic and turns every such Collider off so the Animator alone drives the bones.
 */
using UnityEngine;

public class EnemyRagdollController : MonoBehaviour
{
    private Collider[] colliders;
    private Rigidbody[] rigidbodies;

    private Enemy enemy;
    private Animator animator;

    void Start()
    {
        colliders = GetComponentsInChildren<Collider>();
        rigidbodies = GetComponentsInChildren<Rigidbody>();
        
        enemy = GetComponentInParent<Enemy>();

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
        // After the parent Enemy is marked dead, the bodies become physical, the colliders come
        // back and the Animator stops; this repeats every frame after death.
        if (enemy.isDead)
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
