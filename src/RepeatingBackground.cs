/*
 * Moves a background piece forward once the player is well past it. When the player is more than
 * half the collider width plus 2 units right of its centre, the piece jumps two widths right. With
 * width 10 at x 0, a player past x 7 sends it to x 20.
 */
using UnityEngine;

public class RepeatingBackground : MonoBehaviour
{
    private BoxCollider2D groundCollider;		
    private float groundHorizontalLength;		
    private GameObject bird;

    // Use this for initialization
	void Awake ()
	{
		groundCollider = GetComponent<BoxCollider2D> ();
		groundHorizontalLength = groundCollider.size.x;
	}

    void Start ()
	{
		bird = GameObject.FindGameObjectWithTag ("Player") as GameObject;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (bird.transform.position.x > transform.position.x + groundHorizontalLength / 2 + 2)
		{
			RepositionBackground ();
		}
	}

	private void RepositionBackground ()
	{
		Vector2 groundOffSet = new Vector2 (groundHorizontalLength * 2f, 0);			
		transform.position = (Vector2)transform.position + groundOffSet;			
	}
}
