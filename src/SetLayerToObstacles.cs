/*
 * Lets an obstacle be knocked loose when Bird reports an enlarged collision with this exact
 * object. The obstacle moves to the Collided layer, its position is unfrozen, and it gets an
 * impulse along the given direction.
 */
using UnityEngine;

using Random = UnityEngine.Random;

public class SetLayerToObstacles : MonoBehaviour
{
    Rigidbody2D rigidbody;

    void OnEnable()
    {
        Bird.OnCollideWhileEnlarge += OnCollideWhileEnlarge;
    }

    void OnDisable()
    {
        Bird.OnCollideWhileEnlarge -= OnCollideWhileEnlarge;
    }

	void Start () 
	{
        rigidbody = gameObject.GetComponent<Rigidbody2D>() as Rigidbody2D;
	}

    void OnCollideWhileEnlarge(GameObject obj, Vector2 direction)
    {
        if (obj == gameObject)
        {
            gameObject.layer = LayerMask.NameToLayer("Collided");


            // Clearing only the two position bits leaves other constraints, such as frozen
            // rotation, in place.
            rigidbody.constraints &= ~RigidbodyConstraints2D.FreezePositionY;

            rigidbody.constraints &= ~RigidbodyConstraints2D.FreezePositionX;

            // Tiles get twice the impulse of other obstacles, 0.05 against 0.025.
            if (obj.tag == "TILE")
            {
                rigidbody.AddForce(direction * 0.05f, ForceMode2D.Impulse);
            }
            else
            {
                rigidbody.AddForce(direction * 0.025f, ForceMode2D.Impulse);
            }
        }
    }
}
