using UnityEngine;

/// <summary>
/// The tracer that Weapon leaves for each pellet: flies from the muzzle along its forward and is
/// gone after a short life.
/// </summary>
public class HitTrailerController : MonoBehaviour
{
    public float speed = 200f;
    public float lifeTime = 0.1f;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        transform.position += transform.forward * speed * Time.deltaTime;
    }
}
