/*
 * Central game state singleton. It starts and ends runs, counts score and power-up uses, and
 * announces each change through static Action events that other components subscribe to. Power-ups
 * run on Invoke timers named by string, and Reset, GameOver and SetPowerUp cancel these before
 * scheduling anything new.
 */
using UnityEngine;
using System;

public class GameControl : MonoBehaviour
{
    public enum PowerUp
    {
        ENLARGE,
        GHOST,
        SHRINK,
        NONE
    }

    /// <summary>
    /// Set by the first Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static GameControl instance;

    public static bool _gameStarted;

    public static bool _usePowerUps;

    public float scrollSpeed = 10f;

    [HideInInspector]
    public int score;

    [HideInInspector]
    public bool gameRunning;

    public bool addmoney;
    public bool godMode;
    public bool deletePlayerPrefs = false;

    private PowerUp _currentPowerup = PowerUp.NONE;

    /// <summary>
    /// Per-run use counts for each power-up; they are passed to the achievement calls and zeroed by
    /// Reset.
    /// </summary>
    private int GHOST;
    private int ENLARGE;
    private int SHRINK;

    // GAME EVENTS

    public static Action<bool> OnEnlarge, OnSmall, OnGhost;
    public static Action OnBlink, OnStartGame, OnGameOver, OnUpdateCoin;
    public static Action<int> OnScorePoint = null;
    public static Action<int, int, int> OnGotPower;

    //END GAME EVENTS

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        if (deletePlayerPrefs)
        {
            PlayerPrefs.DeleteAll();
        }
    }

    public PowerUp CurrentPowerup
    {
        get
        {
            return _currentPowerup;
        }
    }

    /// <summary>
    /// Reset runs first, so subscribers get the three power-up false events before OnStartGame.
    /// </summary>
    public void StartGame()
    {
        _gameStarted = true;
        Reset();

        if (OnStartGame != null)
        {
            OnStartGame();
        }
    }

    private void Reset()
    {
        score = 0;
        GHOST = 0;
        ENLARGE = 0;
        SHRINK = 0;
        DisablePowerUp();
        _usePowerUps = false;

        CancelInvoke("DisablePowerUp");
        CancelInvoke("DoBlink");
    }

    public void ResetAfterGameOver()
    {
        Reset();
        if (Bird.OnBoost != null)
        {
            Bird.OnBoost(false);
        }
    }

    /// <summary>
    /// Scores only while a run is active. With BOOST_ID 1 the boost ends at 47 points, and with
    /// BOOST_ID 2 at 87. Because the checks use &gt;=, OnBoost(false) is raised again on every
    /// later point.
    /// </summary>
    public void BirdScored()
    {
        if (!_gameStarted)
            return;

        score++;
        AudioControl.PlaySound(AudioControl.SOUND.COIN);
        GoogleGamePlay.instance.DoScoreAchievement(score);
        if (Bird.BOOST_ID > 0)
        {
            if (Bird.BOOST_ID == 1)
            {
                if (score >= 47)
                {
                    if (Bird.OnBoost != null)
                    {
                        Bird.OnBoost(false);
                    }
                }
            }
            else if (Bird.BOOST_ID == 2)
            {
                if (score >= 87)
                {
                    if (Bird.OnBoost != null)
                    {
                        Bird.OnBoost(false);
                    }
                }
            }
        }

        if (OnScorePoint != null)
        {
            OnScorePoint(score);
        }
    }

    public void GameOver(bool isFinal)
    {
        Time.timeScale = 0.00001f;
        _gameStarted = false;
        // This sets _currentPowerup to NONE without raising the power-up false events. OnGameOver
        // fires only when isFinal is true.
        _currentPowerup = PowerUp.NONE;
        CancelInvoke("DisablePowerUp");
        CancelInvoke("DoBlink");
        if (isFinal && OnGameOver != null)
            OnGameOver();
    }

    public void SetPowerUp(PowerUp powerup, bool autoRevive = false)
    {
        // Ending the previous power-up first keeps at most one active, and listeners see all three
        // false events before the new true event.
        DisablePowerUp();

        this._currentPowerup = powerup;
        _usePowerUps = true;

        if (_currentPowerup == PowerUp.ENLARGE)
        {
            ENLARGE++;
            GoogleGamePlay.instance.DoEnlargeAchievement(ENLARGE);
            if (OnEnlarge != null)
                OnEnlarge(true);
        }
        else if (_currentPowerup == PowerUp.GHOST)
        {
            // A ghost granted by auto-revive is not counted toward the ghost achievement.
            if (!autoRevive)
            {
                GHOST++;
                GoogleGamePlay.instance.DoGhostAchievement(GHOST);
            }
            if (OnGhost != null)
                OnGhost(true);
        }
        else if (_currentPowerup == PowerUp.SHRINK)
        {
            SHRINK++;
            GoogleGamePlay.instance.DoShrinkAchievement(SHRINK);
            if (OnSmall != null)
                OnSmall(true);
        }

        CancelInvoke("DisablePowerUp");

        CancelInvoke("DoBlink");
        // Auto-revive gives a fixed 2 s with blinking at once. Otherwise the duration is the
        // upgrade value keyed by the power-up's name, and blinking starts 2 s before the end; for
        // example, a value of 8 blinks at 6 s and ends at 8 s.
        if (autoRevive)
        {
            Invoke("DisablePowerUp", 2f);
            DoBlink();
        }
        else
        {
            Invoke("DisablePowerUp", PlayerData.GetCurrentUpgradeValue(this._currentPowerup.ToString()));
            Invoke("DoBlink", PlayerData.GetCurrentUpgradeValue(this._currentPowerup.ToString()) - 2);
        }
    }

    private void DoBlink()
    {
        if (OnBlink != null)
            OnBlink();
    }

    private void DisablePowerUp()
    {
        if (OnEnlarge != null)
            OnEnlarge(false);

        if (OnGhost != null)
            OnGhost(false);

        if (OnSmall != null)
            OnSmall(false);

        _currentPowerup = PowerUp.NONE;
    }

    /// <summary>
    /// Credits any pending share coins and then zeroes them. Only when none are pending does the
    /// review popup get a one-in-three chance, since Random.Range(0, 3) yields 0, 1 or 2, and only
    /// if showreview is set and no review is recorded.
    /// </summary>
    public void CheckForShare(bool showreview)
    {
        if (PlayerData.SHARE > 0)
        {
            PlayerData.COINS += PlayerData.SHARE;
            PopupManager.instance.ShowPopupOK(string.Format("{0} coins added", PlayerData.SHARE));
            PlayerData.SHARE = 0;
            AudioControl.PlaySound(AudioControl.SOUND.COIN_DROP);
            if (OnUpdateCoin != null)
            {
                OnUpdateCoin();
            }
        }
        else if (!PlayerData.REVIEW && UnityEngine.Random.Range(0, 3) == 1 && showreview)
        {
            PopupManager.instance.ShowPopupReview();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Runs on resume and passes false, so a resume never shows the review popup.
        if (!pauseStatus)
        {
            CheckForShare(false);
        }
    }

    /// <summary>
    /// Whole minutes since the Unix epoch in UTC, truncated by the int cast.
    /// </summary>
    public static int CURRENT_TIME
    {
        get
        {
            DateTime centuryBegin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            int timeNow = (int)(DateTime.UtcNow - centuryBegin).TotalMinutes;
            return timeNow;
        }
    }
}
