/*
 * Eases this object toward the target's position plus offset during each physics step, and does
 * nothing while there is no target.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform target;

    public float smoothSpeed = 5f;
    public Vector3 offset = new Vector3(0, 0, -10);

    private Vector3 desiredPosition;
    private Vector3 smoothedPosition;

    void FixedUpdate()
    {
        if (target == null) return;

        desiredPosition = target.position + offset;
        // The blend factor is smoothSpeed times the fixed step; at 5 and 0.02 seconds, 10% of the
        // remaining gap is closed per step.
        smoothedPosition = Vector3.Lerp(
            transform.position,
            desiredPosition,
            smoothSpeed * Time.fixedDeltaTime
        );
        transform.position = smoothedPosition;
    }
}
