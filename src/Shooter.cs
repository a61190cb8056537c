/*
 * Spawns the player's bullet prefab at the fire point's position and rotation.
 */
using UnityEngine;

public class Shooter : MonoBehaviour
{
    [SerializeField]
    internal Player player;
    internal void Shoot()
    {
        Instantiate(player.bulletPrefab, player.firePoint.position, player.firePoint.rotation);
    }
}
