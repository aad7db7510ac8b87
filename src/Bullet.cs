using UnityEngine;

/// <summary>
/// The projectile that Weapon.ShootProjectile fires: flies along its forward, hands its damage to
/// the Vitals it meets and is gone; a bullet that meets nothing is gone after lifeTime.
/// </summary>
public class Bullet : MonoBehaviour
{
    public float damage;
    public float speed = 30f;
    public float lifeTime = 3f;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        float step = speed * Time.deltaTime;
        // The ray covers this frame's flight, so the bullet cannot pass through what it meets.
        if (Physics.Raycast(transform.position, transform.forward, out RaycastHit hit, step))
        {
            Vitals vitals = hit.collider.GetComponent<Vitals>();
            if (vitals)
            {
                vitals.TakeDamage(damage);
            }
            Destroy(gameObject);
            return;
        }
        transform.position += transform.forward * step;
    }
}
