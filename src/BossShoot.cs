/*
 * Moves a projectile along the vector from its spawn point to the Player's position at spawn,
 * scaled by speed * 0.15, so a farther target gives a faster shot. It bounces off the ceiling,
 * ground and walls by mirroring parts of that vector. It is destroyed with an impact effect either
 * when it hits the Player, dealing damage, or when its shootTime runs out.
 */
using UnityEngine;

public class BossShoot : MonoBehaviour
{
    [SerializeField] internal float speed;
    [SerializeField] internal byte damage;
    [SerializeField] internal float shootTime;
    [SerializeField] internal GameObject impactEffect;
    [SerializeField] internal Transform ceillingCheck;
    [SerializeField] internal Transform groundCheck;
    [SerializeField] internal Transform wallCheck;
    [SerializeField] internal float checkRadius;
    [SerializeField] internal LayerMask whatCanCheck;

    internal Transform playerTransform;
    internal Rigidbody2D rb2d;
    internal bool isFacingLeft = true;
    internal Vector2 direction;
    internal float shootTimeCounter;
    internal bool goingUp = false;

    private void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();

        shootTimeCounter = shootTime;
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;

        // The vector is not normalised: a player 4 units right and 2 down gives (4, -2), and with
        // speed 10 a velocity of (6, -3).
        direction = new Vector2(playerTransform.position.x - transform.position.x,
            playerTransform.position.y - transform.position.y);
    }

    private void Start()
    {
        // NormalFlip turns the sprite to face a player on the right without touching direction,
        // which already points there.
        if (playerTransform.position.x > transform.position.x)
        {
            NormalFlip();
        }
        // goingUp follows the sign of direction.y, so the first bounce check matches the way the
        // shot actually travels.
        if (playerTransform.position.y > transform.position.y)
        {
            goingUp = true;
        }
        else
        {
            goingUp = false;
        }
    }

    void Update()
    {
        bool ceillingDetected = Physics2D.OverlapCircle(ceillingCheck.position, checkRadius, whatCanCheck);
        bool groundDetected = Physics2D.OverlapCircle(groundCheck.position, checkRadius, whatCanCheck);
        bool wallDetected = Physics2D.OverlapCircle(wallCheck.position, checkRadius, whatCanCheck);

        // Velocity is recomputed from direction on every frame, so a bounce takes effect on the
        // next frame.
        rb2d.velocity = speed * .15f * direction;

        if (ceillingDetected == true && goingUp == true)
        {
            ChangeDirection();
        }
        else if (groundDetected == true && goingUp == false)
        {
            ChangeDirection();
        }

        if (wallDetected)
        {
            if (isFacingLeft == true)
            {
                Flip();
            }
            else if (isFacingLeft == false)
            {
                Flip();
            }
        }

        // Here shootTime is the projectile's lifetime; when it runs out the shot leaves an impact
        // effect and is destroyed.
        if (shootTimeCounter <= 0)
        {
            Instantiate(impactEffect, transform.position, transform.rotation);
            Destroy(gameObject);
            shootTimeCounter = shootTime;
        }
        else
        {
            shootTimeCounter -= Time.deltaTime;
        }
    }

    internal void ChangeDirection()
    {
        goingUp = !goingUp;
        direction.y *= -1;

    }

    /// <summary>
    /// Unlike NormalFlip, this also mirrors direction.x so the shot reverses horizontally.
    /// </summary>
    internal void Flip()
    {
        isFacingLeft = !isFacingLeft;
        transform.Rotate(0, 180, 0);
        direction.x *= -1;
    }

    internal void NormalFlip()
    {
        isFacingLeft = !isFacingLeft;
        transform.Rotate(0, 180, 0);

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Player player = collision.GetComponent<Player>();

        if (player != null)
        {
            player.TakeDamage(damage);
            Instantiate(impactEffect, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawSphere(ceillingCheck.position, checkRadius);
        Gizmos.DrawSphere(groundCheck.position, checkRadius);
        Gizmos.DrawSphere(wallCheck.position, checkRadius);
    }
}
