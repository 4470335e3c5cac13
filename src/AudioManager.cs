/*
 * Plays a clip picked by enum value on a fixed source. PlayMusic and PlayEffects each set their
 * source's clip and start it, so a new call replaces whatever that source was playing. Mute covers
 * all three sources, including the wheel spin one.
 */
using UnityEngine;

/// <summary>
/// Plays the button/chip sounds (Music) and the round's announcements (Effects). The clip arrays
/// are indexed by the enum values.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private static AudioManager audioManager;
    public static AudioManager Instance
    {
        get
        {
            if (audioManager == null)
            {
                audioManager = FindObjectOfType<AudioManager>();
            }
            return audioManager;
        }
    }

    public AudioSource musicSound;
    public AudioSource effectsSound;
    public AudioSource wheelSpinSound;

    public AudioClip[] musicClips;
    public AudioClip[] effectsClips;

    public AudioClip wheelSpinClipJJ, wheelSpinClipTC, wheelSoundClipAB;

    public void PlayMusic(Music music)
    {
        musicSound.clip = musicClips[(int)music];
        musicSound.Play();
    }

    public void PlayEffects(Effects effect)
    {
        // The enum value is the index, so Effects.WIN, value 4, plays effectsClips[4].
        effectsSound.clip = effectsClips[(int)effect];
        effectsSound.Play();
    }

    public void Mute(bool mute)
    {
        musicSound.mute = mute;
        effectsSound.mute = mute;
        wheelSpinSound.mute = mute;
    }
}
