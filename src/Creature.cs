/*
 * Raises a child transform from creature_downY to creature_upY with a sound once the bird's x
 * passes a point 1.4 units plus half this obstacle's size before its own x. The rise is reset on
 * enable, stopped at game over and paused along with the pause menu. audioSource, size and
 * Items.bird come from the base classes.
 */
using UnityEngine;
using DG.Tweening;

public class Creature : Obstacles
{
    [SerializeField] private float creature_downY, creature_upY, time;

    [SerializeField]
    private Transform toMoveTransform;

    [SerializeField]
    private bool followingUp;

    void OnEnable()
    {
        base.OnEnable();
        GameControl.OnGameOver += StopTween;
        UIController.OnPauseActive += OnPauseActive;
        StartTween();
    }
    void OnDisable()
    {
        base.OnDisable();
        toMoveTransform.DOKill();

        GameControl.OnGameOver -= StopTween;
        UIController.OnPauseActive -= OnPauseActive;
        StartTween();
    }

    /// <summary>
    /// Puts the moving part back at creature_downY with no tween or sound running, and re-arms the
    /// trigger.
    /// </summary>
    private void StartTween()
    {
        followingUp = false;
        toMoveTransform.DOKill();
        audioSource.Pause();
        Vector2 vector2 = toMoveTransform.localPosition;
        vector2.y = creature_downY;
        toMoveTransform.localPosition = vector2;
    }

    private void DoUp()
    {
        if (PlayerData.SOUND)
        {
            audioSource.Play();
        }
        toMoveTransform.DOLocalMoveY(creature_upY, time).SetEase(Ease.Linear);
    }

    private void StopTween()
    {
        audioSource.Pause();
        toMoveTransform.DOKill();
    }

    public override void Update()
    {
        base.Update();

        // Example: at x = 10 with size 2, the rise starts once the bird's x exceeds 7.6.
        // followingUp limits this to one rise.
        if (Items.bird.transform.position.x > (transform.position.x - (this.size / 2) - 1.4f) && !followingUp)
        {
            followingUp = true;
            DoUp();
        }
    }

    private void OnPauseActive(bool isActive)
    {
        if (isActive)
        {
            toMoveTransform.DOPause();
        }
        else
        {
            toMoveTransform.DOPlay();
        }
    }
}
