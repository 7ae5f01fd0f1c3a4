/*
 * Base behaviour for level items, which switch themselves off once the player has moved past them,
 * measured from the item's centre using its serialized size.
 */
using UnityEngine;

public class Items : MonoBehaviour
{
	public static GameObject bird;
	[SerializeField] protected float size;


	public virtual void Start()
	{
		// The player object is static, so the first item to start finds it by tag and every item
		// shares it.
		if( bird == null ) bird = GameObject.FindGameObjectWithTag( "Player" );
	}

	// Update is called once per frame
	public virtual void Update()
	{
		if( bird == null ) return;

		// Example: an item of size 4 at x = 10 turns off once the player's x passes 17.
		if( bird.transform.position.x > (transform.position.x + ((size/2f) + 5f) ))
		{
			gameObject.SetActive( false );
		}
	}


	public float Size{ get{ return size; }}

	public virtual void SetRigidBodyMass( bool active ) {}

	public virtual void MakeTiles(){}
}
