/*
 * Picks the animator controller matching PlayerData.CURRENT_BIRD at start and whenever
 * BirdItem.OnActiveBird fires, and gives Bird two switches: a run flag on the Animator, and
 * falling, which pauses animation by disabling the Animator.
 */
using UnityEngine;

public class BirdAnimator : MonoBehaviour
{

	[SerializeField] Animator anim;
	[SerializeField] RuntimeAnimatorController dappy;
	[SerializeField] RuntimeAnimatorController flappy;
	[SerializeField] RuntimeAnimatorController bacon;
	[SerializeField] RuntimeAnimatorController ribbon;
	[SerializeField] RuntimeAnimatorController pyro;

	void OnEnable()
	{
		BirdItem.OnActiveBird += SetController;
	}

	void OnDisable()
	{
		BirdItem.OnActiveBird -= SetController;
	}

	private void Start()
	{
		SetController();
	}

	void SetController()
	{
		// A name matching none of the five leaves the current controller in place.
		string animName = PlayerData.CURRENT_BIRD;
		if (animName == "DAPPY")
		{
			anim.runtimeAnimatorController = dappy;
			return;
		}
		if (animName == "FLAPPY")
		{
			anim.runtimeAnimatorController = flappy;
			return;
		}
		if (animName == "BACON")
		{
			anim.runtimeAnimatorController = bacon;
			return;
		}
		if (animName == "RIBBON")
		{
			anim.runtimeAnimatorController = ribbon;
			return;
		}
		if (animName == "PYRO")
		{
			anim.runtimeAnimatorController = pyro;
			return;
		}
	}

	public void DoFalling(bool isfalling)
	{
		// Falling disables the Animator, so the sprite holds whatever frame it was showing.
		anim.enabled = !isfalling;
	}

	public void DoRun(bool run)
	{
		anim.SetBool("run", run);
	}
}
