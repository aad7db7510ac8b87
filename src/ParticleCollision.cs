using System.Collections.Generic;
using UnityEngine;

public class ParticleCollision : MonoBehaviour
{
    private ParticleSystem m_ParticleSystem;

    // set of collisions
    private List<ParticleCollisionEvent> m_CollisionEvents = new List<ParticleCollisionEvent>();

    // Start is called before the first frame update
    void Start()
    {
        m_ParticleSystem = GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Reuses m_CollisionEvents so GetCollisionEvents fills one list instead of allocating per
    /// call. Needs the collision module set to send collision messages.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        // collision count
        int numCollisionEvents = m_ParticleSystem.GetCollisionEvents(other, m_CollisionEvents);

        // iterate to get each collision that ocurrs
        for (int i = 0; i < numCollisionEvents; i++)
        {
            // is fire?
            ExtinguishableFire extinguishable = m_CollisionEvents[i].colliderComponent.GetComponent<ExtinguishableFire>();
            // Only colliders carrying ExtinguishableFire react; all others are skipped.
            if (extinguishable != null)
            {
                extinguishable.Extinguish();
            }
        }
    }
}
