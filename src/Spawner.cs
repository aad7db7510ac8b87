/*
 * Spawn instantiates the enemy prefab as a child of this object, and a black cube marks the spot
 * when the object is selected.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject enemy;

    public void Spawn()
    {
        Instantiate(enemy, transform);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.black;
        Gizmos.DrawCube(transform.position, Vector3.one);
    }
}
