/*
 * Shake is a coroutine, started by callers with StartCoroutine. It offsets this transform's local
 * position by a random amount up to magnitude on x and y on each frame for duration seconds, then
 * restores the position it had when it began.
 */
using System.Collections;
using UnityEngine;

public class CameraShaker : MonoBehaviour
{
    internal IEnumerator Shake(float duration, float magnitude)
    {
        Vector3 originalPos = transform.localPosition;

        float elapsed = 0f;

        while (elapsed < duration)
        {
            float x = Random.Range(-1f, 1f) * magnitude;
            float y = Random.Range(-1f, 1f) * magnitude;

            transform.localPosition = new Vector3(originalPos.x + x, originalPos.y + y, originalPos.z);

            elapsed += Time.deltaTime;

            yield return null;
        }

        transform.localPosition = originalPos;
    }
}
