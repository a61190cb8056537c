/*
 * Trigger zone that removes any Enemy or BlueEnemy entering it, without death effects or rewards,
 * and deals 100 damage to a Player; one collider can match several of these checks.
 */
using UnityEngine;
using UnityEngine.UI;
public class Destructor : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Enemy enemy = collision.GetComponent<Enemy>();
        BlueEnemy blueEnemy = collision.GetComponent<BlueEnemy>();
        Player player = collision.GetComponent<Player>();

        if (enemy != null)
        {
            enemy.DestroyEnemy();
        }

        if (blueEnemy != null)
        {
            blueEnemy.DestroyBlueEnemy();
        }

        if (player != null)
        {
            player.TakeDamage(100);
        }
    }
}
