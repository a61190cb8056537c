/*
 * Copies the linked Player's money into the attached TextMeshPro text every frame.
 */
using UnityEngine;
using TMPro;

public class CoinDisplay : MonoBehaviour
{
    [SerializeField]
    internal Player player;
    internal TextMeshProUGUI text;

    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        text.text = player.money.ToString();
    }
}
