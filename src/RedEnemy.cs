/*
 * Spawns projectShoot at the enemy's position on a fixed interval while Physics2D.OverlapCircle
 * finds any whatCanBeDetected collider within detectRadius. Awake loads the countdown with the
 * whole interval, and Update lowers it by frame time, then fires and reloads it at zero.
 * TakeDamage shakes the camera, tints red and subtracts the damage, then hands off to Die once
 * health reaches zero or below.
 */
using UnityEngine;

/// <summary>
/// Standing enemy that fires RedShoot shots while the hero is within detectRadius.
/// </summary>
public class RedEnemy : MonoBehaviour
{
    [SerializeField]
    internal float health;
    [SerializeField]
    internal GameObject deathEffect;
    [SerializeField]
    internal CameraShaker cameraShaker;
    [SerializeField]
    internal MaterialTintColor materialTintColor;
    [SerializeField]
    internal GameObject projectShoot;
    [SerializeField]
    internal float TimeBetweenShoots;
    [SerializeField]
    internal float detectRadius;
    [SerializeField]
    internal LayerMask whatCanBeDetected;

    internal float timeBtwShoots;

    void Awake()
    {
        timeBtwShoots = TimeBetweenShoots;
    }

    void Update()
    {
        if (Physics2D.OverlapCircle(transform.position, detectRadius, whatCanBeDetected))
        {
            // Fires once every TimeBetweenShoots seconds while the hero stays in range.
            if (timeBtwShoots <= 0)
            {
                Instantiate(projectShoot, transform.position, Quaternion.identity);
                // No time is subtracted on the firing frame, so with TimeBetweenShoots 1 at 60
                // frames per second, shots come about every 61 frames.
                timeBtwShoots = TimeBetweenShoots;
            }
            else
            {
                timeBtwShoots -= Time.deltaTime;
            }
        }
    }

    public void TakeDamage(float damage)
    {
        cameraShaker.StartCoroutine(cameraShaker.Shake(.1f, .12f));
        materialTintColor.SetTintColor(new Color(1, 0, 0, 1));
        health -= damage;

        if (health <= 0)
        {
            Die();
        }
    }

    internal void Die()
    {
        Instantiate(deathEffect, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
