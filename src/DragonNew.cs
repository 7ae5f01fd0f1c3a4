/*
 * Makes this obstacle chase the bird's height in fixed steps of 0.264 units, each taking 0.1 s, so
 * it ends up bobbing around the bird's y. The OnComplete of each step picks the next direction,
 * and Update refreshes the tracked y every frame. The chain halts when DOKill runs on disable or
 * game over, and the pause event pauses or resumes it.
 */
using UnityEngine;
using DG.Tweening;

public class DragonNew : Obstacles
{
    /// <summary>
    /// Target height; it falls back to 0 while no bird is set.
    /// </summary>
    private float _birdYPos;
    void OnEnable()
    {
        base.OnEnable();
        if (Items.bird == null)
        {
            _birdYPos = 0;
        }
        else
        {
            _birdYPos = Items.bird.transform.position.y;
        }

        StartTween();
        GameControl.OnGameOver += StopTween;
        UIController.OnPauseActive += OnPauseActive;
    }

    void OnDisable()
    {
        base.OnDisable();
        gameObject.transform.DOKill();
        GameControl.OnGameOver -= StopTween;
        UIController.OnPauseActive -= OnPauseActive;
    }

    void StartTween()
    {
        gameObject.transform.DOKill();
        if (gameObject.transform.position.y < _birdYPos)
        {
            goUp();
            return;
        }
        goDown();
    }

    void goUp()
    {
        // Example: starting at y 1 with the bird at 0, steps go 0.736, 0.472, 0.208, -0.056, then
        // back up to 0.208 and down again, at about 2.64 units per second.
        this.gameObject.transform.DOMoveY(transform.position.y + 0.264f, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (this.gameObject.transform.position.y < _birdYPos)
            {
                goUp();
                return;
            }
            goDown();
        });
    }

    void goDown()
    {
        this.gameObject.transform.DOMoveY(this.transform.position.y - 0.264f, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
        {
            if (this.gameObject.transform.position.y < _birdYPos)
            {
                goUp();
                return;
            }
            goDown();
        });
    }

    private void StopTween()
    {
        gameObject.transform.DOKill();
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

        if (Items.bird == null)
        {
            _birdYPos = 0;
        }
        else
        {
            _birdYPos = Items.bird.transform.position.y;
        }
    }
}
