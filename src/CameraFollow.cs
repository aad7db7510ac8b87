/*
 * Moves the camera toward the pivot's x and y each frame while keeping its own depth. It also
 * tilts the camera toward the mouse cursor in proportion to the cursor's world distance from the
 * pivot, capped at 30 degrees on each axis.
 */
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform shotgutPivot;
    public float horizontalThreshold = 10f;

    void Update()
    {
        Vector3 mousePosition = Input.mousePosition;
        mousePosition.z = Camera.main.transform.position.z * -1;

        float distance = Vector3.Distance(Camera.main.ScreenToWorldPoint(mousePosition), shotgutPivot.position);
        Vector3 direction = (Camera.main.ScreenToWorldPoint(mousePosition) - shotgutPivot.position).normalized;
        direction.z = 0;
        if(distance > horizontalThreshold)
        {
            Vector3 newTarget = shotgutPivot.position + direction * horizontalThreshold;
        }

        Vector3 newCameraPosition = new Vector3(shotgutPivot.position.x, shotgutPivot.position.y, transform.position.z);

        transform.position = Vector3.Lerp(transform.position, newCameraPosition, Time.deltaTime / 0.3f);
        // Pitch uses the negated y so a cursor above the pivot tilts the camera up; a cursor 5
        // units to the right gives yaw 5 and pitch 0, while 40 units to the right clamps yaw to
        // 30.
        transform.rotation = Quaternion.Euler(Mathf.Clamp(distance * -direction.y, -30f, 30f), Mathf.Clamp(distance * direction.x, -30f, 30f), transform.rotation.eulerAngles.z);
    }
}
