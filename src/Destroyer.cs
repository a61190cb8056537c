/*
 * Schedules destruction of an instantiated effect by matching its clone name in Start. Jump,
 * take-off and ripple dash effects last 1 second; dash, land and death effects last 2 seconds;
 * magic, impact, coin, power-up, life potion and explosion effects last 3 seconds. An object whose
 * name matches none of these is left alone, since Unity names a clone after its prefab with
 * "(Clone)" appended.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    private void Start()
    {
        if (gameObject.name == "Jump Effect(Clone)")
        {
            Destroy(gameObject, 1);
        }
        if (gameObject.name == "TakeOf Effect(Clone)")
        {
            Destroy(gameObject, 1);
        }
        if (gameObject.name == "Dash Effect(Clone)")
        {
            Destroy(gameObject, 2);
        }
        if (gameObject.name == "Land Effect(Clone)")
        {
            Destroy(gameObject, 2);
        }
        if (gameObject.name == "Ripple Dash Effect(Clone)")
        {
            Destroy(gameObject, 1);
        }
        if (gameObject.name == "Death Effect(Clone)")
        {
            Destroy(gameObject, 2);
        }
        if (gameObject.name == "Magic(Clone)")
        {
            Destroy(gameObject, 3);
        }
        if (gameObject.name == "Impact Effect(Clone)")
        {
            Destroy(gameObject, 3);
        }
        if (gameObject.name == "Coin Effect(Clone)")
        {
            Destroy(gameObject, 3);
        }
        if (gameObject.name == "Power Up Effect(Clone)")
        {
            Destroy(gameObject, 3);
        }
        if (gameObject.name == "Life Potion Effect(Clone)")
        {
            Destroy(gameObject, 3);
        }
        if (gameObject.name == "Explosion Effect(Clone)")
        {
            Destroy(gameObject, 3);
        }
    }
}
