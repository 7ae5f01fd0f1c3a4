/*
 * Awards one point through GameControl the first time the Player-tagged collider enters this
 * trigger, once per enable.
 */
using UnityEngine;

public class CheckEscape : MonoBehaviour
{
    /// <summary>
    /// A value of -1 means armed; any other value blocks further scoring until OnEnable sets it
    /// back.
    /// </summary>
    private int lastColliedID = -1;

    void OnStart()
    {
        lastColliedID = -1;
    }

    void OnEnable()
    {
        lastColliedID = -1;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && (lastColliedID == -1))
        {
            lastColliedID = 100;
            GameControl.instance.BirdScored();
        }
    }
}
