/*
 * A chasing enemy driven from FixedUpdate: within followDistance it pushes toward the player, and
 * within attackRange it sets the Attack trigger. AttackAnimator then applies the lunge, and
 * EndAttackAnimator clears inAttack so chasing can resume. The recoil timer is reset by the lunge
 * and by every hit, and while it runs, drag rises and chasing pauses for recoilTime. Lighting it,
 * directly or by chain, marks it lit and sets Dying, so it stops chasing, stops hurting on touch
 * and chain-lights any Enemy it collides with; DieAnimator removes it.
 */
using UnityEngine;
using UnityEngine.Events;

public class Candle : Enemy {

    private Rigidbody2D rb;
    private Player player;
    private Animator animator;

    public float followDistance;
    [Range(0f, 10f)]
    public float speed;
    [Range(0f, 10f)]
    public float acceleration;
    public float attackRange=2;
    public float attackForce;

    public float recoilTime;
    /// <summary>
    /// Starts at 0, so the candle is in recoil for its first recoilTime seconds after spawning.
    /// </summary>
    private float timeSncRecoil;
    public float recoilDrag;

    public float pushback = 5;

    private bool recoiling;
    private bool inAttack;

    private bool lit;

    void Awake()
    {
        rb = GetComponent < Rigidbody2D>();
        player = FindObjectOfType<Player>();
        animator = GetComponent < Animator> ();
    }

    public void FixedUpdate()
    {
        Move();
    }
    private void Move()
    {
        // Each reset of the timer by a hit or a lunge starts a window of recoilDrag; after it,
        // drag returns to 1.
        if (timeSncRecoil < recoilTime)
        {
            recoiling = true;

            rb.drag = recoilDrag;
        }
        else
        {
            recoiling = false;
            rb.drag = 1;
        }
        // Time.deltaTime inside FixedUpdate gives the fixed step, so the timer counts real
        // seconds.
        timeSncRecoil += Time.deltaTime;

        animator.SetBool("Recoiling", recoiling);
        // Checked before the inAttack gate, so while the player stays in range the trigger is set
        // again on each step.
        if(Vector2.Distance(player.transform.position, transform.position) < attackRange)
        {
            Attack();
        }
        if (!inAttack)
        {
            if (Vector2.Distance(player.transform.position, transform.position) < followDistance)
            {
                // A lit or recoiling candle in follow range gets no chase force and is left to
                // drift under the drag.
                if (!recoiling && !lit)
                {
                    Vector2 direction = player.transform.position - transform.position;

                    rb.AddForce(direction.normalized * acceleration, ForceMode2D.Impulse);
                    // The impulse adds up each step, and the clamp holds speed at most speed, e.g.
                    // at most 3 units a second when speed is 3.
                    rb.velocity = Vector2.ClampMagnitude(rb.velocity, speed);

                    // Facing is flipped by a 180° turn about Y rather than by scale.
                    if (direction.x < 0)
                    {
                        transform.rotation = Quaternion.Euler(0, 180, 0);
                    }
                    else
                    {
                        transform.rotation = Quaternion.Euler(0, 0, 0);
                    }
                    animator.SetBool("Running", true);
                }
                else
                {
                    // Overrides the value set above, so a lit candle in follow range keeps the
                    // recoil animation on.
                    animator.SetBool("Recoiling", true);
                }

            }
            else
            {
                animator.SetBool("Running", false);
            }
        }
    }
    void Attack()
    {
        inAttack = true;
        animator.SetTrigger("Attack");
    }
    /// <summary>
    /// The lunge zeroes velocity, so only attackForce along the player direction remains; resetting
    /// the timer also applies recoilDrag, which slows the lunge and pauses chasing.
    /// </summary>
    public void AttackAnimator()
    {
        Vector2 direction = player.transform.position - transform.position;

        timeSncRecoil = 0;

        rb.velocity = Vector2.zero;

        rb.AddForce(direction.normalized * attackForce, ForceMode2D.Impulse);
    }
    public void EndAttackAnimator()
    {
        inAttack = false;
    }
    public void DieAnimator()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// A direct light pushes with half of pushback along the player's pressVector, e.g. 2.5 at the
    /// default 5, and hands the player the torch.
    /// </summary>
    public override void OnLit()
    {
        lit = true;
        animator.SetTrigger("Dying");

        rb.velocity = Vector2.zero;

        rb.AddForce((player.pressVector) * pushback/2, ForceMode2D.Impulse);

        timeSncRecoil = 0;

        player.Recoil();
        player.TakeTorch(transform);


        SoundController.soundController.PlaySound("Fire");
        ParticleCreator.creator.CandleDeath(transform);
        

    }
    public override void ChainLit()
    {
        lit = true;

        animator.SetTrigger("Dying");

        SoundController.soundController.PlaySound("Fire");

        ParticleCreator.creator.CandleDeath(transform);
    }
    public override void OnDashed()
    {
        rb.velocity = Vector2.zero;

        rb.AddForce((player.pressVector) * pushback, ForceMode2D.Impulse);

        timeSncRecoil = 0;
        player.Recoil();
    }

    /// <summary>
    /// Only an unlit candle hurts the player; once lit, touching it does nothing.
    /// </summary>
    public override void OnTouch()
    {
        if (!lit)
        {
            player.DamagePlayer();
            rb.velocity = Vector2.zero;

            Vector2 direction = player.transform.position - transform.position;
            
            
            timeSncRecoil = 0;
            // The direction is not normalized, so the knock-back grows with distance: pushback 5
            // and a player 2 units to the right give an impulse of (-5, 0).
            rb.AddForce(-direction *pushback/2, ForceMode2D.Impulse);

            player.RecoilDirection(direction);
        }
    }

    /// <summary>
    /// Spreads fire only while lit; any object with an Enemy component that it bumps then runs its
    /// own ChainLit.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.GetComponent<Enemy>() != null && lit)
        {
            col.gameObject.GetComponent<Enemy>().ChainLit();
        }
    }



    /// <summary>
    /// Draws the follow radius in the default colour and the attack radius in red.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, followDistance);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, attackRange);
    }

}
