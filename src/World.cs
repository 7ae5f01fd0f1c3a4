/*
 * Leapfrogs scenery pieces: when a ScrollingObject reports a collision with one piece, another
 * piece is moved one ground width to its right, keeping its y. The ground width is read from the
 * collider each time this object is enabled.
 */
using UnityEngine;

public class World : MonoBehaviour
{
    [SerializeField]
    GameObject[] scenary;

    [SerializeField]
    BoxCollider2D groundCollider;

    float groundHorizontalLength;

    GameObject otherGameobject;

    GameObject colliedGameObject;

    void OnEnable()
    {

        ScrollingObject.OnCollision += OnCollisionWith;
        groundHorizontalLength = groundCollider.size.x;
    }

    void OnDisable()
    {

        ScrollingObject.OnCollision -= OnCollisionWith;
    }

    void OnStartGame()
    {

    }

    void OnCollisionWith(GameObject collision)
    {
        colliedGameObject = collision;
        // With more than two pieces, otherGameobject ends up as the last array entry that differs
        // from the collided piece.
        for (int i = 0; i < scenary.Length; i++)
        {
            if (scenary[i] != collision)
                otherGameobject = scenary[i];
        }

        RepositionBackground();

    }

    void RepositionBackground()
    {
        float xPos = colliedGameObject.transform.position.x + groundHorizontalLength;

        otherGameobject.transform.position = new Vector2(xPos, otherGameobject.transform.position.y);
    }
}
