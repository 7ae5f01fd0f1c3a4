/*
 * Plays game sound effects through one AudioSource, reached through a static entry point that
 * checks the player's sound setting and that an instance exists. Each enum value picks one
 * serialized clip. Coin and break sounds are throttled: a repeat within half a second is skipped,
 * and any other sound reopens both gates.
 */
using UnityEngine;

public class AudioControl : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the last object to wake wins; PlaySound does nothing while this is null.
    /// </summary>
    public static AudioControl instance = null;

    [SerializeField] AudioSource audioSourceMain;

    [SerializeField] AudioClip tapSound;
    [SerializeField] AudioClip breakSound;
    [SerializeField] AudioClip buySound;
    [SerializeField] AudioClip coinDropSound;
    [SerializeField] AudioClip enlargeSound;
    [SerializeField] AudioClip fallingSound;
    [SerializeField] AudioClip ghostSound;
    [SerializeField] AudioClip hitSound;
    [SerializeField] AudioClip reviveSound;
    [SerializeField] AudioClip shrinkSound;
    [SerializeField] AudioClip coinSound;
    [SerializeField] AudioClip clickSound;


    /// <summary>
    /// Throttle gates; each is false for 0.5 s after its own sound plays.
    /// </summary>
    bool shouldPlayCoin = true;
    bool shouldPlayBreak = true;

    public enum SOUND
    {
        FLAP,
        BREAK,
        BUY,
        COIN_DROP,
        ENLARGE,
        FALLING,
        GHOST,
        HIT,
        REVIVE,
        SHRINK,
        COIN,
        CLICK,
        NONE
    }


    void Awake()
    {
        instance = this;
    }


    public static void PlaySound(SOUND sound)
    {
        // Skipped entirely when sound is off in PlayerData or no instance has woken yet.
        if (PlayerData.SOUND && instance != null)
        {
            instance.PlayMain(sound);
        }
    }


    void PlayMain(SOUND sound)
    {
        // Example: coin, then coin 0.2 s later; the second is dropped and the break gate is
        // reopened.
        if (sound == SOUND.COIN && !shouldPlayCoin)
        {
            shouldPlayBreak = true;
            return;
        }

        if (sound == SOUND.BREAK && !shouldPlayBreak)
        {
            shouldPlayCoin = true;
            return;
        }




        if (sound == SOUND.FLAP)
        {
            audioSourceMain.clip = tapSound;
        }

        if (sound == SOUND.BREAK)
        {
            audioSourceMain.clip = breakSound;
        }

        if (sound == SOUND.BUY)
        {
            audioSourceMain.clip = buySound;
        }

        if (sound == SOUND.COIN_DROP)
        {
            audioSourceMain.clip = coinDropSound;
        }

        if (sound == SOUND.ENLARGE)
        {
            audioSourceMain.clip = enlargeSound;
        }

        if (sound == SOUND.FALLING)
        {
            audioSourceMain.clip = fallingSound;
        }

        if (sound == SOUND.GHOST)
        {
            audioSourceMain.clip = ghostSound;
        }

        if (sound == SOUND.HIT)
        {
            audioSourceMain.clip = hitSound;
        }

        if (sound == SOUND.REVIVE)
        {
            audioSourceMain.clip = reviveSound;
        }

        if (sound == SOUND.SHRINK)
        {
            audioSourceMain.clip = shrinkSound;
        }

        if (sound == SOUND.COIN)
        {
            audioSourceMain.clip = coinSound;
        }

        if (sound == SOUND.CLICK)
        {
            audioSourceMain.clip = clickSound;
        }

        // PlayOneShot lets successive clips overlap instead of cutting off the one already
        // playing.
        audioSourceMain.PlayOneShot(audioSourceMain.clip);

        if (sound == SOUND.COIN)
        {
            shouldPlayCoin = false;
            // Invoke finds the method by name, so renaming ActivateCoinPlay means the timer no
            // longer reopens the gate.
            Invoke("ActivateCoinPlay", 0.5f);
        }
        else
        {
            shouldPlayCoin = true;
        }

        if (sound == SOUND.BREAK)
        {
            shouldPlayBreak = false;
            Invoke("ActivateBreakPlay", 0.5f);
        }
        else
        {
            shouldPlayBreak = true;
        }
    }

    /// <summary>
    /// Runs 0.5 s after a coin sound to let coins play again.
    /// </summary>
    void ActivateCoinPlay()
    {
        shouldPlayCoin = true;
    }

    void ActivateBreakPlay()
    {
        shouldPlayBreak = true;
    }
}
