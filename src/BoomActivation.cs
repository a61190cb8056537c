/*
 * Shows boomDisplay once the player reports the explosion power; nothing here hides it again.
 */
using UnityEngine;

public class BoomActivation : MonoBehaviour
{
    [SerializeField] private Player player;
    [SerializeField] private GameObject boomDisplay;

    void Update()
    {
        if (player.GetExplosion())
        {
            boomDisplay.SetActive(true);
        }
    }
}
