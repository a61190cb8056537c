/*
 * Turns keyboard input into player actions: jumps with extra air jumps, walking and double-tap
 * dashes, wall slides and wall jumps, shots with a cooldown, life potions and a charged area
 * explosion. Each method forwards the work to the Player's movement, collision, dash and shoot
 * parts. Input.GetKeyDown and GetKeyUp report only during the frame of the press, so the methods
 * must run every frame. Shared state links them: Jump refills extraJump on the ground and WallJump
 * zeroes it, DisableClick clears the shoot flag, and Explosion charges explosionTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    [SerializeField]
    private Player player;
    /// <summary>
    /// Time.time of the last right press, compared with the next press to detect a double tap.
    /// </summary>
    internal float lastTapTimeRight;
    internal float lastTapTimeLeft;
    internal Quaternion landEffectRotation;
    /// <summary>
    /// Set while airborne, so that exactly one dust effect spawns on the first grounded frame.
    /// </summary>
    internal bool spawnDust;

    internal float shootTimer; 
    internal float timeBtwShoots;
    internal bool shoot;
    /// <summary>
    /// Air jumps left; refilled from player.extraJump on every grounded frame.
    /// </summary>
    internal byte extraJump;

    /// <summary>
    /// Seconds of explosion charge, counted up toward player.explosionReloadTime.
    /// </summary>
    internal float explosionTime;
        

    void Start()
    {
        lastTapTimeRight = 0;
        lastTapTimeLeft = 0;
        shootTimer = 0;
        timeBtwShoots = player.timeBetweenShoot;
        explosionTime = 0;
        landEffectRotation = transform.rotation;
    }
    /// <summary>
    /// A W press takes off from the ground, or else spends an extra jump in the air.
    /// </summary>
    internal void Jump()
    {
        // Taking off from the ground does not spend an extra jump; only a press in the air does.
        // E.g. with player.extraJump 1 the player gets one press in the air before landing refills
        // it.
        if (player.playerCollision.isGrounded() && Input.GetKeyDown("w"))
        {
            player.playerMovement.TakeOf();
        }
        else if (Input.GetKeyDown("w") && extraJump > 0)
        {
            player.playerMovement.TakeOf();
            extraJump -= 1;
        }

        // Holding W after take-off keeps Jumping applying the full upward velocity until the jump
        // time runs out. Releasing W ends the boost early.
        if (Input.GetKey("w") && player.playerMovement.isJumping == true)
        {
            player.playerMovement.Jumping();
        }

        if (player.playerCollision.isGrounded())
        {
            if (spawnDust)
            {
                landEffectRotation.eulerAngles = new Vector3(90, 0);
                Instantiate(player.landEffect, player.rb.position, landEffectRotation);
                spawnDust = false;
            }
            extraJump = player.extraJump;
            player.animator.SetBool("isJumping", false);
        }
        else
        {
            spawnDust = true;
            player.animator.SetBool("isJumping", true);
        }

        if (Input.GetKeyUp("w"))
        {
            player.playerMovement.NotJumping();
        }
    }

    internal void DashAndMovement()
    {
       // During the wall-jump window, ordinary walking and dashes are ignored. The x velocity is
       // xWallForce times -speed while D is held and times speed while A is held, with yWallForce
       // upward.
       if (player.playerMovement.GetWallJump())
            {
                if (Input.GetKey("d"))
                {
                    player.rb.velocity = new Vector2(player.xWallForce * -player.speed, player.yWallForce);
                }
                if (Input.GetKey("a"))
                {
                    player.rb.velocity = new Vector2(player.xWallForce * player.speed, player.yWallForce);
                }
            }
        else
        {

            // A D press counts only while A is untouched this frame. A second press within
            // player.doubleTapTime of the previous one dashes right, e.g. doubleTapTime 0.25 with
            // presses at 3.0 and 3.2 seconds gives 0.2 < 0.25. Every press restarts the window, so
            // a third quick press dashes again.
            if (Input.GetKeyDown("d") && !Input.GetKeyDown("a") && !Input.GetKey("a") && !Input.GetKeyUp("a"))
            {
                if (((Time.time - lastTapTimeRight) < player.doubleTapTime) && Input.GetKeyDown("d") && !Input.GetKeyDown("a") && !Input.GetKey("a") && !Input.GetKeyUp("a"))
                {
                    player.playerDash.RightMovement();
                }
                lastTapTimeRight = Time.time;
            }
                
            if (Input.GetKey("d"))
            {
               player.playerMovement.MoveToRight(player.speed); 
            }

            if (Input.GetKeyUp("d"))
            {
                player.playerMovement.StopXMove();
            }

            if (Input.GetKeyDown("a") && !Input.GetKeyDown("d") && !Input.GetKey("d") && !Input.GetKeyUp("d"))
            {
                if (((Time.time - lastTapTimeLeft) < player.doubleTapTime) && Input.GetKeyDown("a") && !Input.GetKeyDown("d") && !Input.GetKey("d") && !Input.GetKeyUp("d"))
                {
                    player.playerDash.LeftMovement();
                }
                lastTapTimeLeft = Time.time;
            }
            
            if (Input.GetKey("a"))
            {
                player.playerMovement.MoveToLeft(player.speed);

            }

            if (Input.GetKeyUp("a"))
            {
                player.playerMovement.StopXMove();
            }
        }
    }

    internal void WallJump()
    {
        // Sliding starts only against a wall, in the air and with nonzero horizontal velocity. It
        // also removes any remaining air jumps.
        if (player.playerCollision.isTouchingFront() && !player.playerCollision.isGrounded())
        {
            if (player.rb.velocity.x > 0 || player.rb.velocity.x < 0)
            {
                extraJump = 0;
                player.playerMovement.SetWallSliding(true);
            }
            else
            {
                player.playerMovement.SetWallSliding(false);
            }
        }
        else
        {
            player.playerMovement.SetWallSliding(false);
        }

        if (player.playerMovement.GetWallSliding())
        {
            player.playerMovement.Sliding();
        }

        // Every frame W is held while sliding calls WallJump again, and each call schedules
        // another reset of the wall-jump flag.
        if (Input.GetKey("w") && player.playerMovement.GetWallSliding())
        {
            player.playerMovement.WallJump();
        }
    }

    internal void Shoot()
    {
        // The shoot flag blocks further shots until DisableClick clears it after
        // player.timeBetweenShoot seconds.
        if (!shoot && Input.GetKeyDown("space"))
        {
            player.playerShoot.Shoot();
            shoot = true;
            StartCoroutine(DisableClick(player.timeBetweenShoot));
        }
    }

    internal void LifePotion()
    {
        // A potion works only with stock left and health below numberOfHearts.
        if (player.lifePotion > 0 && player.health < player.numberOfHearts)
        {
            if (Input.GetKeyDown("c"))
            {
                // For one second the tint fades at speed 1 while the blue heal tint shows;
                // ReturnTintSpeed then restores the saved fade speed.
                float time = 1; 
                float tintFadeSpeed = player.materialTintColor.tintFadeSpeed;
                player.materialTintColor.tintFadeSpeed = time;
                player.materialTintColor.SetTintColor(new Color(0, .1f, 1, 0.3f));
                Instantiate(player.lifePotionEffect, transform.position, transform.rotation);
                player.health += 1;
                player.lifePotion -= 1;
                StartCoroutine(ReturnTintSpeed(tintFadeSpeed,time));
            }
        }
    }

    internal void Explosion()
    {
        // The truncated charge makes the explosion ready once charge reaches the reload time. With
        // a reload time of 5, charge stops growing at its first value of 5 or more, e.g. 5.01,
        // which truncates to 5 and matches. Firing resets the charge to 0.
        if ((int)explosionTime == player.explosionReloadTime)
        {
            if (Input.GetKeyDown("b"))
            {
                Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, player.explosionRadius, player.whatWillBeExploded);
                foreach (Collider2D enemy in enemies)
                {
                    // The push direction is not normalized, so targets farther out in the radius
                    // get a stronger force. Each collider found needs a Rigidbody2D for this call.
                    Vector2 explosionDirection = enemy.transform.position - transform.position;
                    enemy.GetComponent<Rigidbody2D>().AddForce(explosionDirection * player.force);

                    Enemy enemyScript = enemy.GetComponent<Enemy>();
                    BlueEnemy blueEnemy = enemy.GetComponent<BlueEnemy>();
                    RedEnemy redEnemy = enemy.GetComponent<RedEnemy>();
                    PurpleEnemy purpleEnemy = enemy.GetComponent<PurpleEnemy>();
                    Boss boss = enemy.GetComponent<Boss>();

                    RedShoot redProjectile = enemy.GetComponent<RedShoot>();
                    PurpleShoot purpleProjectile = enemy.GetComponent<PurpleShoot>();
                    BossShoot bossProjectile = enemy.GetComponent<BossShoot>();

                    // One collider can match several of the checks below, and each matching
                    // component is handled. Projectiles are removed and an explosion effect is
                    // spawned in their place.
                    if (enemyScript != null)
                    {
                        enemyScript.TakeDamage(player.explosionDamage);
                    }

                    if (blueEnemy != null)
                    {
                        blueEnemy.TakeDamage(player.explosionDamage);
                    }

                    if (redEnemy != null)
                    {
                        redEnemy.TakeDamage(player.explosionDamage);
                    }

                    if (purpleEnemy != null)
                    {
                        purpleEnemy.TakeDamage(player.explosionDamage);
                    }

                    if (boss != null)
                    {
                        boss.TakeDamage(player.explosionDamage);
                    }

                    if (bossProjectile != null)
                    {
                        // Destroy is deferred to the end of the frame, so the projectile's
                        // position can still be read for the effect.
                        Destroy(bossProjectile.gameObject);
                        Instantiate(player.explosionEffect, bossProjectile.transform.position, bossProjectile.transform.rotation);
                    }

                    if (redProjectile != null)
                    {
                        Destroy(redProjectile.gameObject);
                        Instantiate(player.explosionEffect, redProjectile.transform.position, redProjectile.transform.rotation);
                    }

                    if (purpleProjectile != null)
                    {
                        Destroy(purpleProjectile.gameObject);
                        Instantiate(player.explosionEffect, purpleProjectile.transform.position, purpleProjectile.transform.rotation);
                    }

                    StartCoroutine(StopForce(enemy, explosionDirection)); 
                }

                Instantiate(player.explosionEffect, transform.position, transform.rotation);
                StartCoroutine(player.cameraShaker.Shake(.1f, .2f));
                explosionTime = 0;
            }
        }
        else if (explosionTime < player.explosionReloadTime)
        {
            explosionTime += Time.deltaTime;
        }
    }

    internal float GetExplosionTime()
    {
        return explosionTime;
    }

    /// <summary>
    /// After one second it applies the opposite force, but only to blue and purple enemies. If the
    /// enemy is destroyed during the wait, Unity's null comparison on the cached component is true
    /// and the push is skipped.
    /// </summary>
    internal IEnumerator StopForce(Collider2D enemy , Vector2 direction)
    {
        BlueEnemy blueEnemy = enemy.GetComponent<BlueEnemy>();
        PurpleEnemy purpleEnemy = enemy.GetComponent<PurpleEnemy>();
        yield return new WaitForSeconds(1);

        if  (blueEnemy != null)
        {
            blueEnemy.GetComponent<Rigidbody2D>().AddForce(direction * -player.force);
        }

        if (purpleEnemy != null)
        {
            purpleEnemy.GetComponent<Rigidbody2D>().AddForce(direction * -player.force);
        }
    }

    /// <summary>
    /// Draws the explosion radius in the editor while the object is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, player.explosionRadius);

    }

    internal IEnumerator ReturnTintSpeed(float tintSpeed, float time)
    {
        yield return new WaitForSeconds(time);
        player.materialTintColor.tintFadeSpeed = tintSpeed;
    }

    /// <summary>
    /// Clears the shoot flag after the cooldown, so Shoot accepts space again.
    /// </summary>
    internal IEnumerator DisableClick(float duration)
    {
        yield return new WaitForSeconds(duration);
        shoot = false;
    }
}
