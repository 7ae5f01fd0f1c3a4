/*
 * Plays one of nine sound effects through a single shared AudioSource, chosen by a SOUND value,
 * and does nothing while PlayerData.SOUND is off.
 */
using UnityEngine;

public class BirdSound : MonoBehaviour
{

    /// <summary>
    /// Each value maps to one serialized clip in Play; FLAP uses tapSound.
    /// </summary>
    public enum SOUND
    {
        FLAP,
        BREAK,
        ENLARGE,
        FALLING,
        GHOST,
        HIT,
        REVIVE,
        SHRINK,
        COIN
    };

    [SerializeField]
    private AudioSource audioSourceMain;

    [SerializeField]
    private AudioClip tapSound;

    [SerializeField]
    private AudioClip breakSound;

    [SerializeField]
    private AudioClip enlargeSound;

    [SerializeField]
    private AudioClip fallingSound;

    [SerializeField]
    private AudioClip ghostSound;

    [SerializeField]
    private AudioClip hitSound;

    [SerializeField]
    private AudioClip reviveSound;

    [SerializeField]
    private AudioClip shrinkSound;

    [SerializeField]
    private AudioClip coinSound;

    /// <summary>
    /// Assigns the matching clip to the source and plays it with PlayOneShot, so a new effect
    /// layers over one still sounding instead of cutting it off. A value outside the listed cases
    /// replays the previously assigned clip.
    /// </summary>
    public void Play(SOUND sound)
    {
        if (!PlayerData.SOUND) return;
        switch (sound)
        {
            case SOUND.FLAP:
                audioSourceMain.clip = tapSound;
                break;

            case SOUND.BREAK:
                audioSourceMain.clip = breakSound;
                break;

            case SOUND.ENLARGE:
                audioSourceMain.clip = enlargeSound;
                break;

            case SOUND.FALLING:
                audioSourceMain.clip = fallingSound;
                break;

            case SOUND.GHOST:
                audioSourceMain.clip = ghostSound;
                break;

            case SOUND.HIT:
                audioSourceMain.clip = hitSound;
                break;

            case SOUND.REVIVE:
                audioSourceMain.clip = reviveSound;
                break;

            case SOUND.SHRINK:
                audioSourceMain.clip = shrinkSound;
                break;

            case SOUND.COIN:
                audioSourceMain.clip = coinSound;
                break;
        }
        audioSourceMain.PlayOneShot(audioSourceMain.clip);
    }
}
