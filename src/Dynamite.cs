/*
 * A walking bomb. In FixedUpdate it chases the player within detectRange, and within blowRange it
 * stops, lights its fuses and sets the Explode trigger once. BlowUpAnimator does the blast: every
 * Enemy in the shockwave circle is pushed away, and those within killRadiusEnemies are chain-lit.
 * The player is pushed within shockwaveRadius and damaged within killRadiusPlayer, and then the
 * dynamite destroys itself. Being lit, directly or by chain, also sets Explode, while a dash only
 * knocks it back and starts its recoil window.
 */
using UnityEngine;
using UnityEngine.Events;

public class Dynamite : Enemy
{
    [Range(0f, 30f)]
    public float detectRange=10;
    [Range(0f, 20f)]
    public float blowRange=5;
    [Range(0f, 20f)]
    public float killRadiusPlayer=5;
    [Range(0f, 20f)]
    public float killRadiusEnemies=7;
    [Range(0f, 20f)]
    public float shockwaveRadius=13;
    public float pushback;
    public float speed;
    public float acceleration;
    public float recoilTime;
    /// <summary>
    /// The recoil timer starts at 0, so the dynamite neither chases nor arms during its first
    /// recoilTime seconds.
    /// </summary>
    private float timeSncRecoil;

    public float recoilDrag;

    public float shockwaveForce=10;
    private bool recoiling;
    private bool exploding;

    public ParticleSystem fuseA;
    public ParticleSystem fuseB;

    private Player player;
    private Rigidbody2D rb;
    private Animator animator;

    private void Awake()
    {
        player = FindObjectOfType<Player>();
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        // The fuses are stopped at spawn so they only show once it has been lit or armed.
        fuseA.Stop();
        fuseB.Stop();
    }
    private void FixedUpdate()
    {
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
        timeSncRecoil += Time.deltaTime;
        // Chase and arming both need the player in detectRange, no recoil window running, and no
        // explosion already started.
        if (Vector2.Distance(player.transform.position, transform.position) < detectRange && !recoiling && !exploding)
        {
            // Within blowRange it stops and sets the Explode trigger once; the animation then drives
            // ParticlesAnimator and BlowUpAnimator.
            if(Vector2.Distance(player.transform.position, transform.position) < blowRange)
            {
                exploding = true;
                SoundController.soundController.PlaySound("Fire");
                fuseA.Play();
                fuseB.Play();
                animator.SetTrigger("Explode");
                rb.velocity = Vector2.zero;
                
            }
            else
            {
                Vector2 direction = player.transform.position - transform.position;

                direction = direction.normalized;

                rb.AddForce(direction * acceleration, ForceMode2D.Impulse);

                // The impulse accumulates each step, and the clamp keeps speed at most speed.
                rb.velocity = Vector2.ClampMagnitude(rb.velocity, speed);
            }
        }
    }
    /// <summary>
    /// Only spawns the explosion particles, which follow this transform; the blast itself is in
    /// BlowUpAnimator.
    /// </summary>
    public void ParticlesAnimator()
    {
        ParticleCreator.creator.Explosion(transform);
        
    }
    public void BlowUpAnimator()
    {
        SoundController.soundController.PlaySound("Explosion");
        // Enemies are found by collider overlap, but the kill test below uses transform distance,
        // so a collider reaching into the circle can belong to an enemy whose centre is farther
        // out.
        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, shockwaveRadius);

        foreach (Collider2D col in cols)
        {
            Enemy e = col.GetComponent<Enemy>();

            // Skips itself; an enemy whose object carries several overlapping colliders is pushed
            // once per collider.
            if (e != null && e != this)
            {
                if (Vector2.Distance(e.transform.position, transform.position) < killRadiusEnemies)
                {
                    Vector2 direction = transform.position - e.transform.position;

                    // The negated direction points from the dynamite to the enemy, so the impulse
                    // drives enemies outward.
                    e.GetComponent<Rigidbody2D>().AddForce(-direction.normalized * shockwaveForce, ForceMode2D.Impulse);

                    e.ChainLit();
                }
                else
                {
                    Vector2 direction = transform.position - e.transform.position;

                    e.GetComponent<Rigidbody2D>().AddForce(-direction.normalized * shockwaveForce, ForceMode2D.Impulse);

                }
            }
           

            
        }

        // The player is tested by distance alone, not through the overlap list: with the defaults
        // 5 and 13, a player 8 units away is pushed but not damaged.
        float playerDistance = Vector2.Distance(player.transform.position, transform.position);

        if(playerDistance < killRadiusPlayer)
        {
            Vector2 direction = transform.position - player.transform.position;

            player.GetComponent<Rigidbody2D>().AddForce(-direction.normalized * shockwaveForce, ForceMode2D.Impulse);

            // Resets the player's own recoil timer after the blast push.
            player.timeSncRecoil = 0;

            player.DamagePlayer();
        }else if(playerDistance < shockwaveRadius)
        {
            Vector2 direction = transform.position - player.transform.position;

            player.GetComponent<Rigidbody2D>().AddForce(-direction.normalized * shockwaveForce, ForceMode2D.Impulse);

            player.timeSncRecoil = 0;
        }



        // Destroyed in the same call, after all forces are applied.
        Destroy(gameObject);

    }
    /// <summary>
    /// A direct light sets Explode, knocks it away along the player's pressVector with full
    /// pushback, and passes the torch to the player.
    /// </summary>
    public override void OnLit()
    {
        fuseA.Play();
        fuseB.Play();
        SoundController.soundController.PlaySound("Fire");
        animator.SetTrigger("Explode");
        rb.velocity = Vector2.zero;

        rb.AddForce((player.pressVector) * pushback, ForceMode2D.Impulse);

        timeSncRecoil = 0;

        player.Recoil();
        player.TakeTorch(transform);
    }
    /// <summary>
    /// A chain light arms it in place, with no knock-back and no torch.
    /// </summary>
    public override void ChainLit()
    {
        fuseA.Play();
        fuseB.Play();
        SoundController.soundController.PlaySound("Fire");
        animator.SetTrigger("Explode");

        rb.velocity = Vector2.zero;
    }

    /// <summary>
    /// Touching the dynamite has no effect.
    /// </summary>
    public override void OnTouch()
    {
        
    }
    public override void OnDashed()
    {
        rb.velocity = Vector2.zero;

        rb.AddForce((player.pressVector) * pushback, ForceMode2D.Impulse);

        timeSncRecoil = 0;
        player.Recoil();
    }

    /// <summary>
    /// Detect and blow ranges in the default colour, player kill radius red, enemy kill radius
    /// magenta, shockwave blue.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, detectRange);
        Gizmos.DrawWireSphere(transform.position, blowRange);
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, killRadiusPlayer);

        Gizmos.color = Color.magenta;
        Gizmos.DrawWireSphere(transform.position, killRadiusEnemies);

        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, shockwaveRadius);
        
    }

}
