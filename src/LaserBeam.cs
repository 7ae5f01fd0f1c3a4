/*
 * Runs a laser obstacle that flashes on and off every 0.8 seconds, with its sound following the
 * beam when sound is enabled.
 */
using UnityEngine;
using System.Collections;

public class LaserBeam: Obstacles 
{
	[SerializeField] private GameObject laserbeam;
	[SerializeField] private WaitForSeconds WAIT = new WaitForSeconds( 0.8f );


	private void OnEnable()
	{
		base.OnEnable();
		// Stopping before starting keeps one cycle running when the object is enabled again, and
		// each new cycle starts with the beam on.
		StopCoroutine( nameof(StartTween ));
		StartCoroutine( nameof(StartTween ));
	}

	IEnumerator StartTween()
	{
		// Each loop lasts 1.6 seconds; the loop ends when the object is disabled, because Unity
		// stops the object's coroutines then.
		while( true )
		{
			PlaySound( true );
			laserbeam.SetActive( true );
			yield return WAIT;

			PlaySound( false );
			laserbeam.SetActive( false );
			yield return WAIT;
		}
	}

	private void PlaySound( bool active )
	{
		if( PlayerData.SOUND && audioSource != null )
		{
			if( active ) audioSource.Play();
			else audioSource.Stop();
		}
	}
}
