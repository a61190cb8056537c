/*
 * Keeps a UI image over this object's screen position on each frame. When the Player touches its
 * trigger, it grants the explosion power, hides the image and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoomImageDisplay : MonoBehaviour
{
    public Image image;

    void Update()
    {
        image.enabled = true;

        image.transform.position = Camera.main.WorldToScreenPoint(transform.position);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Player player = collision.GetComponent<Player>();

        if (player != null)
        {
            player.SetExplosion();
            image.enabled = false;
            Destroy(gameObject);
        }
    }
}
