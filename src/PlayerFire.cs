/*
 * Fires and reloads the player's Weapon every frame the matching button is held. Once Vitals
 * disables the CharacterController at death, both stop.
 */
using UnityEngine;

public class PlayerFire : MonoBehaviour
{
    public Weapon weapon;

    private CharacterController controller;
    private Animator animator;

    private void Fire()
    {
        if (Input.GetButton("Fire1"))
        {
            weapon.Fire();
        }
    }

    private void Reload()
    {
        if (Input.GetButton("Reload"))
        {
            weapon.Reload();
        }
    }

    void Start()
    {
        controller = GetComponent<CharacterController>();
        animator = GetComponentInChildren<Animator>();
    }

    void Update()
    {
        if (!controller.enabled)
        {            
            return;
        }
        
        Fire();
        Reload();
    }
}
