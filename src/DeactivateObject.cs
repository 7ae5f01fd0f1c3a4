/*
 * Hides this object once the Player-tagged object is more than 5 units to its right.
 */
using UnityEngine;

public class DeactivateObject : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances, so the tag search runs only while it is unset.
    /// </summary>
    public static GameObject bird;

    void Start()
    {
        if (bird == null)
            bird = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        if (bird.transform.position.x > (transform.position.x + 5))
        {
            gameObject.SetActive(false);
        }
    }
}
