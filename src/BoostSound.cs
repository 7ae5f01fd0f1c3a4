/*
 * Plays the attached sound each time this object is enabled, if sound is on.
 */
using UnityEngine;

public class BoostSound : MonoBehaviour
{

    [SerializeField]
    private AudioSource sound;

    void OnEnable()
    {
        if (PlayerData.SOUND)
        {
            sound.Play();
        }
    }
}
