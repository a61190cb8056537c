/*
 * Drives a boss that wakes when anything on whatCanDetect comes within 3 units, raises the walls,
 * and then bounces off the ceiling, ground and wall checks while firing projectShoot on a timer.
 * Above half its starting life it moves with speed along idleDirection. At half or below it
 * switches between a fast, blue-tinted rage move and a half-speed attack move each time
 * attackTimeCounter runs out. Both TakeDamage and the life check in Update call Die, and contact
 * with the Player deals damage.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{
    [Header("Idle")]
    [SerializeField] internal float speed;
    [SerializeField] internal Vector2 idleDirection;
    [SerializeField] internal float life;
    [SerializeField] internal byte damage;
    [Header("Attack Up and Down")]
    [SerializeField] internal float attackSpeed;
    [SerializeField] internal Vector2 attackMoveDirection;
    [Header("Attack Player")]
    [SerializeField] internal float attackPlayerSpeed;
    [SerializeField] internal float attackTime;
    [SerializeField] internal Transform playerTransform;
    [SerializeField] internal CameraShaker cameraShaker;
    [SerializeField] internal GameObject deathEffect;
    [SerializeField] internal GameObject projectShoot;
    [SerializeField] internal float shootTime;
    [Header("Boss Checks")]
    [SerializeField] internal Transform ceillingCheck;
    [SerializeField] internal Transform groundCheck;
    [SerializeField] internal Transform wallCheck;
    [SerializeField] internal float checkRadius;
    [SerializeField] internal LayerMask whatCanCheck;
    [SerializeField] internal MaterialTintColor materialTintColor;
    [Header("Walls")]
    [SerializeField] internal GameObject[] walls;
    [SerializeField] internal LayerMask whatCanDetect;

    internal Rigidbody2D rb2d;
    internal Animator animator;
    internal bool isFacingLeft = true;
    internal bool goingUp = true;
    /// <summary>
    /// Set once something is detected near the boss and not cleared anywhere in this class, so the
    /// fight keeps running from then on.
    /// </summary>
    internal bool playerStucked = false;
    internal float attackTimeCounter;
    internal float startLife;
    /// <summary>
    /// Toggled each time attackTimeCounter runs out; true selects RageState and false selects
    /// AttackState.
    /// </summary>
    internal bool attack;
    internal float shootTimeCounter;
    internal bool shootTimeCut;

    void Start()
    {
        shootTimeCounter = shootTime;
        attackTimeCounter = attackTime;
        // The starting life is kept, so later checks compare current life against the start value.
        startLife = life;

        rb2d = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // The wake check uses a fixed radius of 3 around the boss, not checkRadius.
        if (Physics2D.OverlapCircle(transform.position, 3, whatCanDetect))
        {
            playerStucked = true;
        }

        if (playerStucked)
        {
            foreach (GameObject wall in walls)
            {
                // While awake, every wall is moved to y = 15 on each frame and keeps its x.
                wall.transform.position = new Vector2(wall.transform.position.x, 15);
            }

            animator.SetBool("isAwake", true);

            bool ceillingDetected = Physics2D.OverlapCircle(ceillingCheck.position, checkRadius, whatCanCheck);
            bool groundDetected = Physics2D.OverlapCircle(groundCheck.position, checkRadius, whatCanCheck);
            bool wallDetected = Physics2D.OverlapCircle(wallCheck.position, checkRadius, whatCanCheck);

            // Direction changes only when the check on the side of travel hits, so touching the
            // ceiling while going down does nothing.
            if (ceillingDetected && goingUp == true)
            {
                ChangeDirection();
                StartCoroutine(cameraShaker.Shake(.05f, .02f));
            }
            else if (groundDetected && goingUp == false)
            {
                ChangeDirection();
                StartCoroutine(cameraShaker.Shake(.05f, .02f));
            }

            if (wallDetected)
            {
                // Both branches flip, so any wall contact turns the boss and reverses the
                // horizontal parts of both move vectors.
                if (isFacingLeft == true)
                {
                    Flip();
                    StartCoroutine(cameraShaker.Shake(.05f, .02f));
                }
                else if (isFacingLeft == false)
                {
                    Flip();
                    StartCoroutine(cameraShaker.Shake(.05f, .02f));
                }
            }

            // A shot spawns when the counter reaches zero, and the counter is reset to the current
            // shootTime, which may already have been cut below.
            if (shootTimeCounter <= 0)
            {
                Instantiate(projectShoot, transform.position, transform.rotation);
                shootTimeCounter = shootTime;
            }
            else
            {
                shootTimeCounter -= Time.deltaTime;
            }

            // With startLife 100, life above 50 keeps the idle move. At 50 or below, rage and
            // attack phases alternate, each lasting attackTime seconds.
            if (life > startLife * 0.5f)
            {
                IdleState();
            }
            else if (life <= startLife * 0.5f)
            {
                if (attackTimeCounter <= 0)
                {
                    attack = !attack;
                    attackTimeCounter = attackTime;
                }
                else
                {
                    attackTimeCounter -= Time.deltaTime;
                }

                if (attack)
                {
                    animator.SetBool("isAttacking", true);
                    RageState();
                }
                else
                {
                    animator.SetBool("isAttacking", false);
                    AttackState();
                }
            }

            // At 35% of the starting life or below, the time between shots is cut by a fifth, once.
            if (life <= startLife * 0.35f && !shootTimeCut)
            {
                shootTime *= .8f;
                shootTimeCut = true;
            }
        }

        if (life <= 0)
        {
            Die();
        }
    }

    /// <summary>
    /// Velocity is set, not added, so each call replaces any previous motion.
    /// </summary>
    internal void IdleState()
    {
        rb2d.velocity = speed * idleDirection;
    }

    internal void AttackState()
    {
        // Uses half of attackPlayerSpeed along the same vector RageState uses, and clears the
        // tint.
        rb2d.velocity = (attackPlayerSpeed / 2) * attackMoveDirection;
        materialTintColor.SetNoneTintColor();
    }

    internal void RageState()
    {
        rb2d.velocity = attackPlayerSpeed * attackMoveDirection;
        materialTintColor.SetFullTintColor(new Color(0, 0, 1, 1));
    }

    /// <summary>
    /// Flips only the vertical parts, so both move vectors keep pointing the vertical way that
    /// goingUp says.
    /// </summary>
    internal void ChangeDirection()
    {
        goingUp = !goingUp;
        idleDirection.y *= -1;
        attackMoveDirection.y *= -1;
    }

    /// <summary>
    /// Lowers life, then dies once no life is left.
    /// </summary>
    internal void TakeDamage(float damage)
    {
        life -= damage;

        if (life <= 0)
        {
            Die();
        }

        materialTintColor.SetTintColor(new Color(1, 0, 0, 1));
    }

    internal void Die()
    {
        Instantiate(deathEffect, transform.position, transform.rotation);
        Destroy(gameObject);
    }

    /// <summary>
    /// Turns the sprite 180 degrees around Y and mirrors the horizontal parts of both move vectors.
    /// </summary>
    internal void Flip()
    {
        isFacingLeft = !isFacingLeft;
        idleDirection.x *= -1;
        attackMoveDirection.x *= -1;
        transform.Rotate(0, 180, 0);
    }

    /// <summary>
    /// Player.TakeDamage ignores this hit while the player's isHited window is still open.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Player player = collision.GetComponent<Player>();

        if (player != null)
        {
            player.TakeDamage(damage);
        }
    }

    /// <summary>
    /// Draws the three check circles in the editor while the boss is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawSphere(ceillingCheck.position, checkRadius);
        Gizmos.DrawSphere(groundCheck.position, checkRadius);
        Gizmos.DrawSphere(wallCheck.position, checkRadius);
    }
}
