/*
 * Works the other way for pieces ahead of the player, using the width of the assigned collider.
 * While a piece's x minus its width is still right of the player, it moves two widths left. With
 * width 10 at x 15 and the player at 4, it goes to x −5.
 */
using UnityEngine;

public class RepeatingMiddleground : MonoBehaviour
{
	[SerializeField] private BoxCollider2D groundCollider;		
	private float groundHorizontalLength;		
	private GameObject bird;

	// Use this for initialization
	void Awake ()
	{
		groundHorizontalLength = groundCollider.size.x;
	}

	void Start ()
	{
		bird = GameObject.FindGameObjectWithTag ("Player") as GameObject;
	}

	// Update is called once per frame
	void Update ()
	{
		if (transform.position.x - groundHorizontalLength > bird.transform.position.x)
		{
			RepositionBackground ();
		}
	}

	private void RepositionBackground ()
	{
		Vector2 middleGroundOffSet = new Vector2 (groundHorizontalLength * 2f, 0);			
		transform.position = (Vector2)transform.position - middleGroundOffSet;
	}
}
