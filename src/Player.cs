/*
 * Central player component that other scripts read and call. Update forwards input handling to
 * PlayerInput, runs either normal movement or DashMove.Dashing depending on the dash direction,
 * caps health at numberOfHearts and destroys the player at zero health. Damage goes through
 * TakeDamage or TakeDamageAndSlow, which respect a hit-proof window held in isHited. The slow
 * paths save the pre-slow speeds, and SetSpeed restores them after 3 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    internal Rigidbody2D rb;
    internal Animator animator;
    internal SpriteRenderer sprite;

    [SerializeField] internal float speed;
    [SerializeField] internal byte health;
    [SerializeField] internal byte numberOfHearts;
    [SerializeField] internal int money;
    [SerializeField] internal byte lifePotion;
    [SerializeField] internal GameObject powerUpEffect;
    [SerializeField] internal GameObject lifePotionEffect;

    [SerializeField] internal GameObject takeOfEffect;
    [SerializeField] internal float jumpForce;
    [SerializeField] internal float jumpTime;
    [SerializeField] internal byte extraJump;
    [SerializeField] internal Transform groundCheck;
    [SerializeField] internal float groundCheckRadius;
    [SerializeField] internal LayerMask whatIsGrounded;

    /// <summary>
    /// While true, TakeDamage and TakeDamageAndSlow do nothing; DisableDamage, EnableDamage or
    /// SetSpeed clear it.
    /// </summary>
    internal bool isHited = false;

    [SerializeField] internal MaterialTintColor materialTintColor;

    [SerializeField] internal PlayerInput playerInput;
    [SerializeField] internal PlayerMovement playerMovement;
    [SerializeField] internal PlayerCollision playerCollision;

    [SerializeField] internal DashMove playerDash;
    [SerializeField] internal GameObject dashEffect;
    [SerializeField] internal CameraShaker cameraShaker;
    [SerializeField] internal float dashSpeed;
    [SerializeField] internal float dashTime;
    [SerializeField] internal float doubleTapTime;
    [SerializeField] internal float distanceBetweenImages;
    [SerializeField] internal GameObject landEffect;

    [SerializeField] internal Transform frontCheck;
    [SerializeField] internal float wallCheckRadius;
    [SerializeField] internal LayerMask whatIsWall;

    [SerializeField] internal float wallSlidingSpeed;

    [SerializeField] internal float xWallForce;
    [SerializeField] internal float yWallForce;
    [SerializeField] internal float wallJumpTime;

    [SerializeField] internal GameObject bulletPrefab;
    [SerializeField] internal Transform firePoint;
    [SerializeField] internal float timeBetweenShoot;
    [SerializeField] internal Shooter playerShoot;

    [SerializeField] internal float timeAttackProof;
    [SerializeField] internal GameObject deathEffect;
    [SerializeField] internal Magic magic;

    [SerializeField] internal float explosionRadius;
    [SerializeField] internal float force;
    [SerializeField] internal float explosionDamage;
    [SerializeField] internal float explosionReloadTime;
    [SerializeField] internal LayerMask whatWillBeExploded;
    [SerializeField] internal LayerMask bossExploded;
    [SerializeField] internal GameObject explosionEffect;

    /// <summary>
    /// Set only by Die; Health reads it to empty all hearts.
    /// </summary>
    internal bool dead = false;
    internal bool explosion = false;
    internal bool hasExplosion = false;
    /// <summary>
    /// True while a SetSpeed restore is pending, so a further slow keeps the first saved speeds
    /// instead of saving already reduced ones.
    /// </summary>
    internal bool isReturningSpeed = false;
    internal float savedSpeed;
    internal float savedDashSpeed;

    internal void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
        // Sets magic.damage to 5 each time this component starts.
        magic.damage = 5;
    }

    internal void Update()
    {
        playerInput.Jump();
        playerInput.WallJump();
        playerInput.Shoot();
        playerInput.LifePotion();

        // A dash in progress replaces normal movement input for that frame.
        if (playerDash.GetDirection() == 0)
        {
            playerInput.DashAndMovement();
        }
        else
        {
            playerDash.Dashing();
        }

        // Health above the heart count is clamped, so with 3 hearts a health of 5 becomes 3.
        if (health > numberOfHearts)
        {
            health = numberOfHearts;
        }

        if (health == 0)
        {
            Destroy(gameObject);
        }
        // At one health a Blink coroutine starts on every frame, each tinting red and then setting
        // a zero tint half a second later.
        if (health == 1)
        {
            StartCoroutine(Blink());
        }
        // Explosion input is checked only once the power has been picked up.
        if (hasExplosion)
        {
            playerInput.Explosion();
        }
    }

    internal void SetExplosion()
    {
        Instantiate(powerUpEffect, transform.position, transform.rotation);
        hasExplosion = true;
    }

    internal bool GetExplosion()
    {
        return hasExplosion;
    }

    /// <summary>
    /// Apart from the damage, tints the player red, starts a shake and starts the six-step blink
    /// that ends the hit-proof window.
    /// </summary>
    public void TakeDamage(byte damage)
    {
        if (!isHited)
        {
            // A hit as large as the current health or larger sets health to zero and calls Die.
            if (damage >= health)
            {
                health = 0;
                Die();
            }

            materialTintColor.SetTintColor(new Color(1, 0, 0, 1));
            // health is a byte, so no more than health is taken, which leaves 0 after a lethal hit.
            health -= (byte)Mathf.Min(damage, health);

            if (health < 0)
            {
                health = 0;
            }

            isHited = true;

            StartCoroutine(cameraShaker.Shake(.2f, .6f));
            StartCoroutine(DisableDamage(timeAttackProof, 1, 0, 0, 1));
        }
    }

    public void TakeDamageAndSlow(byte damage)
    {
        if (!isHited)
        {
            if (damage >= health)
            {
                health = 0;
                Die();
            }

            health -= (byte)Mathf.Min(damage, health);

            // The speeds from before the slow are saved so SetSpeed can restore them; a hit during a
            // running slow keeps the ones saved before it.
            if (!isReturningSpeed)
            {
                savedSpeed = speed;
                savedDashSpeed = dashSpeed;
            }

            // A 35% cut turns speed 10 into 6.5; a later cut applies to the already reduced value.
            speed -= (speed * 0.35f);
            dashSpeed -= (dashSpeed * 0.35f);

            if (health < 0)
            {
                health = 0;
            }

            isReturningSpeed = true;
            isHited = true;
            materialTintColor.SetFullTintColor(new Color(1, 0, 1, 1));

            StartCoroutine(EnableDamage());
            StartCoroutine(cameraShaker.Shake(.2f, .6f));

            // savedSpeed is read after the save above, so the restore uses the values from before
            // the slow.
            StartCoroutine(SetSpeed(3, savedSpeed, savedDashSpeed));
        }
    }

    /// <summary>
    /// Halves speed and dash speed for 3 seconds and restores the speeds from before the slow.
    /// </summary>
    public void Slow()
    {
        // The speeds are taken before halving, so they can be saved if no slow is already running.
        float currentSpeed = speed;
        float currentDashSpeed = dashSpeed;

        // With speed 10, the slowed speed is 5.
        speed -= (speed * 0.5f);
        dashSpeed -= (dashSpeed * 0.5f);

        if (!isReturningSpeed)
        {
            savedSpeed = currentSpeed;
            savedDashSpeed = currentDashSpeed;
        }

        isReturningSpeed = true;
        materialTintColor.SetFullTintColor(new Color(1, 0, 1, 1));

        StartCoroutine(EnableDamage());
        StartCoroutine(cameraShaker.Shake(.2f, .6f));

        StartCoroutine(SetSpeed(3, savedSpeed, savedDashSpeed));
    }

    internal IEnumerator EnableDamage()
    {
        yield return new WaitForSeconds(timeAttackProof);
        isHited = false;
    }

    /// <summary>
    /// Blinks six times: each step sets a tint, waits duration / 6 seconds and sets a second tint,
    /// then isHited is cleared. With a duration of 1.2, each wait is 0.2 seconds.
    /// </summary>
    internal IEnumerator DisableDamage(float duration, float r, float g, float b, float a)
    {
        byte blink = 6;

        for (byte blinksLeft = blink; blinksLeft > 0 && blinksLeft <= blink; blinksLeft--)
        {
            materialTintColor.SetTintColor(new Color(r, g, b, a));

            yield return new WaitForSeconds(duration / blink);

            materialTintColor.SetTintColor(new Color(a, g, b, a));
        }

        isHited = false;
    }

    internal bool ReturningSpeed()
    {
        return isReturningSpeed;
    }

    /// <summary>
    /// Waits duration seconds, then restores both speeds, clears the tint and ends both the
    /// hit-proof and the slow state.
    /// </summary>
    internal IEnumerator SetSpeed(float duration, float s, float ds)
    {
        yield return new WaitForSeconds(duration);
        speed = s;
        dashSpeed = ds;
        materialTintColor.SetNoneTintColor();
        isHited = false;
        isReturningSpeed = false;
    }

    internal IEnumerator Blink()
    {
        materialTintColor.SetTintColor(new Color(1, 0, 0, 1));

        yield return new WaitForSeconds(.5f);

        materialTintColor.SetTintColor(new Color(0, 0, 0, 0));
    }

    internal void DestroyPlayer()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Marks the player dead, leaves a death effect at its position with no rotation and destroys
    /// the player object.
    /// </summary>
    internal void Die()
    {
        dead = true;
        Instantiate(deathEffect, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    internal void InsertCoin(int amount)
    {
        money += amount;
    }

    /// <summary>
    /// extraJump is set to 1, not added to, so collecting several still gives one extra jump.
    /// </summary>
    internal void SetExtraJump()
    {
        Instantiate(powerUpEffect, transform.position, transform.rotation);

        extraJump = 1;
    }
}
