/*
 * Scales the object's x and y from startScale to endScale over aniTime seconds while keeping z.
 * Replaying restarts from startScale, and the last step snaps exactly to endScale.
 */
using UnityEngine;
using System.Collections;

public class AniOverlay : MonoBehaviour
{
    public Vector2 startScale = Vector2.one;
    public Vector2 endScale = Vector2.one;
    public float aniTime = 0.5f;

    public void PlayAni()
    {
        StopAllCoroutines();
        StartCoroutine(Ani());
    }

    IEnumerator Ani()
    {
        for (float t = 0; t < aniTime; t += Time.deltaTime)
        {
            SetScale(Vector2.Lerp(startScale, endScale, t / aniTime));
            yield return null;
        }
        SetScale(endScale);
    }

    void SetScale(Vector2 _scale)
    {
        transform.localScale = new Vector3(_scale.x, _scale.y, transform.localScale.z);
    }
}
