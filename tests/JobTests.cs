/*
 * Plays each job as a player would, and reads the outcome from the printed look text, the sound
 * and ad lines and PlayerData. Each test starts with Play.Fresh for empty saved data, then sets
 * any PlayerData it needs before Launch or Home builds the scene. After that it issues clicks,
 * taps and waits. StartRun and Shop wrap the menu path into a run or into the shop. Each 1.2 s
 * wait comes before a click on the next screen, because Play.Do fails a test whose click finds no
 * active button.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>One short test for each job in shared/JOBS.md, played through the player's scene.</summary>
public class JobTests
{
    /// <summary>
    /// Looked up on every use, because each Launch builds a new scene with a new bird.
    /// </summary>
    static Rigidbody2D Body { get { return Play.Bird.GetComponent<Rigidbody2D>(); } }

    /// <summary>
    /// Leaves a started run on a freshly launched scene; the wait lets the ready screen appear
    /// before Start is clicked.
    /// </summary>
    static void StartRun()
    {
        Play.Home();
        Play.Do("click Play", "wait 1.2", "click Start");
    }

    [Fact]
    public void Job01_LaunchFadesInHomePaysTheShareAndFitsTheScreen()
    {
        // A SHARE saved before launch is paid on the home screen. Coins stay 0 while it fades in
        // and reach 300 once home shows, together with the message.
        Play.Fresh();
        PlayerData.SHARE = 300;
        // On a 1440 by 1920 screen the camera's pixel rectangle starts at x 98. The ground sits
        // half a unit below SetupWorld.BottomPosition and the hills 0.75 above it. The finally
        // block restores 1080 by 1920 for later tests.
        Screen.SetResolution(1440, 1920, true);
        try
        {
            Play.Launch();
            // At 0.3 s the home buttons are not shown yet; by 1.7 s they are.
            Play.Do("wait 0.3");
            Assert.DoesNotContain("[Play]", Play.Look());
            Assert.Equal(0, PlayerData.COINS);

            string home = Play.Do("wait 1.4", "look");
            foreach (string button in new[] { "[Play]", "[Shop]", "[Sound]", "[Achievements]", "Message: 300 coins added" })
                Assert.Contains(button, home);
            Assert.Equal(300, PlayerData.COINS);
            Assert.Contains("ad: banner shown", Play.All);
            Assert.Equal(98, Camera.main.pixelRect.x, 0);
            Assert.Equal(-5.15f, SetupWorld.BottomPosition, 2);
            Assert.Equal(SetupWorld.BottomPosition - 0.5f, GameObject.Find("Ground").transform.position.y, 3);
            Assert.Equal(SetupWorld.BottomPosition + 0.75f, GameObject.Find("Hills 0").transform.position.y, 3);
        }
        finally
        {
            Screen.SetResolution(1080, 1920, true);
        }
    }

    [Fact]
    public void Job02_PlayShowsTheReadyScreenTheBobbingBirdAndTheDueAd()
    {
        Play.Fresh();
        // With SHOW_AD and WHICH_AD both at 1, an interstitial is due on the way to the ready
        // screen, and showing it sets WHICH_AD back to 0.
        PlayerData.SHOW_AD = 1;
        PlayerData.WHICH_AD = 1;
        Play.Home();
        // The bird's sprite is hidden on the home screen and enabled on the ready screen. There
        // its y changes within a quarter second, although no run has started.
        Assert.False(Play.Bird.GetComponent<SpriteRenderer>().enabled);

        string ready = Play.Do("click Play", "wait 1.2", "look");

        Assert.Contains("Tip: Tap to flap", ready);
        Assert.Contains("[Start]", ready);
        Assert.Contains("ad: interstitial shown", ready);
        Assert.Equal(0, PlayerData.WHICH_AD);
        Assert.True(Play.Bird.GetComponent<SpriteRenderer>().enabled);
        float y = Play.Bird.position.y;
        Play.Do("wait 0.25");
        Assert.NotEqual(y, Play.Bird.position.y);
    }

    [Fact]
    public void Job03_TheRunFlapsFallsAndTheWorldFollows()
    {
        Play.Fresh();
        StartRun();
        // Once a run starts, the first background sits at x 24.
        Assert.Equal(24, GameObject.Find("Background 0").transform.position.x);

        Play.Do("wait 0.5");
        // A tap plays the flap sound, gives an upward velocity and tilts the bird to 30 degrees.
        // Half a second later the bird falls and tilts down, with its z angle, wrapped into 0 to
        // 360, between 270 and 359.
        Assert.Contains("sound: flap", Play.Do("tap", "wait 0.2"));
        Assert.True(Body.velocity.y > 0);
        Assert.Equal(30, Play.Bird.rotation.eulerAngles.z, 1);
        Play.Do("wait 0.5");
        Assert.True(Body.velocity.y < 0);
        Assert.InRange(Mathf.Repeat(Play.Bird.rotation.eulerAngles.z, 360), 270, 359);
        // The camera keeps 1.5 units ahead of the bird.
        Assert.Equal(Play.Bird.position.x + 1.5f, Camera.main.transform.position.x, 2);
        Play.Fly(2);
        // Two seconds of flight must leave Ground Slice 0 ahead of Ground Slice 1 in x.
        Assert.True(GameObject.Find("Ground Slice 0").transform.position.x > GameObject.Find("Ground Slice 1").transform.position.x);

        // A click on Pause is not taken as a tap: no flap sound plays and the bird keeps falling.
        Assert.DoesNotContain("sound: flap", Play.Do("click Pause"));
        Assert.True(Body.velocity.y < 0);
    }

    [Fact]
    public void Job04_TheSpawnerFillsTheTrackAndEachObstacleMovesItsOwnWay()
    {
        // Items are taken from the pool and placed around the bird on the home screen, before any
        // run, and each one is expected to move on its own within 0.85 s.
        Play.Fresh();
        Play.Home();
        float x = Play.Bird.position.x;
        GameObject column = Play.Place(ObjectPool.ITEMS.COLUMN_MOVE, x + 15, 0);
        GameObject blocks = Play.Place(ObjectPool.ITEMS.BLOCKS, x + 20, 0.33f);
        // These child indices depend on each prefab's hierarchy; a change to a prefab moves what
        // the lookups find.
        Transform ball = Play.Place(ObjectPool.ITEMS.FLYING_BALL, x + 25, 2.36f).transform.GetChild(1).GetChild(0);
        GameObject beam = Play.Place(ObjectPool.ITEMS.LAZER_01, x + 30, 0.28f).transform.GetChild(1).gameObject;
        Transform creature = Play.Place(ObjectPool.ITEMS.CREATURE_UP, x + 2, -3).transform.GetChild(1);
        GameObject dragon = Play.Place(ObjectPool.ITEMS.DRAGON, x + 35, 3);
        // A column placed 10 units behind the bird is expected to be switched off within the wait.
        GameObject behind = Play.Place(ObjectPool.ITEMS.COLUMN, x - 10, 0);
        Vector3 ballAt = ball.position;
        bool beamOn = beam.activeSelf;

        Play.Do("wait 0.85");

        // After 0.85 s the moving column has left y 0, and BLOCKS has a child count less one of 56
        // or 70. The ball and the beam have changed, the creature sits at local y 3.5 and the
        // dragon is below its starting y of 3.
        Assert.NotEqual(0, column.transform.position.y);
        Assert.Contains(blocks.transform.childCount - 1, new[] { 56, 70 });
        Assert.NotEqual(ballAt.x, ball.position.x);
        Assert.NotEqual(beamOn, beam.activeSelf);
        Assert.Equal(3.5f, creature.localPosition.y, 2);
        Assert.True(dragon.transform.position.y < 2);
        Assert.False(behind.activeSelf);

        Play.Do("click Play", "wait 1.2", "click Start", "wait 0.2");
        // Every ITEMS name is searched as a tag. At 0.2 s into a run, the farthest item found must
        // already be at least 9 units ahead of the bird.
        float ahead = System.Enum.GetNames(typeof(ObjectPool.ITEMS)).SelectMany(GameObject.FindGameObjectsWithTag).Max(o => o.transform.position.x);
        Assert.True(ahead >= Play.Bird.position.x + 9);

        Play.Home();
        // With the Spwaner component disabled, no object with any ITEMS tag appears at the same
        // moment of a run.
        GameControl.instance.GetComponent<Spwaner>().enabled = false;
        Play.Do("click Play", "wait 1.2", "click Start", "wait 0.2");
        Assert.Empty(System.Enum.GetNames(typeof(ObjectPool.ITEMS)).SelectMany(GameObject.FindGameObjectsWithTag));
    }

    [Fact]
    public void Job05_PassingAnObstacleScoresOnceWithTheCoinSound()
    {
        Play.Fresh();
        StartRun();
        // Play.Fly holds the bird below each next column's gap for 2.5 s. The score, shown on
        // screen and sounded as coin, may not be greater than the number of columns now behind the
        // bird.
        Play.Fly(2.5f);

        int score = GameControl.instance.score;
        Assert.True(score >= 1);
        Assert.Contains("Score: " + score, Play.Look());
        Assert.Contains("sound: coin", Play.All);
        Assert.True(GameObject.FindGameObjectsWithTag("COLUMN").Count(c => c.transform.position.x < Play.Bird.position.x) >= score);
    }

    [Fact]
    public void Job06_PowerUpsChangeTheBirdForTheirSeconds()
    {
        Play.Fresh();
        // A saved ENLARGE value of 4 keeps the enlarge for about four seconds. The bird is
        // blinking after two seconds and is back to scale 1 only after the last Fly.
        PlayerData.SaveCurrentUpgradeValue("ENLARGE", 4);
        StartRun();
        // Power-ups placed at the bird's own position are picked up within a frame or so. A new
        // one replaces the running one, so SHRINK moves the bird from the Ghost layer back to
        // Player.
        Play.Place(ObjectPool.ITEMS.GHOST, Play.Bird.position.x, Play.Bird.position.y);
        Assert.Contains("sound: ghost", Play.Do("wait 0.05"));
        Assert.Equal("Ghost", LayerMask.LayerToName(Play.Bird.gameObject.layer));
        Play.Place(ObjectPool.ITEMS.SHRINK, Play.Bird.position.x, Play.Bird.position.y);
        Play.Do("wait 0.05");
        Assert.Equal(0.5f, Play.Bird.localScale.x);
        Assert.Equal("Player", LayerMask.LayerToName(Play.Bird.gameObject.layer));

        Play.Place(ObjectPool.ITEMS.ENLARGE, Play.Bird.position.x, Play.Bird.position.y);
        Play.Do("wait 0.05");
        Assert.Equal(2, Play.Bird.localScale.x);
        // While enlarged, flying into a column breaks the pillar. The break sound plays, the piece
        // moves to the Collided layer and the run goes on.
        Transform pillar = Play.Place(ObjectPool.ITEMS.COLUMN, Play.Bird.position.x + 0.8f, Play.Bird.position.y + 5).transform.GetChild(2);
        Assert.Contains("sound: break", Play.Do("wait 0.3"));
        Assert.Equal("Collided", LayerMask.LayerToName(pillar.gameObject.layer));
        Assert.True(GameControl._gameStarted);

        Play.Fly(2);
        // Near the end of a power-up the sprite blinks, so its enabled flag differs a tenth of a
        // second later.
        SpriteRenderer sprite = Play.Bird.GetComponent<SpriteRenderer>();
        bool shown = sprite.enabled;
        Play.Fly(0.1f);
        Assert.NotEqual(shown, sprite.enabled);
        Play.Fly(2);
        Assert.Equal(1, Play.Bird.localScale.x);
        Assert.Equal(GameControl.PowerUp.NONE, GameControl.instance.CurrentPowerup);
    }

    [Fact]
    public void Job07_DeathShowsTheGameOverScoresAndCoins()
    {
        Play.Fresh();
        // With a 1.5 multiplier and a best score of 1, a run of at least 2 sets a new best and
        // pays score times 1.5, cut to an int: a score of 3 pays 4 coins.
        PlayerData.SaveCurrentUpgradeValue("COIN_MULTIPLIER", 1.5f);
        PlayerData.HIGHEST_SCORE = 1;
        StartRun();
        Play.Fly(4);

        // Four seconds of held flight, then three of free fall, end the run on the ground with the
        // hit and falling sounds.
        string over = Play.Do("wait 3", "look");
        int score = GameControl.instance.score;
        Assert.True(score >= 2);

        Assert.Contains("sound: hit", over);
        Assert.Contains("sound: falling", over);
        Assert.Contains("Score: " + score, over);
        Assert.Contains("Best: " + score, over);
        Assert.Contains("Message: NEW BEST SCORE!", over);
        Assert.Contains("Coins: Coins " + (int)(score * 1.5f), over);
        Assert.Contains("Multiplier: X1.5", over);
        Assert.Equal((int)(score * 1.5f), PlayerData.COINS);

        // Restart leads back to the ready screen. A run with no taps then stays below the best, so
        // it shows the other message while Best keeps the earlier score.
        Assert.Contains("Tip: Tap to flap", Play.Do("click Restart", "wait 1.2", "look"));
        string again = Play.Do("click Start", "wait 3", "look");
        Assert.Contains("Message: You can do better!", again);
        Assert.Contains("Best: " + score, again);
        Assert.Contains("[Shop]", Play.Do("click Menu", "wait 1.2", "look"));
    }

    [Fact]
    public void Job08_AutoReviveBringsTheBirdBackOnceAfterACountDown()
    {
        Play.Fresh();
        // With two AUTO_REVIVE items, the first death spends one and puts the bird back at y 0.5.
        // It counts down 3, 2, 1 with the bird on the Ghost layer, and afterwards time runs at
        // normal speed again.
        PlayerData.SaveSpecialItemCount("AUTO_REVIVE", 2);
        StartRun();

        string revived = Play.Do("wait 1.5", "look");
        Assert.Contains("sound: revive", revived);
        Assert.Contains("Count Down: 3", revived);
        Assert.Equal(0.5f, Play.Bird.position.y);
        Assert.Equal(1, PlayerData.GetSpecialItemCount("AUTO_REVIVE"));
        Assert.Contains("Count Down: 2", Play.Do("wait 1", "look"));
        Assert.Equal("Ghost", LayerMask.LayerToName(Play.Bird.gameObject.layer));
        Assert.Contains("Count Down: 1", Play.Do("wait 1", "look"));
        Play.Do("wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameControl._gameStarted);

        // A second death in the same run ends the game although one item is left, so a revive
        // happens once per run.
        Assert.Contains("Title: GAME OVER", Play.Do("wait 3", "look"));
        Assert.Equal(1, PlayerData.GetSpecialItemCount("AUTO_REVIVE"));
    }

    [Fact]
    public void Job09_ABoostFliesTheBirdAsAGhostToScore47()
    {
        Play.Fresh();
        // A BOOST item is spent as the run starts: the bird moves at x velocity 30 on the Ghost
        // layer, and taps do not flap.
        PlayerData.SaveSpecialItemCount("BOOST", 1);
        StartRun();
        Assert.Contains("sound: boost", Play.All);
        Assert.Equal(0, PlayerData.GetSpecialItemCount("BOOST"));
        Assert.Equal(30, Body.velocity.x);
        Assert.Equal("Ghost", LayerMask.LayerToName(Play.Bird.gameObject.layer));
        Assert.DoesNotContain("sound: flap", Play.Do("tap", "wait 1"));

        // Steps of 0.05 s, up to 30 s in all, wait for the score to reach 47. One more step lets
        // the boost end: BOOST_ID goes to 0, the bird returns to the Player layer and no column is
        // left. A further second of flight brings newly spawned items.
        for (int i = 0; i < 600 && GameControl.instance.score < 47; i++)
            Play.Do("wait 0.05");
        Play.Do("wait 0.05");
        Assert.Equal(47, GameControl.instance.score);
        Assert.Equal(0, Bird.BOOST_ID);
        Assert.Equal("Player", LayerMask.LayerToName(Play.Bird.gameObject.layer));
        Assert.Empty(GameObject.FindGameObjectsWithTag("COLUMN"));
        Play.Fly(1);
        Assert.NotEmpty(System.Enum.GetNames(typeof(ObjectPool.ITEMS)).SelectMany(GameObject.FindGameObjectsWithTag));
    }

    [Fact]
    public void Job10_PauseStopsTimeAndObstaclesUntilResume()
    {
        Play.Fresh();
        StartRun();
        // A moving column placed 20 units ahead shows whether obstacles freeze. Its y and the
        // bird's stay the same through a second of pause and change again after Resume.
        GameObject column = Play.Place(ObjectPool.ITEMS.COLUMN_MOVE, Play.Bird.position.x + 20, 0);
        Play.Do("wait 0.1");

        string paused = Play.Do("click Pause", "look");
        Assert.Contains("Paused: PAUSED", paused);
        Assert.Contains("[Resume]", paused);
        // The test counts any timeScale under 0.001 as stopped.
        Assert.True(Time.timeScale < 0.001f);
        float y = column.transform.position.y, birdY = Play.Bird.position.y;
        Play.Do("wait 1");
        Assert.Equal(y, column.transform.position.y);
        Assert.Equal(birdY, Play.Bird.position.y);

        Assert.Contains("[Pause]", Play.Do("click Resume", "wait 0.2", "look"));
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(y, column.transform.position.y);
        // Main Menu on the pause screen returns home and ends the run, which clears _gameStarted.
        Assert.Contains("[Shop]", Play.Do("click Pause", "click Main Menu", "wait 1.2", "look"));
        Assert.False(GameControl._gameStarted);
    }

    /// <summary>
    /// Sets coins before Launch so the new scene's shop shows them, and returns the shop screen as
    /// printed.
    /// </summary>
    static string Shop(int coins)
    {
        PlayerData.COINS = coins;
        Play.Home();
        return Play.Do("click Shop", "wait 1.2", "look");
    }

    [Fact]
    public void Job11_TheShopShowsCoinsAndSwitchesTabs()
    {
        Play.Fresh();
        // The shop opens on the upgrades tab. The line object of the tab being shown is the one
        // missing: Birds Line exists while upgrades show, and Powerups Line exists while birds
        // show.
        string shop = Shop(250);
        Assert.Contains("Coins: 250", shop);
        Assert.Contains("[Upgrade GHOST]", shop);
        Assert.DoesNotContain("[Bird FLAPPY]", shop);
        Assert.Null(GameObject.Find("Powerups Line"));
        Assert.NotNull(GameObject.Find("Birds Line"));

        string birds = Play.Do("click Birds", "look");
        Assert.Contains("[Bird FLAPPY]", birds);
        Assert.DoesNotContain("[Upgrade GHOST]", birds);
        Assert.Null(GameObject.Find("Birds Line"));
        Assert.NotNull(GameObject.Find("Powerups Line"));
        Assert.Contains("[Buy BOOST]", Play.Do("click Items", "look"));

        // Back leaves the shop within 0.1 s and brings back the home buttons.
        string home = Play.Do("click Back", "wait 0.1", "look");
        Assert.DoesNotContain("Shop Title", home);
        Assert.Contains("[Play]", home);
    }

    [Fact]
    public void Job12_UpgradesRaiseTheLevelForTheirPrice()
    {
        Play.Fresh();
        // At upgrade ID 3, ENLARGE shows as fully upgraded with a Disable toggle, and
        // COIN_MULTIPLIER shows as Maxed.
        PlayerData.SaveCurrentUpgradeID("ENLARGE", 3);
        PlayerData.SaveCurrentUpgradeID("COIN_MULTIPLIER", 3);
        string shop = Shop(400);
        Assert.Contains("Desc GHOST: Ghost lasts 7 seconds", shop);
        Assert.Contains("Price GHOST: 400", shop);
        Assert.Contains("Desc ENLARGE: Powerup fully upgraded", shop);
        Assert.Contains("State ENLARGE: Disable", shop);
        Assert.Contains("State COIN_MULTIPLIER: Maxed", shop);

        // A card describes the seconds after its next upgrade. At level 0, GHOST reads 7 seconds
        // for 400 coins. Buying takes all 400 coins, raises the level to 1 and the saved value
        // from the default 5 to 7, and the card then shows 9 seconds for 1000.
        string upgraded = Play.Do("click Upgrade GHOST", "look");
        Assert.Equal(1, PlayerData.GetCurrentUpgradeID("GHOST"));
        Assert.Equal(7, PlayerData.GetCurrentUpgradeValue("GHOST"));
        Assert.Equal(0, PlayerData.COINS);
        Assert.Contains("Desc GHOST: Ghost lasts 9 seconds", upgraded);
        Assert.Contains("Price GHOST: 1000", upgraded);

        // With no coins left, a further upgrade opens the buy prompt instead and leaves the level
        // at 1.
        Assert.Contains("[Buy Yes]", Play.Do("click Upgrade GHOST", "look"));
        Assert.Equal(1, PlayerData.GetCurrentUpgradeID("GHOST"));
        // Use on a maxed power-up sets it inactive, and the card then offers Enable.
        Assert.Contains("State ENLARGE: Enable", Play.Do("click Use ENLARGE", "look"));
        Assert.False(PlayerData.IsUpgradeActive("ENLARGE"));
    }

    [Fact]
    public void Job13_ABirdIsBoughtAndChosen()
    {
        Play.Fresh();
        // FLAPPY costs exactly the 1000 coins, and buying it makes it the bird's skin. DAPPY,
        // owned from the start, can be chosen again for free, while PYRO cannot be afforded.
        Shop(1000);
        string bought = Play.Do("click Birds", "click Bird FLAPPY", "look");
        Assert.Contains("State FLAPPY: ON", bought);
        Assert.Contains("State DAPPY: OFF", bought);
        Assert.Contains("skin FLAPPY", bought);
        Assert.Equal(0, PlayerData.COINS);

        Assert.Contains("skin DAPPY", Play.Do("click Bird DAPPY", "look"));
        Assert.Contains("[Buy Yes]", Play.Do("click Bird PYRO", "look"));
        Assert.False(PlayerData.IsBirdPurchased("PYRO"));
    }

    [Fact]
    public void Job14_ItemsAreBoughtForTheirPrices()
    {
        Play.Fresh();
        Shop(2500);
        // The three items together cost exactly 2500 and leave 0 coins. Another BOOST then opens
        // the buy prompt, and each count stays at 1.
        string items = Play.Do("click Items", "click Buy AUTO_REVIVE", "click Buy BOOST", "click Buy MEGA_BOOST", "look");
        Assert.Contains("Count MEGA_BOOST: 1", items);
        Assert.Equal(0, PlayerData.COINS);
        Assert.Contains("[Buy Yes]", Play.Do("click Buy BOOST", "look"));
        foreach (string item in new[] { "AUTO_REVIVE", "BOOST", "MEGA_BOOST" })
            Assert.Equal(1, PlayerData.GetSpecialItemCount(item));
    }

    [Fact]
    public void Job15_CoinPacksAskTheStoreWhichAnswersUnpaid()
    {
        Play.Fresh();
        Shop(0);
        // With 0 coins, Yes on an upgrade prompt leads to the coin packs. The store answers unpaid
        // unless ApproveNextPurchase was called first, so the first pack fails and adds nothing,
        // while the approved medium pack adds 6000.
        string more = Play.Do("click Upgrade GHOST", "click Buy Yes", "look");
        Assert.Contains("More Title: Get more coins", more);
        Assert.Contains("Pack Coins coins_small: 1000", more);
        Assert.Contains("Pack Price coins_small: $0.99", more);

        Assert.Contains("Message: Purchase failed", Play.Do("click Pack coins_small", "look"));
        Assert.Equal(0, PlayerData.COINS);
        SmartIAPListener.INSTANCE.ApproveNextPurchase();
        string paid = Play.Do("click OK", "click Pack coins_medium", "look");
        Assert.Contains("Message: 6000 coins added", paid);
        Assert.Contains("Coins: 6000", paid);
        Assert.Equal(6000, PlayerData.COINS);
    }

    [Fact]
    public void Job16_RemovingAdsNeedsAPaidPurchase()
    {
        Play.Fresh();
        Shop(0);
        // Remove Ads succeeds only after an approved purchase. Then ADS turns false, the banner is
        // hidden and the button is gone.
        Assert.Contains("Message: Purchase failed", Play.Do("click Remove Ads", "look"));
        Assert.True(PlayerData.ADS);

        SmartIAPListener.INSTANCE.ApproveNextPurchase();
        string removed = Play.Do("click OK", "click Remove Ads", "look");
        Assert.Contains("Message: Ads are removed", removed);
        Assert.Contains("ad: banner hidden", removed);
        Assert.DoesNotContain("[Remove Ads]", removed);
        Assert.False(PlayerData.ADS);
    }

    [Fact]
    public void Job17_TheDailyBonusPaysEachDayOnce()
    {
        Play.Fresh();
        StartRun();
        // The first death of a first run shows the daily bonus with exactly one Get button.
        // Claiming pays 50, and a second click on Get finds no button.
        string first = Play.Do("wait 3", "look");
        Assert.Contains("Daily Title: Daily bonus", first);
        Assert.Single(first.Split('\n'), line => line == "[Get]");

        Assert.Contains("Claimed: claimed", Play.Do("click Get", "look"));
        Assert.Equal(50, PlayerData.COINS);
        Assert.False(Engine.Click("Get"));
        Assert.DoesNotContain("Daily Title", Play.Do("click Cross", "look"));

        // Moving LAST_PLAYED back a day, 1440 minutes, makes the next death open day 2. Day 1
        // shows as claimed and day 2 as ready, and claiming it takes coins from 50 to 150.
        PlayerData.LAST_PLAYED -= 1440;
        string next = Play.Do("click Restart", "wait 1.2", "click Start", "wait 3", "look");
        Assert.Equal(2, PlayerData.DAY_COUNT);
        Assert.Contains("Claimed: claimed", next);
        Assert.Contains("Ready: ready", next);
        Play.Do("click Get");
        Assert.Equal(150, PlayerData.COINS);
    }

    [Fact]
    public void Job18_AReviewSavesTheRewardPaidOnComingBack()
    {
        Play.Fresh();
        // A new player on the home screen is asked for a review. Yes opens the store page and
        // saves a SHARE of 5000 with REVIEW set. The share is paid only when the app returns to
        // the foreground, which leaves SHARE at 0.
        Play.Home();
        Assert.Contains("[Review Yes]", Play.Look());

        string review = Play.Do("click Review Yes");
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.zalnodor.Super.DappyBird", review);
        Assert.Equal(5000, PlayerData.SHARE);
        Assert.True(PlayerData.REVIEW);

        Assert.Contains("Message: 5000 coins added", Play.Do("background", "foreground", "look"));
        Assert.Equal(5000, PlayerData.COINS);
        Assert.Equal(0, PlayerData.SHARE);
    }

    [Fact]
    public void Job19_AdsShowWhenDueAndNotOnceRemoved()
    {
        Play.Fresh();
        // A PLAY_COUNT of 6 makes an interstitial due at game over; showing it sets WHICH_AD to 1
        // and leaves SHOW_AD at 0.
        PlayerData.PLAY_COUNT = 6;
        StartRun();
        Assert.Contains("ad: interstitial shown", Play.Do("wait 3"));
        Assert.Equal(1, PlayerData.WHICH_AD);
        Assert.Equal(0, PlayerData.SHOW_AD);

        Play.Fresh();
        StartRun();
        // An interstitial shown during a run pauses the game.
        AdmobManager.INSTANCE.ShowInterstitial();
        Assert.Contains("Paused: PAUSED", Play.Look());

        Play.Fresh();
        // With ADS false no ad line is printed at all, even when the play count makes one due.
        PlayerData.ADS = false;
        PlayerData.PLAY_COUNT = 6;
        StartRun();
        Play.Do("wait 3");
        Assert.DoesNotContain("ad:", Play.All);
    }

    [Fact]
    public void Job20_PlayGamesSignsInPostsAndShows()
    {
        Play.Fresh();
        // A player who never logged in is not signed in on launch. The Achievements button signs
        // in, shows the list, posts the best score of 5 and the completed achievement, and sets
        // LOGIN.
        PlayerData.HIGHEST_SCORE = 5;
        PlayerData.CompletedAchivements = "YOUR_ACHIEVEMENT_ID_SCORE_100";
        Play.Home();
        Assert.DoesNotContain("signed in", Play.All);

        string shown = Play.Do("click Achievements", "wait 1");
        Assert.Contains("Play Games: signed in", shown);
        Assert.Contains("Play Games achievements:", shown);
        Assert.Contains("Play Games: score 5 posted", shown);
        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_SCORE_100 posted", shown);
        Assert.True(PlayerData.LOGIN);

        // Once LOGIN is saved, a launch signs in within 0.1 s. A run ending at score 0 posts no
        // score but posts the NOOB achievement, and Feats shows the leaderboard.
        Play.Launch();
        Assert.Contains("Play Games: signed in", Play.Do("wait 0.1"));
        Play.Do("wait 1.5", "click Play", "wait 1.2", "click Start");
        string over = Play.Do("wait 3");
        Assert.DoesNotContain("score 0 posted", over);
        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_NOOB posted", over);
        Assert.Contains("Play Games leaderboard:", Play.Do("click Feats"));
    }

    [Fact]
    public void Job21_SoundOffSilencesEverySound()
    {
        Play.Fresh();
        Play.Home();
        // With sound off, the laser, the run's taps and its death make no sound. Turning sound
        // back on plays the click at once, and a new laser is heard within 2 s.
        Assert.Contains("Sound: Sound off", Play.Do("click Sound", "look"));
        Assert.False(PlayerData.SOUND);

        Play.Place(ObjectPool.ITEMS.LAZER_01, Play.Bird.position.x + 10, 0);
        string silent = Play.Do("wait 1", "click Play", "wait 1.2", "click Start", "tap", "wait 3");
        Assert.DoesNotContain("sound:", silent);

        Assert.Contains("sound: click", Play.Do("click Menu", "wait 1.2", "click Sound"));
        Play.Place(ObjectPool.ITEMS.LAZER_01, Play.Bird.position.x + 10, 0);
        Assert.Contains("sound: laser", Play.Do("wait 2"));
    }

    [Fact]
    public void Job22_ProgressIsThereAfterAStartAgain()
    {
        Play.Fresh();
        Shop(1900);
        // The 1900 coins pay exactly for SHRINK's first upgrade, the RIBBON bird and a BOOST. Quit
        // then ends the session before a new scene reads the saved data again.
        Play.Do("click Upgrade SHRINK", "click Birds", "click Bird RIBBON", "click Items", "click Buy BOOST", "click Back", "click Sound");
        Engine.Command("quit");

        // PlayerPrefs is pointed again at the test's own file, so the checks that follow read what
        // quit left saved.
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        Play.Home();
        string again = Play.Look();
        Assert.Contains("skin RIBBON", again);
        Assert.Contains("coins 0", again);
        Assert.Contains("Sound: Sound off", again);
        Assert.Equal(1, PlayerData.GetCurrentUpgradeID("SHRINK"));
        Assert.Equal(1, PlayerData.GetSpecialItemCount("BOOST"));
    }
}
