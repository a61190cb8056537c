/*
 * Collectible that adds one coin to any Player entering its trigger. While the shared moneyMagnet
 * flag is on and something on its attract layers is inside its radius, it drifts toward the linked
 * player at 3.5 units per second.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    [SerializeField]
    private Player player;
    [SerializeField]
    private GameObject coinEffect;
    /// <summary>
    /// Static, so one switch turns the magnet on for every coin at once.
    /// </summary>
    internal static bool moneyMagnet;
    [SerializeField]
    internal float magnetAreaRadius;
    [SerializeField]
    internal LayerMask whatCanAttact;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Player player = collision.GetComponent<Player>();
        if (player != null)
        {
            player.InsertCoin(1);
            Instantiate(coinEffect,transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        bool detectPlayer = Physics2D.OverlapCircle(transform.position, magnetAreaRadius, whatCanAttact);
        if (moneyMagnet == true && detectPlayer == true)
        {
            transform.position = Vector2.MoveTowards(transform.position,player.transform.position, 3.5f * Time.deltaTime);
        }
    }
}
