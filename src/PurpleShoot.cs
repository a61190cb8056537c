/*
 * A shot aimed at a fixed point. Start records the hero's position once, and Update steps toward
 * it at speed units per second. Arriving there, touching the hero or touching ground all end in
 * Impact, which spawns the effect and destroys the shot.
 */
using UnityEngine;

/// <summary>
/// Purple enemy shot that flies to where the hero stood at spawn and hurts and slows it on contact.
/// </summary>
public class PurpleShoot : MonoBehaviour
{
    [SerializeField]
    internal float speed;
    [SerializeField]
    internal byte damage;
    [SerializeField]
    internal GameObject impactEffect;

    internal Vector2 target;

    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").transform.position;
    }

    void Update()
    {
        transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);

        // MoveTowards returns the target itself once it is within one step, so this exact
        // comparison holds on arrival.
        if (transform.position.x == target.x && transform.position.y == target.y)
        {
            Impact();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Player player = collision.GetComponent<Player>();

        if (player != null)
        {
            // Unlike RedShoot, contact also slows the hero.
            player.TakeDamageAndSlow(damage);
            Impact();
        }
        else if (collision.GetComponent<Ground>() != null)
        {
            Impact();
        }
    }

    internal void Impact()
    {
        Instantiate(impactEffect, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
