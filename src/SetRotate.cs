/*
 * Spins an object endlessly with a linear DOTween rotation. The tween restarts whenever the object
 * is enabled, is killed on disable or game over, and pauses or resumes with the UI pause event.
 */
using UnityEngine;
using DG.Tweening;

using Random = UnityEngine.Random;

public class SetRotate : MonoBehaviour 
{
    [SerializeField] Vector3 START_VALUE;

    [SerializeField] Vector3 END_VALUE;

    private static WaitForSeconds WAIT = new WaitForSeconds(3f);

	private void OnEnable()
	{
		StartTween();
        GameControl.OnGameOver += OnGameOver;
        UIController.OnPauseActive += OnPauseActive;
	}

    private void OnDisable()
    {
        gameObject.transform.DOKill();
        GameControl.OnGameOver -= OnGameOver;
        UIController.OnPauseActive -= OnPauseActive;
    }
    // Use this for initialization
    void Start () 
	{
		StartTween();
	}


	/// <summary>
	/// Sets the end z to 540 or −180 with equal odds. FastBeyond360 turns the full difference from
	/// START_VALUE instead of the shortest path, and each loop takes 4 seconds.
	/// </summary>
	private void StartTween()
	{
        float maxValue = 540f;
        float minValue = -180f;
        if (Random.Range(0, 2) == 1)
        {
            END_VALUE.z = maxValue;
        }
        else
        {
            END_VALUE.z = minValue;
        }
		// Killing first stops the calls from OnEnable and Start from stacking two tweens on the
		// same transform.
		gameObject.transform.DOKill ();
		gameObject.transform.localRotation = Quaternion.Euler(START_VALUE);
		gameObject.transform.DORotate(END_VALUE, 4f, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
	}

    void OnGameOver()
    {
        gameObject.transform.DOKill();
    }

    void OnPauseActive(bool isActive)
    {
        if(isActive)
        {
            gameObject.transform.DOPause();
        }
        else
        {
            gameObject.transform.DOPlay();
        }
    }
}
