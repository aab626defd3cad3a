/*
 * Bends the tail sprite toward the parent body's travel direction each frame. It reads the parent
 * Rigidbody2D's velocity, mirrors leftward headings about the vertical, and keeps only a fraction
 * of the angle. When the body is standing still, the tail's rotation is left unchanged.
 */
using UnityEngine;

public class AhriTail : MonoBehaviour
{
    private Rigidbody2D ahri;
    [SerializeField, Range(0, 1)] private float degree = 0.5f; 
    
    private void Awake() {
        ahri = GetComponentInParent<Rigidbody2D>();
    }

    private void Update() {
        Vector3 forward = ahri.velocity;
        if (forward == Vector3.zero) return;
        float angle = Vector3.Angle(forward, ahri.transform.right);
        Vector3 cross_result = Vector3.Cross(forward, ahri.transform.right);
        
        if (cross_result.z < 0.0f) angle = -angle;
        
        transform.localRotation = Quaternion.Euler(0, 0, angle);

        // The heading is normalised to 0..360. A heading between 90 and 270 is mirrored, so 135
        // becomes 45 and 180 becomes 0. LerpAngle then keeps the `degree` fraction: 45 with 0.5
        // gives 22.5.
        float targetAngle = (Mathf.Atan2(forward.y, forward.x) * Mathf.Rad2Deg + 360.0f) % 360.0f;
        if (90 < targetAngle && targetAngle < 270) {
            targetAngle = 180 - targetAngle;
        }
        targetAngle = Mathf.LerpAngle(0, targetAngle, degree);
        transform.localRotation = Quaternion.Euler(0, 0, targetAngle);
    }
}
