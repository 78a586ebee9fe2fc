using UnityEngine;

// the level's ambient sound, on its AudioSource
public class AtmoSoundPlayer : MonoBehaviour
{
    public void SetActive(bool _active)
    {
        if (_active)
        {
            audio.loop = true;
            audio.Play();
        }
        else
        {
            audio.Stop();
        }
    }
}
