using UnityEngine;

/// <summary>
/// The hero's magic bullet: flies the way it was fired and hurts the enemy or boss it enters.
/// </summary>
public class Magic : MonoBehaviour
{
    [SerializeField] internal float speed;
    [SerializeField] internal float damage;
    [SerializeField] internal Rigidbody2D rb;

    void Start()
    {
        // The fire point turns with the hero, so right is the way the hero faces.
        rb.velocity = transform.right * speed;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Enemy enemy = collision.GetComponent<Enemy>();
        BlueEnemy blueEnemy = collision.GetComponent<BlueEnemy>();
        RedEnemy redEnemy = collision.GetComponent<RedEnemy>();
        PurpleEnemy purpleEnemy = collision.GetComponent<PurpleEnemy>();
        Boss boss = collision.GetComponent<Boss>();

        if (enemy != null)
        {
            enemy.TakeDamage(damage);
        }
        else if (blueEnemy != null)
        {
            blueEnemy.TakeDamage(damage);
        }
        else if (redEnemy != null)
        {
            redEnemy.TakeDamage(damage);
        }
        else if (purpleEnemy != null)
        {
            purpleEnemy.TakeDamage(damage);
        }
        else if (boss != null)
        {
            boss.TakeDamage(damage);
        }
        else if (collision.GetComponent<Ground>() == null)
        {
            // Anything else, such as a coin or the hero, lets the bullet fly on.
            return;
        }
        Destroy(gameObject);
    }
}
