/*
 * Moves the camera every physics step toward the player's position plus a look-ahead offset, then
 * snaps it to the pixel grid. The offset points along the player's last pressed direction
 * (Player.pressVector) and grows with a smoothed player speed, except during a dash
 * (Player.inDash), when it uses a fixed factor. Awake takes the player from FindObjectOfType, so
 * the scene needs a Player before this runs.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [Range(0,1)] public float damping;
    [Range(0.8f, 1)] public float velocityDamping;

    [Range(0, 5)] public float lookAhead;
    [Range(0, 1)] public float lookAheadSmoothing;

    Vector2 goal;
    Vector2 lookAheadOffset;
    float targetSpeed;

    UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera pxCam;
    Player player;
    Transform target;
    Rigidbody2D playerRb;

    private void Awake()
    {
        pxCam = GetComponent<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>();
        player = FindObjectOfType<Player>();
        playerRb = player.GetComponent<Rigidbody2D>();
        target = player.transform;
    }

    private void FixedUpdate()
    {
        var forward = Vector2.zero;

        if (!player.inDash)
        {
            forward = player.pressVector.normalized;
            if (targetSpeed > playerRb.velocity.magnitude)
            {
                targetSpeed = Mathf.Lerp(playerRb.velocity.magnitude, targetSpeed, velocityDamping);
            }
            else
            {
                targetSpeed = playerRb.velocity.magnitude;
            }
            // Offset length is lookAhead × speed / 10, e.g. 2 × 5 / 10 = 1 unit, blended with the
            // last offset, which keeps a lookAheadSmoothing share.
            lookAheadOffset = Vector2.Lerp(forward.normalized * lookAhead * targetSpeed / 10, lookAheadOffset, lookAheadSmoothing);
        }
        else
        {
            forward = player.pressVector.normalized;
            float dashMult = 1;
            // A dash uses a speed factor of 1, so the target offset is lookAhead / 10 in the
            // pressed direction.
            lookAheadOffset = Vector2.Lerp(forward.normalized * lookAhead * dashMult / 10, lookAheadOffset, lookAheadSmoothing);

        }



        goal = new Vector2(target.position.x, target.position.y) + lookAheadOffset;

        // Each step closes a damping share of the gap; 0 never moves, 1 jumps straight to the
        // goal.
        Vector2 newPosition = Vector2.Lerp(transform.position, goal, damping);
        transform.position = new Vector3(newPosition.x, newPosition.y, transform.position.z);

        // Rounding comes last, so the stored position always sits on the pixel grid even though
        // the lerp yields fractions.
        transform.position = pxCam.RoundToPixel(transform.position);
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, 0.3f);

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(goal, 0.3f);
    }
}
