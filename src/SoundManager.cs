/*
 * Plays the game's audio through one shared scene instance. Each static method looks up the
 * singleton Instance and does nothing when it is null, so callers need no reference, and a missing
 * manager just means silence. Two background sources are switched so that starting one stops the
 * other. Every short effect goes through one AudioSource via PlaySound and is gated by the static
 * isQuiet flag.
 */
using UnityEngine;

public class SoundManager : MonoSingleton<SoundManager>
{
    [SerializeField]
    public AudioSource homeBGM;
    [SerializeField]
    public AudioSource levelBGM;
    [SerializeField]
    private AudioSource soundEffect;
    [SerializeField]
    private AudioClip clickClip;
    [SerializeField]
    private AudioClip hintClip;
    [SerializeField]
    private AudioClip keyClip;
    [SerializeField]
    private AudioClip moveClip;
    [SerializeField]
    private AudioClip stoneClip;
    [SerializeField]
    private AudioClip spinClip;
    [SerializeField]
    private AudioClip spinFinishClip;

    /// <summary>
    /// Static, so it lives outside any one instance; it mutes only the effect methods below, while
    /// the music methods ignore it.
    /// </summary>
    public static bool isQuiet;

    /// <summary>
    /// Stops the level track before starting the home track so the two never play together; if home
    /// music is already playing, it keeps running rather than restarting from the beginning.
    /// </summary>
    public static void PlayHomeMusic()
    {
        if (Instance != null)
        {
            if (Instance.levelBGM.isPlaying)
            {
                Instance.levelBGM.Stop();
            }
            if (!Instance.homeBGM.isPlaying)
            {
                Instance.homeBGM.Play();
            }
        }
    }

    public static void StopHomeMusic()
    {
        if (Instance != null && Instance.homeBGM.isPlaying)
        {
            Instance.homeBGM.Stop();
        }
    }

    public static void PlayLevelMusic()
    {
        if (Instance != null)
        {
            if (Instance.homeBGM.isPlaying)
            {
                Instance.homeBGM.Stop();
            }
            if (!Instance.levelBGM.isPlaying)
            {
                Instance.levelBGM.Play();
            }
        }
    }

    public static void StopLevelMusic()
    {
        if (Instance != null && Instance.levelBGM.isPlaying)
        {
            Instance.levelBGM.Stop();
        }
    }

    public static void ClickSound()
    {
        if (Instance != null && !isQuiet)
        {
            Instance.PlaySound(Instance.clickClip);
        }
    }

    public static void HintSound()
    {
        if (Instance != null && !isQuiet)
        {
            Instance.PlaySound(Instance.hintClip);
        }
    }

    public static void KeySound()
    {
        if (Instance != null && !isQuiet)
        {
            Instance.PlaySound(Instance.keyClip);
        }
    }

    public static void MoveSound()
    {
        if (Instance != null && !isQuiet)
        {
            Instance.PlaySound(Instance.moveClip);
        }
    }

    public static void StoneSound()
    {
        if (Instance != null && !isQuiet)
        {
            Instance.PlaySound(Instance.stoneClip);
        }
    }

    public static void SpinSound()
    {
        if (Instance != null && !isQuiet)
        {
            Instance.PlaySound(Instance.spinClip);
        }
    }

    public static void SpinFinishSound()
    {
        if (Instance != null && !isQuiet)
        {
            Instance.PlaySound(Instance.spinFinishClip);
        }
    }

    /// <summary>
    /// PlayOneShot lets a new effect overlap one still playing on the same source instead of
    /// cutting it off.
    /// </summary>
    private void PlaySound(AudioClip clip)
    {
        soundEffect.PlayOneShot(clip);
    }
}
