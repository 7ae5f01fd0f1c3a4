/*
 * In-game HUD. It shows the tutorial first and starts the run when the player taps. It makes the
 * score label pulse on each OnScorePoint, and pauses and resumes by changing Time.timeScale. It
 * runs a three-step revive countdown when Bird.OnReviveCountDown fires with true. Event handlers
 * are added in OnEnable and removed in OnDisable. At start it shows an interstitial when WHICH_AD
 * is 1, which is this screen's turn in the sharing with the game-over screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

public class GameScreen : MonoBehaviour {

    [SerializeField] Text score;
    [SerializeField] GameObject tutorial;
    [SerializeField] GameObject game;
    [SerializeField] GameObject pauseScreen;
    [SerializeField] Text pauseTitle;
    [SerializeField] Text countDownText;
    [SerializeField] Text powerCount;


    void OnEnable()
    {

        // Score
        GameControl.OnScorePoint += OnDistanceCoverd;

        // gameOverScreen
        GameControl.OnGameOver += OnGameOver;

        // Pause menu
        Bird.OnReviveCountDown += OnReviveCountDown;
        AdmobManager.OnAdLoaded += OnAdLoaded;
    }


    

    void OnDisable()
    {
        // Score
        GameControl.OnScorePoint -= OnDistanceCoverd;

        // gameOverScreen
        GameControl.OnGameOver -= OnGameOver;

        

        //Pause Screen
        Bird.OnReviveCountDown -= OnReviveCountDown;
        AdmobManager.OnAdLoaded -= OnAdLoaded;
    }


    // Use this for initialization
    void Start () {
        // Lets other listeners know the game screen is up before its panels are set.
        if (UIController.OnGameScreen != null)
            UIController.OnGameScreen();

        tutorial.SetActive(true);
        game.SetActive(false);
        pauseScreen.SetActive(false);
        score.enabled = true;
        countDownText.enabled = false;

        if (PlayerData.SHOW_AD == 1 && PlayerData.WHICH_AD == 1)
        {
            AdmobManager.INSTANCE.ShowInterstitial();
            // Putting WHICH_AD back to 0 gives the next interstitial to the game-over screen.
            PlayerData.WHICH_AD = 0;
        }
    }

    void OnGameOver()
    {
    }

    IEnumerator InvokeGameOverScreen()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        UIController.INSTANCE.LoadUI(UIController.SCREEN.GAME_OVER, false, false);
    }

    void OnDistanceCoverd(int distance)
    {
	    	score.text = string.Format("{0}", distance);
        // The scale is reset to normal first so that each new point starts the pulse from normal
        // size. The pulse grows to 1.5 over 0.2 seconds and shrinks back over another 0.2.
        score.rectTransform.localScale = Vector2.one;
        score.rectTransform.DOScale(new Vector2(1.5f, 1.5f), 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
    		    score.rectTransform.DOScale(Vector2.one, 0.2f).SetEase(Ease.Linear);
        });
    }

    public void OnClickStartGame()
    {
        AudioControl.PlaySound(AudioControl.SOUND.CLICK);
        score.enabled = true;
        countDownText.enabled = false;
        tutorial.SetActive(false);
        game.SetActive(true);
        GameControl.instance.StartGame();
    }

    public void ClickOnPause()
    {
        AudioControl.PlaySound(AudioControl.SOUND.CLICK);
        ActivatePause();
    }

    void ActivatePause()
    {
        // Prevent Intersitial to load while any popup is on
        if (Time.timeScale < 1f)
            return;

        if (UIController.OnPauseActive != null)
            UIController.OnPauseActive(true);
        // This tiny value is set instead of 0, and ClickOnResume puts it back to 1.
        Time.timeScale = 0.00000001f;
        game.SetActive(false);
        pauseScreen.SetActive(true);
        Color temp = pauseTitle.color;
        temp.a = 1;
        pauseTitle.color = temp;
        // The fade loops forever; the last pause's fade is killed first, so each pause restarts it
        // from full alpha.
        pauseTitle.DOKill();
        pauseTitle.DOFade(0, 1).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    public void ClickOnResume()
    {
        if (UIController.OnPauseActive != null)
            UIController.OnPauseActive(false);
        AudioControl.PlaySound(AudioControl.SOUND.CLICK);
        Time.timeScale = 1;
        game.SetActive(true);
        pauseScreen.SetActive(false);
    }

    public void ClickOnMainMenu()
    {
        AudioControl.PlaySound(AudioControl.SOUND.CLICK);
        Time.timeScale = 1;
        GameControl.instance.ResetAfterGameOver();
        UIController.INSTANCE.ShowHome(true);
        score.enabled = true;
        countDownText.enabled = false;
        // A coroutine started by its string name can only be stopped by its string name, and that
        // is how StartReviveCountDown is started.
        StopCoroutine("StartReviveCountDown");
    }

    void OnAdLoaded()
    {
        // Only pauses while a run is going, so an ad that loads on the tutorial screen doesn't
        // open the pause screen.
        if (GameControl._gameStarted)
            ActivatePause();
    }

    void OnGotPower(int enlarge, int ghost, int shrink)
    {
    }


    void OnReviveCountDown(bool start)
    {
        if (start)
        {
            score.enabled = false;
            countDownText.enabled = true;
            // Stopping first means a repeated start begins again at 3 instead of running two
            // countdowns at once.
            StopCoroutine("StartReviveCountDown");
            StartCoroutine("StartReviveCountDown");
        }
    }

    /// <summary>
    /// The waits use real time, so the countdown keeps going however timeScale is set. Ghost is
    /// turned on after the first second. The closing OnReviveCountDown(false) is ignored by this
    /// screen's own handler, so only other subscribers respond to it.
    /// </summary>
    IEnumerator StartReviveCountDown()
    {
        countDownText.text = "3";
        DoScale();

        yield return new WaitForSecondsRealtime(1);
        GameControl.instance.SetPowerUp(GameControl.PowerUp.GHOST, true);
        DoScale();
        countDownText.text = "2";
        yield return new WaitForSecondsRealtime(1);
        DoScale();
        countDownText.text = "1";
        yield return new WaitForSecondsRealtime(1);
        
        score.enabled = true;
        countDownText.enabled = false;

        if (Bird.OnReviveCountDown != null)
            Bird.OnReviveCountDown(false);
    }

    void DoScale()
    {
        countDownText.rectTransform.localScale = Vector2.one;
        // Grows over 0.5 seconds and shrinks over 0.5, so each pulse fills one second-long
        // countdown step.
        countDownText.rectTransform.DOScale(new Vector2(1.5f, 1.5f), 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            countDownText.rectTransform.DOScale(Vector2.one, 0.5f).SetEase(Ease.Linear);
        });
    }
}
