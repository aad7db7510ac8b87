/*
 * Turns the character's parent to face the side of the screen the mouse is on and tells Movement
 * which way it faces; nothing happens while the parent CharacterController is disabled.
 */
using UnityEngine;

public class DirectionController : MonoBehaviour
{
    public float duration = 0.1f;
    public Transform parentTransform;
    public Movement movement;
    private CharacterController controller;

    private void Start()
    {
        controller = GetComponentInParent<CharacterController>();
    }
    void Update()
    {
        if(!controller.enabled)
            return;

        Vector3 mousePosition = Input.mousePosition;
        mousePosition.z = Camera.main.transform.position.z * -1;

        Vector3 mouseWorldPosition = Camera.main.ScreenToWorldPoint(mousePosition);
        float rotationY = 90f;
        if(transform.position.x > mouseWorldPosition.x){
            rotationY = -90f;
            movement.direction = -1;
        }else{
            movement.direction = 1;
        }

        // The lerp fraction is Time.deltaTime / duration, so at 60 fps with duration 0.1 each
        // frame closes about a sixth of the remaining turn.
        parentTransform.rotation = Quaternion.Lerp(parentTransform.rotation, Quaternion.Euler(0, rotationY, 0), Time.deltaTime / duration);

    }

}
