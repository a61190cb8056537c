/*
 * Fills a slider each frame from the player's explosion timer, with the slider's maximum set to
 * explosionReloadTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoomReloadProgress : MonoBehaviour
{
    [SerializeField] private Player player;
    internal Slider slider;

    void Start()
    {
        slider = GetComponent<Slider>();
    }

    void Update()
    {
        slider.maxValue = player.explosionReloadTime;
        slider.value = player.playerInput.GetExplosionTime();
    }
}
