/*
 * Removes its GameObject lifeTime seconds after start; Unity runs this IEnumerator Start as a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DecalDestroyer : MonoBehaviour {
    
    public float lifeTime = 5f;

    private IEnumerator Start () {
        yield return new WaitForSeconds(lifeTime);
        Destroy(gameObject);
    }
}
