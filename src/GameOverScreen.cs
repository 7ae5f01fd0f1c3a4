/*
 * Runs once when the game-over screen starts. It compares the run's score with the best, posts it
 * to the leaderboard, stores the best, and pays coins equal to the score times the COIN_MULTIPLIER
 * upgrade. It also adds to a play count and a running total score to decide when an interstitial
 * is due, and takes turns with the game screen through WHICH_AD. Last, ShowDailyBonus moves the
 * daily bonus calendar forward using LAST_PLAYED and CURRENT_TIME and unlocks the current day.
 * While the screen is enabled, OnUpdateCoin keeps the total coin label in step, for example after
 * a daily bonus claim.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class GameOverScreen : MonoBehaviour {

    [SerializeField] DailyBonusController dailyBonus;
    [SerializeField] TextAsset mainAsset;

    [SerializeField] Text score;
    [SerializeField] Text high_score;

    [SerializeField] Text coins;
    [SerializeField] Text coin_multiplayer;
    [SerializeField] Text totalCoins;
    [SerializeField] Text inspirationalMsg;
    [SerializeField] RectTransform left_side_buttons;
    [SerializeField] RectTransform right_side_buttons;

    void OnEnable() 
    {
        GameControl.OnUpdateCoin += OnUpdateCoin;
    }

    void OnDisable()
    {
        GameControl.OnUpdateCoin -= OnUpdateCoin;
    }


    // Use this for initialization
    void Start () {
        // inspirational message
        if (GameControl.instance.score > PlayerData.HIGHEST_SCORE)
        {
            // This check has to run before HIGHEST_SCORE is written below, because after the write
            // the score could never be greater than the stored best.
            inspirationalMsg.text = "NEW BEST SCORE!";
        }
        else
        {
            inspirationalMsg.text = "You can do better!";
        }
        // scores
        score.text = string.Format("{0}", GameControl.instance.score);
        score.rectTransform.localScale = Vector2.one;
        score.rectTransform.DOScale(new Vector2(1.5f, 1.5f), 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);

        GoogleGamePlay.instance.PostToLeaderboard(GameControl.instance.score);
        // The setter keeps only a higher score, so a lower one leaves the stored best.
        PlayerData.HIGHEST_SCORE = GameControl.instance.score;
        
        high_score.text = string.Format("{0}", PlayerData.HIGHEST_SCORE);

        float coinMultiPlayer = PlayerData.GetCurrentUpgradeValue("COIN_MULTIPLIER");
        // The cast cuts off the fraction. For example, a score of 37 with a multiplier of 1.5
        // gives 55.5, which becomes 55 coins.
        int rewardedCoin = (int)(GameControl.instance.score * coinMultiPlayer);

        GoogleGamePlay.instance.DoEarnCoinAchievement(rewardedCoin);

        PlayerData.COINS += rewardedCoin;

        coins.text = string.Format("Coins {0}", rewardedCoin);
        coin_multiplayer.text = string.Format("X{0}", coinMultiPlayer);
        totalCoins.text = string.Format("{0}", PlayerData.COINS);
        left_side_buttons.DOAnchorPosX(0, 0.5f).SetEase(Ease.Linear);
        right_side_buttons.DOAnchorPosX(0, 0.5f).SetEase(Ease.Linear);

        PlayerData.PLAY_COUNT++;
        int playCOunt = PlayerData.PLAY_COUNT;
        int currentScore = GameControl.instance.score;
        int totalScore = PlayerData.TOTAL_SCORE + currentScore;
        PlayerData.TOTAL_SCORE = totalScore;

        // For example, runs of 40, 40 and 30 make a play count of 3 and a total of 110, so the ad
        // flag is set and both counters go back to 0.
        if (totalScore >= 300 || currentScore >= 100 || (playCOunt >= 3 && totalScore >= 100) || playCOunt >= 7)
        {
            PlayerData.SHOW_AD = 1;
            PlayerData.PLAY_COUNT = 0;
            PlayerData.TOTAL_SCORE = 0;

        }

        // WHICH_AD 0 means this screen shows the ad and passes the next turn to the game screen,
        // which checks for 1 and sets it back to 0.
        if (PlayerData.SHOW_AD == 1 && PlayerData.WHICH_AD == 0)
        {
            AdmobManager.INSTANCE.ShowInterstitial();
            PlayerData.WHICH_AD = 1;
        }

        ShowDailyBonus();
        
    }

    void OnUpdateCoin()
    {
        totalCoins.text = string.Format("{0}", PlayerData.COINS);
    }

    public void OnClickRestart()
    {

        AudioControl.PlaySound(AudioControl.SOUND.CLICK);
        GameObject.Destroy(gameObject);
        UIController.INSTANCE.LoadUI(UIController.SCREEN.GAME, false, true);
    }

    public void OnClickMenu()
    {
        AudioControl.PlaySound(AudioControl.SOUND.CLICK);
        GameObject.Destroy(gameObject);
        UIController.INSTANCE.ShowHome(true);
    }

    public void ClickOnFeats()
    {
        AudioControl.PlaySound(AudioControl.SOUND.CLICK);
        GoogleGamePlay.instance.ShowLeaderboardUI();
    }

    void ShowDailyBonus()
    {
        // The panel starts hidden and is opened only when a day gets unlocked below.
        dailyBonus.gameObject.SetActive(false);
        // A LAST_PLAYED of 0 means there is no earlier record, so the calendar starts at day 1
        // from the template asset.
        if (PlayerData.LAST_PLAYED == 0)
        {
            PlayerData.DAILY_BONUS_DATA = string.Empty;
            PlayerData.DAY_COUNT = 1;
            PlayerData.LAST_PLAYED = GameControl.CURRENT_TIME;
            ReArrangeJson(mainAsset.text);
            dailyBonus.gameObject.SetActive(true);
            
        }
        else
        {
            
            // The gap is in CURRENT_TIME units. For example, with LAST_PLAYED 10000 and
            // CURRENT_TIME 11500 the gap is 1500, so LAST_PLAYED becomes 11440 and the day goes up
            // by one. A gap under 1440 changes nothing, and a gap of 2880 or more restarts at day
            // 1.
            long elpased = GameControl.CURRENT_TIME - PlayerData.LAST_PLAYED;
            if (elpased >= 1440)
            {
                if(elpased >= 2880)
                {
                    PlayerData.LAST_PLAYED = GameControl.CURRENT_TIME;
                    PlayerData.DAY_COUNT = 1;
                    
                    ReArrangeJson(mainAsset.text);
                    dailyBonus.gameObject.SetActive(true);
                }
                else
                {
                    // Adding exactly 1440, not jumping to CURRENT_TIME, keeps each day's window
                    // lined up with the one before it.
                    PlayerData.LAST_PLAYED = PlayerData.LAST_PLAYED + 1440;
                    PlayerData.DAY_COUNT ++;
                    // After day 7 the count keeps going up, but no entry is unlocked and the panel
                    // stays hidden.
                    if (PlayerData.DAY_COUNT <= 7)
                    {
                        ReArrangeJson(PlayerData.DAILY_BONUS_DATA);
                        dailyBonus.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    void ReArrangeJson(string data)
    {
        MiniJsonArray array = new MiniJsonArray(data);
        // DAY_COUNT starts at 1 and the array at 0, so day 3 unlocks element 2. Earlier elements
        // keep their flags, so unlocked days that were never claimed can still be claimed.
        MiniJsonObject tempObj = array.Get(PlayerData.DAY_COUNT - 1);
        tempObj.AddField("isLocked", false);
        array.AddObject(tempObj, PlayerData.DAY_COUNT - 1);

        PlayerData.DAILY_BONUS_DATA = array.ToString();

        Debug.Log("arrayData.ToString() " + array.ToString());
    }
}
