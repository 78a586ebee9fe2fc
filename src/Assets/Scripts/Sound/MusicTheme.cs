/*
 * Fades the AudioSource between silence and the volume it had at Awake. Starting a fade stops the
 * one already running, and a fade to zero stops playback at the end.
 */
using UnityEngine;
using System.Collections;

// the menu's music, on its AudioSource
public class MusicTheme : MonoBehaviour
{
    public float fadeTime = 1.0f;

    private float fullVolume;

    protected void Awake()
    {
        fullVolume = audio.volume;
    }

    public void FadeIn()
    {
        if (!audio.isPlaying)
        {
            audio.volume = 0;
            audio.Play();
        }
        Debug.Log("music fade in");
        StopAllCoroutines();
        StartCoroutine(Fade(fullVolume));
    }

    public void FadeOut()
    {
        Debug.Log("music fade out");
        StopAllCoroutines();
        StartCoroutine(Fade(0));
    }

    private IEnumerator Fade(float _volume)
    {
        float from = audio.volume;
        // Each step adds the frame's share of fadeTime: with fadeTime 1 at 50 frames per second,
        // the fade takes about 50 frames.
        for (float t = 0; t < 1; t += Time.deltaTime / fadeTime)
        {
            audio.volume = Mathf.Lerp(from, _volume, t);
            yield return null;
        }
        audio.volume = _volume;
        if (_volume == 0)
        {
            audio.Stop();
        }
    }
}
