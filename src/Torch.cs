/*
 * Moves the torch every physics step in one of three ways, chosen by its target. When the target
 * is the player, it floats holdDistance ahead along the pressed direction. Any other target makes
 * it chase and point at that target. With no target, it waits until the player comes within
 * pickupDistance, then returns the torch through RegainTorch. Player.TakeTorch sets the target
 * through SetTarget.
 */
using UnityEngine;

public class Torch : MonoBehaviour
{
    [Range(0,1)] public float moveSpeed = 0.1f;
    [Range(0, 1)] public float playerMoveSpeed = 0.3f;

    private Player player;

    [SerializeField] private Transform target;

    [Range(0,4)] public float holdDistance = 1f;

    public float pickupDistance = 1f;

    private void Awake()
    {
        player = FindObjectOfType<Player>();

        target = player.transform;
    }

    private void FixedUpdate()
    {
        Follow();
    }

    private void Follow()
    {
        // The target is null after SetTarget(null), and Unity's equality check also reports a
        // destroyed target object as null.
        if(target == null)
        {
            if(Vector2.Distance(player.transform.position, transform.position) < pickupDistance)
            {
                player.RegainTorch();

                target = player.transform;
            }
        }
        else if (target == player.transform)
        {
            // Normalizing keeps the hold distance the same on diagonals; a zero pressVector puts
            // the torch on the player.
            var holdVec = player.pressVector.normalized * holdDistance;
            Vector2 holdTarget = new Vector2(player.transform.position.x, player.transform.position.y) + holdVec;

            // Each step closes a playerMoveSpeed share of the gap to the hold point.
            transform.position = Vector2.Lerp(transform.position, holdTarget, playerMoveSpeed);
            // Negating SignedAngle turns the torch's up axis toward pressVector, e.g. (1, 0) gives
            // 90, so the torch is rotated -90 degrees and points right.
            transform.rotation = Quaternion.Euler(0, 0, -Vector2.SignedAngle(player.pressVector, Vector2.up));
        }
        else
        {
            transform.position = Vector2.Lerp(transform.position, target.position, moveSpeed);
            // Points the torch along the remaining gap to the target, using the same angle rule as
            // the held case.
            transform.rotation = Quaternion.Euler(0,0,-Vector2.SignedAngle(target.position - transform.position, Vector2.up));
        }
    }

    public void SetTarget(Transform targetTransform)
    {
        target = targetTransform;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, pickupDistance);
    }
}
