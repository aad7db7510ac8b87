using UnityEngine;

/// <summary>
/// Turns the enemy's weapon pivot toward the player each frame, as Aim does for the player's
/// shotgun, so EnemyFire's shots fly at the player. Enemy disables it on death.
/// </summary>
public class EnemyAim : MonoBehaviour
{
    // The player's pivot is at the feet; the aim goes this far above it.
    public float heightOffset = 1f;
    private Transform target;

    void Start()
    {
        target = GameObject.FindWithTag("Player").transform;
    }

    void Update()
    {
        Vector3 direction = target.position + Vector3.up * heightOffset - transform.position;
        // z is cleared so the aim stays in the play plane, as Aim does.
        direction.z = 0;
        transform.rotation = Quaternion.LookRotation(direction);
    }
}
