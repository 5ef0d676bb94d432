using System.Collections;
using UnityEngine;

/// <summary>
/// Scales a tile: AnimateEntry grows a new tile in from nothing, AnimateUpgrade pulses a merged one
/// (it pops up to growthScale and settles back).
/// </summary>
public class TileAnimationHandler : MonoBehaviour
{
    public float scaleSpeed = 8f;
    public float growthScale = 1.2f;

    public void AnimateEntry()
    {
        StartCoroutine(ScaleTo(0f, 1f));
    }

    public void AnimateUpgrade()
    {
        StartCoroutine(ScaleTo(growthScale, 1f));
    }

    IEnumerator ScaleTo(float from, float to)
    {
        float progress = 0f;
        while (progress < 1f)
        {
            float scale = from + (to - from) * progress;
            transform.localScale = new Vector3(scale, scale, scale);
            yield return null;
            progress += Time.deltaTime * scaleSpeed;
        }
        transform.localScale = new Vector3(to, to, to);
    }
}
