/*
 * Moves a projectile in a straight line toward where the player stood when it spawned. It is
 * destroyed with an impact effect on reaching that point, on touching the player or on touching
 * ground. The damage it deals is read from the serialized Enemy.
 */
using UnityEngine;

public class EnemyShoot : MonoBehaviour
{
    [SerializeField]
    internal float speed;
    [SerializeField]
    internal GameObject impactEffect;
    [SerializeField]
    internal Enemy enemy;
    [SerializeField]
    internal Rigidbody2D rb;

    internal Transform player;
    internal Vector2 target;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // The target is fixed here, so the shot does not follow a moving player.
        target = new Vector2(player.position.x, player.position.y);
    }

    void Update()
    {
        transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);

        // MoveTowards returns the target itself once it is within one step, so this exact
        // comparison does become true.
        if (transform.position.x == target.x && transform.position.y == target.y)
        {
            Instantiate(impactEffect,transform.position,transform.rotation);
            Destroy(gameObject);
    
        } 
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Player player = collision.GetComponent<Player>();
        Ground ground = collision.GetComponent<Ground>();

        if (player != null)
        {
            player.TakeDamage(enemy.damage);
            Instantiate(impactEffect,transform.position,transform.rotation);
            Destroy(gameObject);
        }
        if (ground != null)
        {
            Instantiate(impactEffect,transform.position,transform.rotation);
            Destroy(gameObject);
        }
    }
}
