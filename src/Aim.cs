/*
 * Each frame while the parent CharacterController is enabled, turns the pivot toward the mouse: it
 * projects the cursor into the world, flattens the direction onto the XY plane, places the target
 * 100 units out along it and aims the pivot at the target.
 */
using UnityEngine;

public class Aim : MonoBehaviour
{
    public Transform target;
    public Transform shotgutPivot;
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
        Vector3 direction = (Camera.main.ScreenToWorldPoint(mousePosition) - shotgutPivot.position).normalized;
        direction.z = 0;
        target.position = shotgutPivot.position + direction * 100;
        Debug.DrawRay(shotgutPivot.position, direction * 100);
        shotgutPivot.LookAt(target);

    }
}
