/*
 * Copies the tagged Player's sprite, position and rotation when enabled. It then fades by
 * multiplying alpha on every frame, and hands itself back to AfterImagePool once activateTime has
 * passed since it was enabled.
 */
using UnityEngine;

public class AfterImage : MonoBehaviour
{
    [SerializeField] internal float activateTime = 0.1f;
    [SerializeField] internal float alphaSet = 0.8f;
    [SerializeField] internal float alphaMultiplier = 0.7f;
    internal float timeActivated;
    internal float alpha;
    internal Transform playerTransform;
    internal SpriteRenderer sr;
    internal SpriteRenderer playerSR;
    internal Color color;

    private void OnEnable()
    {
        sr = GetComponent<SpriteRenderer>();
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        playerSR = playerTransform.GetComponent<SpriteRenderer>();
        alpha = alphaSet;
        sr.sprite = playerSR.sprite;
        transform.position = playerTransform.position;
        transform.rotation = playerTransform.rotation;

        timeActivated = Time.time;
    }

    private void Update()
    {
        // Alpha falls per frame, not per second. With 0.8 and 0.7 it is 0.56 after one frame and
        // about 0.27 after three.
        alpha *= alphaMultiplier;

        color = new Color(1, 1, 1, alpha);
        sr.color = color;

        if (Time.time > timeActivated + activateTime)
        {
            AfterImagePool.Instance.AddToPool(gameObject);
        }
    }
}
