/*
 * Moves an object along x at GameControl's scrollSpeed, and at ten times that speed while Bird
 * reports a boost. When the player enters its trigger, it raises the static OnCollision with
 * itself. The boost listener is added in OnEnable and removed in OnDisable, so hidden objects stop
 * reacting.
 */
using UnityEngine;

public class ScrollingObject : MonoBehaviour
{
    public static System.Action<GameObject> OnCollision;

    Rigidbody2D rb2d;

    void OnEnable()
    {
        Bird.OnBoost += OnBoost;
    }

    void OnDisable()
    {
        Bird.OnBoost -= OnBoost;
    }

    void Start ()
    {
        rb2d = GetComponent<Rigidbody2D>();
        rb2d.velocity = new Vector2(GameControl.instance.scrollSpeed, 0);
	}
    void OnBoost(bool isActive)
    {
        if (isActive)
        {
            rb2d.velocity = new Vector2(GameControl.instance.scrollSpeed * 10f, 0);
        }
        else
        {
            rb2d.velocity = new Vector2(GameControl.instance.scrollSpeed, 0);
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (OnCollision != null && collider.tag == "Player")
        {
            OnCollision(gameObject);
        }
    }

}
