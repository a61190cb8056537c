/*
 * Holds a Sound array set in the Inspector; its Awake and Update are empty.
 */
using UnityEngine;

public class AudioManeger : MonoBehaviour
{
    public Sound[] sounds;

    void Awake()
    {

    }

    void Update()
    {

    }
}
