/*
 * An obstacle that registers for game-over and pause events while enabled, so that tweens on its
 * transform stop or pause with the game. Its follow flags are cleared on both enable and Start.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Dragon : Obstacles
{
    /// <summary>
    /// Created once and shared, so each wait reuses the same object.
    /// </summary>
    private static WaitForSeconds WAIT = new WaitForSeconds(0.1F);

    [SerializeField]
    private float downY;

    [SerializeField] private float upY, time, followSpeed;

    private bool followingUp, followingDown;

    private Vector3 followTarget;

    void OnEnable()
    {
        base.OnEnable();
        GameControl.OnGameOver += StopTween;
        UIController.OnPauseActive += OnPauseActive;
        followingUp = false;
        followingDown = false;
    }

    public override void Start()
    {
        base.Start();
        followingUp = false;
        followingDown = false;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        gameObject.transform.DOKill();
        GameControl.OnGameOver -= StopTween;
        UIController.OnPauseActive -= OnPauseActive;
    }

    /// <summary>
    /// Every 0.1 s, starts a 0.1 s linear tween toward a world y of 0.264 and keeps looping until
    /// the coroutine is stopped.
    /// </summary>
    IEnumerator StartTween()
    {
        transform.gameObject.transform.DOKill();

        while (true)
        {
            transform.DOMoveY(0.264f, 0.1f).SetEase(Ease.Linear);
            yield return WAIT;
        }
    }

    private void StopTween()
    {
        gameObject.transform.DOKill();
    }

    /// <summary>
    /// Steps vertically toward the bird's y at followSpeed units per second; MoveTowards never
    /// overshoots the target.
    /// </summary>
    private void DoFollow()
    {
        followTarget = transform.position;
        followTarget.y = bird.transform.position.y;
        transform.position = Vector3.MoveTowards(transform.position, followTarget, followSpeed * Time.deltaTime);
    }

    private void OnPauseActive(bool isActive)
    {
        if (isActive)
        {
            gameObject.transform.DOPause();
        }
        else
        {
            gameObject.transform.DOPlay();
        }
    }

    public override void Update()
    {
        base.Update();
    }
}
