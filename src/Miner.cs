/*
 * A ranged enemy: within followDistance it chases the player, and within attackDistance it stops
 * and sets the Attack trigger. AttackAnimator fires one shot and sets attacking, which blocks
 * movement until EndAttackAnimator clears it. Dashing or touching it only knocks it back and
 * starts its recoil window. Being lit, directly or by chain, sets Dying with fire sound and
 * particles, and only a direct light gives the player the torch; DieAnimator removes it.
 */
using UnityEngine;
using UnityEngine.Events;

public class Miner : Enemy
{
    public float followDistance;
    public float attackDistance;
    public float speed;
    public float acceleration;
    public float offset;

    public float pushback = 5;


    private Player player;
    private Rigidbody2D rb;
    private Animator animator;

    public GameObject bullet;


    public float recoilTime;
    /// <summary>
    /// Starts at 0, so the miner stays idle for its first recoilTime seconds.
    /// </summary>
    private float timeSncRecoil;

    public float recoilDrag;

    private bool recoiling;
    private bool attacking;

    private void Awake()
    {
        player = FindObjectOfType<Player>();
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }
    private void FixedUpdate()
    {
        if (timeSncRecoil < recoilTime)
        {
            recoiling = true;

            rb.drag = recoilDrag;
        }else
        {
            recoiling = false;
            rb.drag = 1;
        }
        timeSncRecoil += Time.deltaTime;
        // Recoil, an attack in progress, or a player outside followDistance all stop the chase and
        // the running animation.
        if (Vector2.Distance(player.transform.position, transform.position) < followDistance && !recoiling && !attacking)
        {
            if (Vector2.Distance(player.transform.position, transform.position) < attackDistance)
            {
                rb.velocity = Vector2.zero;
                // attacking is only set once AttackAnimator runs, so until then the trigger is set
                // again on each step while in range.
                animator.SetTrigger("Attack");
                animator.SetBool("Running", false);

            }
            else
            {
                Vector2 direction = player.transform.position - transform.position;

                rb.AddForce(direction.normalized * acceleration, ForceMode2D.Impulse);

                // Accumulated impulses are capped at speed.
                rb.velocity = Vector2.ClampMagnitude(rb.velocity, speed);

                animator.SetBool("Running", true);
            }
        }
        else
        {
            animator.SetBool("Running", false);
        }
    }

    public void AttackAnimator()
    {
        // SignedAngle measures from the player direction to up, counter-clockwise positive: a
        // player above gives 0, to the right +90, to the left -90, and below ±180.
        float angle = Vector2.SignedAngle(player.transform.position - transform.position, Vector2.up);


        // Instantiated without a position, so it starts at the prefab's own transform until a
        // branch below places it.
        GameObject shot = Instantiate(bullet);


        // Player above: the shot spawns offset units up and is turned 180°; each branch places it
        // offset units toward the player's side.
        if (angle < 45 && angle > -45)
        {
            shot.transform.position = new Vector2(transform.position.x, transform.position.y) + new Vector2(0, offset);
            shot.transform.rotation = Quaternion.Euler(0, 0, 180);
        }
        if (angle > 45 && angle < 135)
        {
            shot.transform.position = new Vector2(transform.position.x, transform.position.y) + new Vector2(offset, 0);
            shot.transform.rotation = Quaternion.Euler(0, 0, 90);
        }
        // At exactly ±45 or ±135 degrees no branch matches, and the shot keeps the prefab's
        // position and rotation.
        if(angle > 135 || angle < -135)
        {
            shot.transform.position = new Vector2(transform.position.x, transform.position.y) + new Vector2(0, -offset);
            shot.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        if (angle < -45 && angle > -135)
        {
            shot.transform.position = new Vector2(transform.position.x, transform.position.y) + new Vector2(-offset, 0);
            shot.transform.rotation = Quaternion.Euler(0, 0, -90);
        }


        // Blocks chasing and new attacks until EndAttackAnimator clears it.
        attacking = true;
    }
    public override void OnLit()
    {
        animator.SetTrigger("Dying");
        SoundController.soundController.PlaySound("Fire");
        ParticleCreator.creator.MinerDeath(transform);
        player.TakeTorch(transform);
    }
    public void DieAnimator()
    {
        Destroy(gameObject);
    }
    public void EndAttackAnimator()
    {
        attacking = false;
    }

    public override void OnDashed()
    {
        rb.velocity = Vector2.zero;

        rb.AddForce((player.pressVector) * pushback, ForceMode2D.Impulse);

        timeSncRecoil = 0;
        player.Recoil();
    }

    /// <summary>
    /// Unlike the candle, touching a miner does not damage the player; it is pushed along
    /// pressVector just as by a dash.
    /// </summary>
    public override void OnTouch()
    {
        rb.velocity = Vector2.zero;

        rb.AddForce((player.pressVector) * pushback, ForceMode2D.Impulse);

        timeSncRecoil = 0;

        player.Recoil();
    }

    public override void ChainLit()
    {
        animator.SetTrigger("Dying");
        SoundController.soundController.PlaySound("Fire");
        ParticleCreator.creator.MinerDeath(transform);
    }
    /// <summary>
    /// Draws the follow and attack radii, both in the default colour.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, followDistance);
        Gizmos.DrawWireSphere(transform.position, attackDistance);
    }
}
