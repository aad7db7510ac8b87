using UnityEngine;

/// <summary>
/// A fire that ParticleCollision puts out: Extinguish stops its fire particles.
/// </summary>
public class ExtinguishableFire : MonoBehaviour
{
    public ParticleSystem fireParticleSystem;

    public void Extinguish()
    {
        fireParticleSystem.Stop();
    }
}
