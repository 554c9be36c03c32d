/*
 * Drives the player from key input with impulse forces, and runs dash, recoil and damage timers
 * that advance by Time.deltaTime inside FixedUpdate. Update only catches the one-frame dash key
 * press in a flag, and Movement consumes it on the next physics step. Movement also keeps
 * pressVector and inDash, which the camera and torch read. Enemy contact comes from collisions and
 * from overlap checks during a dash, and goes to OnLit, OnDashed or OnTouch depending on the dash
 * and hasTorch. The static hasTorch and playerTr are shared across the game and set again in
 * Awake.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public float maxSpeed;
    public float acceleration;
    public static bool hasTorch = true;

    public float dashForce = 10f;
    public float dashLength = 0.2f;
    public float dashDrag = 1f;
    /// <summary>
    /// Counts up from the start of the last dash; the player is dashing below dashLength and can
    /// dash again once it passes dashRegainTime.
    /// </summary>
    private float timeSncDash;
    /// <summary>
    /// GetKeyDown is true only for one frame, which may have no physics step, so the press is kept
    /// here until Movement runs.
    /// </summary>
    private bool dashNextFixed;
    public float dashRegainTime;

    public float stopDrag;
    public float dashFallthroughTime = 0.4f;

    public float recoilWithTorch = 10f;
    public float recoilWithoutTorch = 5f;
    public float recoilTime = 0.2f;
    /// <summary>
    /// Reset to 0 by Recoil and RecoilDirection; below recoilTime, key forces, the speed clamp and
    /// normal drag are skipped.
    /// </summary>
    [HideInInspector] public float timeSncRecoil;

    [Space(10)]
    public int maxHp = 3;
    int hp;

    public float damageRecoil = 10f;
    public float invincibleTime = 1f;
    private float timeSncDamage;
    private bool invincible;

    public static Transform playerTr;

    public float damagePushbackRange;
    public float damagePushbackForce;

    public float dashExtraRange;

    public ParticleSystem particleReady;
    public ParticleSystem particleUnready;

    public ParticleSystem dashSystem;

    bool dying;

    [Space(10)]
    public KeyCode upKey;
    public KeyCode downKey;
    public KeyCode leftKey;
    public KeyCode rightKey;
    public KeyCode dashKey;

    Rigidbody2D rb;
    SpriteRenderer rend;
    Torch torch;
    Collider2D col;
    HeartDisplay heartDisplay;
    UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera pxCam;

    TileSetup tileSetup;

    Animator animator;

    /// <summary>
    /// Each axis is -1, 0 or 1 and keeps its last value when no key is held, so it also records the
    /// facing.
    /// </summary>
    [HideInInspector] public Vector2 pressVector;
    bool inRecoil;
    [HideInInspector] public bool inDash;
    /// <summary>
    /// Starts false, so the first dash is possible only after the timer passes dashRegainTime.
    /// </summary>
    bool canDash;
    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        rend = GetComponent<SpriteRenderer>();
        torch = FindObjectOfType<Torch>();
        col = GetComponent<Collider2D>();
        heartDisplay = FindObjectOfType<HeartDisplay>();
        pxCam = FindObjectOfType<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>();

        tileSetup = FindObjectOfType<TileSetup>();

        animator = GetComponent<Animator>();

        hp = maxHp;

        hasTorch = true;

        if (playerTr != null)
            Debug.LogWarning("Player transform already set");

        playerTr = transform;

        // Called in Awake so that spawnPosition is ready when Start reads it.
        tileSetup.StartTiles();
    }

    private void Start()
    {
        transform.position = tileSetup.spawnPosition;
    }

    void Update()
    {
        if (Input.GetKeyDown(dashKey) && canDash)
            dashNextFixed = true;
            

        if(Input.GetKeyDown(KeyCode.R))
            Die();
    }
    private void FixedUpdate()
    {
        Movement();
    }

    private void Movement()
    {
        bool pressingAny = false;
        bool pressingHorizontal = false;

        bool pressingVertical = false;

        // Inside FixedUpdate, Time.deltaTime is the fixed step length.
        timeSncRecoil += Time.deltaTime;
        inRecoil = timeSncRecoil < recoilTime;
        // Starting a dash zeroes velocity but adds no impulse here; DashForce adds the push.
        if (dashNextFixed && !inRecoil && canDash)
        {
            dashSystem.Play();
            canDash = false;
            dashNextFixed = false;
            rb.velocity = Vector2.zero;
            timeSncDash = 0;

            animator.SetTrigger("Dash");
        }

        // The test uses the timer before it is raised, so a dash starting this step sees 0; with
        // dashLength 0.2 and a 0.02 step, inDash holds for 10 steps.
        inDash = timeSncDash < dashLength;
        if (timeSncDash > dashRegainTime)
            canDash = true;

        timeSncDash += Time.deltaTime;

        //Enemy contact
        if(inDash)
        {
            // The hit check runs only on the steps where the timer equals three or eight fixed
            // steps, e.g. 0.06 and 0.16 at a 0.02 step; repeated additions drift from the product,
            // so the comparison is approximate.
            if(Mathf.Approximately(timeSncDash, Time.deltaTime * 3) || Mathf.Approximately(timeSncDash, Time.deltaTime * 8))
            {
                // Enemies within dashExtraRange count as dash hits even without a collision, so
                // one enemy can get several contact calls in one dash.
                Collider2D[] enemiesHit = Physics2D.OverlapCircleAll(transform.position, dashExtraRange);
                foreach(Collider2D enemy in enemiesHit)
                {
                    if(enemy.gameObject.GetComponent<Enemy>() != null)
                        EnemyContact(enemy);
                }
            }
        }
        // Tested before the raise, so the step that DamagePlayer resets to 0 is invincible.
        invincible = invincibleTime > timeSncDamage;
        timeSncDamage += Time.deltaTime;

        // Up wins over down and left over right; holding one key from each pair adds two impulses
        // per step.
        if (!inDash && !inRecoil && !dying)
        {
            if (Input.GetKey(upKey))
                rb.AddForce(Vector2.up * acceleration, ForceMode2D.Impulse);
            else if (Input.GetKey(downKey))
                rb.AddForce(Vector2.down * acceleration, ForceMode2D.Impulse);

            if (Input.GetKey(leftKey))
                rb.AddForce(Vector2.left * acceleration, ForceMode2D.Impulse);
            else if (Input.GetKey(rightKey))
                rb.AddForce(Vector2.right * acceleration, ForceMode2D.Impulse);
        }

        // This runs outside the movement block, so the facing still follows the keys during a
        // dash, a recoil or dying.
        if (Input.GetKey(upKey))
        {
            pressingAny = true;
            pressingVertical = true;

            pressVector.y = 1;
        }
        else if (Input.GetKey(downKey))
        {
            pressingAny = true;
            pressingVertical = true;

            pressVector.y = -1;
        }

        if (Input.GetKey(leftKey))
        {
            pressingAny = true;
            pressingHorizontal = true;

            pressVector.x = -1;
        }
        else if (Input.GetKey(rightKey))
        {
            pressingAny = true;
            pressingHorizontal = true;

            pressVector.x = 1;
        }

        // Dash and recoil impulses may exceed maxSpeed because the clamp is skipped during them.
        if (rb.velocity.magnitude > maxSpeed && !inDash && !inRecoil)
            rb.velocity = Vector2.ClampMagnitude(rb.velocity, maxSpeed);

        if (!inDash && !inRecoil)
        {
            // High stopDrag applies only when no direction key is held; with keys held, drag is 0
            // and speed is bounded by the clamp.
            if (!pressingAny && !pressingHorizontal)
            {
                rb.drag = stopDrag;
            }
            else
            {
                rb.drag = 0;
            }
        }
        else
            rb.drag = dashDrag;

        //further clamp
        if (!pressingVertical && pressingHorizontal)
            pressVector.y = 0;
        // For example, after holding up and then only left, y is cleared and the vector becomes
        // (-1, 0); holding both axes keeps a diagonal such as (1, 1).
        if (pressingVertical && !pressingHorizontal)
            pressVector.x = 0;

        // When x is 0 the current facing is kept; otherwise the sprite turns 180 degrees about y
        // to face left.
        var rot = transform.root.eulerAngles.y;

        if (pressVector.x == -1)
        {
            rot = 180;
        }
        else if (pressVector.x == 1)
        {
            rot = 0;
        }

        transform.rotation = Quaternion.Euler(0, -rot, 0);

        transform.position = pxCam.RoundToPixel(transform.position);



        // Only one of the two particle systems emits, chosen by canDash; the other is set to zero.
        ParticleSystem.EmissionModule em;
        if (canDash)
        {
            var emm = particleUnready.emission;
            emm.rateOverTime = 0;
            em = particleReady.emission;
        }
        else
        {
            var emm = particleReady.emission;
            emm.rateOverTime = 0;
            em = particleUnready.emission;
        }

        // Particles and the running animation start above a speed of 0.5.
        if (rb.velocity.magnitude > 0.5f)
        {
            animator.SetBool("Running", true);

            em.rateOverTime = 30;
        }
        else
        {
            animator.SetBool("Running", false);

            em.rateOverTime = 0;
        }
    }

    public void RegainTorch()
    {
        hasTorch = true;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<Enemy>() != null)
            EnemyContact(collision.collider);
    }

    /// <summary>
    /// A dash with the torch lights the enemy, a dash without it dashes the enemy, and any contact
    /// outside a dash counts as a touch.
    /// </summary>
    private void EnemyContact(Collider2D collision)
    {
        Enemy enemy = collision.gameObject.GetComponent<Enemy>();
        if (inDash)
        {
            if (hasTorch)
                enemy.OnLit();
            else
                enemy.OnDashed();
        }
        else
        {
            enemy.OnTouch();
        }
    }

    /// <summary>
    /// Sets dying, which blocks key forces in Movement; hp is left as it is.
    /// </summary>
    private void Die()
    {
        dying = true;
        rb.velocity = Vector2.zero;

        animator.SetTrigger("Die");
    }

    /// <summary>
    /// Only plays the hurt animation and restarts invincibility; TakeDamage changes hp and does not
    /// read invincible.
    /// </summary>
    public void DamagePlayer()
    {
        if (!invincible)
        {
            animator.SetTrigger("Hurt");
            timeSncDamage = 0;
        }
    }

    /// <summary>
    /// Pushes against pressVector, e.g. (1, 0) with recoilWithTorch 10 gives (-10, 0); a diagonal
    /// is not normalized, so its push is about 14.1.
    /// </summary>
    public void Recoil()
    {
        rb.velocity = Vector2.zero;
        if (hasTorch)
            rb.AddForce(-pressVector * recoilWithTorch, ForceMode2D.Impulse);
        else
            rb.AddForce(-pressVector * recoilWithoutTorch, ForceMode2D.Impulse);


        timeSncRecoil = 0;
    }

    /// <summary>
    /// The direction is normalized, so the push strength is independent of its length.
    /// </summary>
    public void RecoilDirection(Vector2 direction)
    {
        rb.velocity = Vector2.zero;
        if(hasTorch)
            rb.AddForce(direction.normalized * recoilWithTorch, ForceMode2D.Impulse);
        else
            rb.AddForce(direction.normalized * recoilWithoutTorch, ForceMode2D.Impulse);


        timeSncRecoil = 0;
    }

    /// <summary>
    /// The torch then leaves the player for the target; Torch calls RegainTorch when the player
    /// comes within pickupDistance of it.
    /// </summary>
    public void TakeTorch(Transform targetTransform)
    {
        hasTorch = false;

        torch.SetTarget(targetTransform);
    }

    public void DashForce()
    {
        SoundController.soundController.PlaySound("Dash");

        // The impulse is dashForce × 10 along pressVector, e.g. 10 gives 100; a diagonal
        // pressVector gives about 1.41 times that.
        rb.AddForce(pressVector * dashForce * 10, ForceMode2D.Impulse);
    }

    public void TakeDamage()
    {
        // hp can drop to 0 or lower; Die runs, but the heart display and enemy pushback still
        // follow.
        hp -= 1;

        if (hp <= 0)
            Die();

        heartDisplay.SetHp(hp);

        Collider2D[] enemiesHit = Physics2D.OverlapCircleAll(transform.position, damagePushbackRange);
        foreach(Collider2D col in enemiesHit)
        {
            Enemy enemy = col.GetComponent<Enemy>();

            if (enemy == null)
                continue;

            Rigidbody2D enemyRb = enemy.GetComponent<Rigidbody2D>();
            enemyRb.velocity = Vector2.zero;
            // The negated player-minus-enemy vector points from the player to the enemy, so
            // enemies are pushed away with damagePushbackForce.
            enemyRb.AddForce(-((Vector2)(transform.position - enemy.transform.position)).normalized * damagePushbackForce, ForceMode2D.Impulse);
        }
    }

    void Step()
    {
        SoundController.soundController.PlaySound("Step");
    }

    public void EndGame()
    {
        Scorekeeper.scorekeeper.alive = false;
        SceneTransition.sceneTransition.ChangeScene(7);
    }

    /// <summary>
    /// The outer spheres show the damage pushback radius and the dash hit radius.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, damagePushbackRange);
        Gizmos.DrawWireSphere(transform.position, dashExtraRange);
    }
}
