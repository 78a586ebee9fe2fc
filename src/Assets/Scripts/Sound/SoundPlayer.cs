/*
 * Plays one-shot clips chosen by ESound through the most recently awoken instance. ESound's
 * integer value indexes clips, so the two orders must match.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    public enum ESound
    {
        UiPositive,
        MedalUnlocked,
        RIDING_JUMPING_HORSE,
        BONUS_ICON,
        BONUS_ICON_2,
        LEVEL_UP,
    }

    public static SoundPlayer Instance;

    // one clip for each ESound, in its order
    public AudioClip[] clips;

    protected void Awake()
    {
        Instance = this;
    }

    public void Play(ESound _sound)
    {
        Debug.Log("play sound: " + _sound);
        audio.PlayOneShot(clips[(int)_sound]);
    }
}
