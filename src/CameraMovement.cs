/*
 * Keeps the main camera's x a fixed offset from the Player-tagged object's x, and leaves its y and
 * z untouched.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {

	private GameObject player;
	private Vector3 tempPosition;
	[SerializeField] private float positionOffset;
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	/// <summary>
	/// LateUpdate runs after every Update in the frame, so it reads the player's final position.
	/// </summary>
	void LateUpdate () {
		tempPosition = Camera.main.gameObject.transform.position;
		tempPosition.x = player.transform.position.x + positionOffset;
		Camera.main.gameObject.transform.position = tempPosition;
	}
}
