/*
 * Bobs an object up and down between world Y positions downY and upY using DOTween. Each start
 * picks a direction at random and scales the first leg's duration by the distance left. After
 * that, DoUpGlobal and DoDownGlobal call each other without end, each taking the full time. Tweens
 * are killed on disable and on game over, and paused or resumed through
 * UIController.OnPauseActive.
 */
using UnityEngine;
using DG.Tweening;
public class UpDownMovement : MonoBehaviour
{

    [SerializeField]
    float downY;

    [SerializeField]
    float upY;

    [SerializeField]
    float time;

    void OnEnable()
    {
        StartTween();

        GameControl.OnGameOver += StopTween;
        UIController.OnPauseActive += OnPauseActive;
    }

    void Start()
    {

        StartTween();
    }

    void OnDisable()
    {
        this.gameObject.transform.DOKill();

        GameControl.OnGameOver -= StopTween;
        UIController.OnPauseActive -= OnPauseActive;
    }

    void StartTween()
    {
        // Killing first keeps the calls from OnEnable and Start on the first activation from
        // stacking two tweens.
        this.gameObject.transform.DOKill();

        // Integer Random.Range excludes its max, so this is a 50/50 choice between 0 and 1.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            this.gameObject.transform
            .DOMoveY(upY, calculatedTime(upY))
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {

                DoDownGlobal();
            });
        }
        else
        {
            this.gameObject.transform
            .DOMoveY(downY, calculatedTime(downY))
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                DoUpGlobal();
            });
        }
    }

    float calculatedTime(float targetedPosition)
    {
        // Example: downY 0, upY 4, time 2 and current y 1 heading up give 3/4 × 2 = 1.5 s. upY
        // must exceed downY for the duration to be positive.
        float currentDist = Mathf.Abs(targetedPosition - this.gameObject.transform.position.y);
        float totalDist = upY - downY;
        float timeV = (currentDist / totalDist) * time;

        return timeV;
    }

    void DoUp()
    {
        this.gameObject.transform
        .DOLocalMoveY(upY, time)
        .SetEase(Ease.Linear)
        .SetDelay(time)
        .OnComplete(() =>
        {

            DoDown();
        });
    }

    void DoDown()
    {
        this.gameObject.transform
        .DOLocalMoveY(downY, time)
        .SetEase(Ease.Linear)
        .SetDelay(time)
        .OnComplete(() =>
        {

            DoUp();
        });
    }

    void DoUpGlobal()
    {
        this.gameObject.transform
        .DOMoveY(upY, time)
        .SetEase(Ease.Linear)
        .OnComplete(() =>
        {

            DoDownGlobal();
        });
    }

    void DoDownGlobal()
    {
        this.gameObject.transform
        .DOMoveY(downY, time)
        .SetEase(Ease.Linear)
        .OnComplete(() =>
        {

            DoUpGlobal();
        });
    }

    void StopTween()
    {
        this.gameObject.transform.DOKill();
    }

    void OnPauseActive(bool isActive)
    {
        if (isActive)
            this.gameObject.transform.DOPause();
        else
            this.gameObject.transform.DOPlay();
    }
}
