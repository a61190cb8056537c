/*
 * Updates the heart images each frame from the Player. While the player is alive, hearts below
 * health show full and the rest show empty, and only hearts below numberOfHearts are shown. Once
 * player.dead is set, every heart turns empty and a camera shake starts for each heart on each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Health : MonoBehaviour
{
    [SerializeField] internal Player player;
    [SerializeField] internal Image[] hearts;
    [SerializeField] internal Sprite fullHeart;
    [SerializeField] internal Sprite potionHeart;
    [SerializeField] internal Sprite emptyHeart;
    [SerializeField] internal CameraShaker cameraShaker;

    private void Update()
    {
        for (int i = 0; i < hearts.Length; i++)
        {
            if (!player.dead)
            {
                if (i < player.health)
                {
                    hearts[i].sprite = fullHeart;
                }
                else
                {
                    hearts[i].sprite = emptyHeart;
                }

                if (i < player.numberOfHearts)
                {
                    hearts[i].enabled = true;
                }
                else
                {
                    hearts[i].enabled = false;
                }
            }
            else
            {
                StartCoroutine(cameraShaker.Shake(.2f, .45f));
                hearts[i].sprite = emptyHeart;
            }
        }
    }
}
