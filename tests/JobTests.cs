using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

/// <summary>One short test for each job in shared/JOBS.md, played through the player's scene.</summary>
public class JobTests
{
    static Rigidbody2D Body { get { return Play.Bird.GetComponent<Rigidbody2D>(); } }

    static void StartRun()
    {
        Play.Home();
        Play.Do("click Play", "wait 1.2", "click Start");
    }

    [Fact]
    public void Job01_LaunchFadesInHomePaysTheShareAndFitsTheScreen()
    {
        Play.Fresh();
        PlayerData.SHARE = 300;
        Screen.SetResolution(1440, 1920, true);
        try
        {
            Play.Launch();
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
        PlayerData.SHOW_AD = 1;
        PlayerData.WHICH_AD = 1;
        Play.Home();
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
        Assert.Equal(24, GameObject.Find("Background 0").transform.position.x);

        Play.Do("wait 0.5");
        Assert.Contains("sound: flap", Play.Do("tap", "wait 0.2"));
        Assert.True(Body.velocity.y > 0);
        Assert.Equal(30, Play.Bird.rotation.eulerAngles.z, 1);
        Play.Do("wait 0.5");
        Assert.True(Body.velocity.y < 0);
        Assert.InRange(Mathf.Repeat(Play.Bird.rotation.eulerAngles.z, 360), 270, 359);
        Assert.Equal(Play.Bird.position.x + 1.5f, Camera.main.transform.position.x, 2);
        Play.Fly(2);
        Assert.True(GameObject.Find("Ground Slice 0").transform.position.x > GameObject.Find("Ground Slice 1").transform.position.x);

        Assert.DoesNotContain("sound: flap", Play.Do("click Pause"));
        Assert.True(Body.velocity.y < 0);
    }

    [Fact]
    public void Job04_TheSpawnerFillsTheTrackAndEachObstacleMovesItsOwnWay()
    {
        Play.Fresh();
        Play.Home();
        float x = Play.Bird.position.x;
        GameObject column = Play.Place(ObjectPool.ITEMS.COLUMN_MOVE, x + 15, 0);
        GameObject blocks = Play.Place(ObjectPool.ITEMS.BLOCKS, x + 20, 0.33f);
        Transform ball = Play.Place(ObjectPool.ITEMS.FLYING_BALL, x + 25, 2.36f).transform.GetChild(1).GetChild(0);
        GameObject beam = Play.Place(ObjectPool.ITEMS.LAZER_01, x + 30, 0.28f).transform.GetChild(1).gameObject;
        Transform creature = Play.Place(ObjectPool.ITEMS.CREATURE_UP, x + 2, -3).transform.GetChild(1);
        GameObject dragon = Play.Place(ObjectPool.ITEMS.DRAGON, x + 35, 3);
        GameObject behind = Play.Place(ObjectPool.ITEMS.COLUMN, x - 10, 0);
        Vector3 ballAt = ball.position;
        bool beamOn = beam.activeSelf;

        Play.Do("wait 0.85");

        Assert.NotEqual(0, column.transform.position.y);
        Assert.Contains(blocks.transform.childCount - 1, new[] { 56, 70 });
        Assert.NotEqual(ballAt.x, ball.position.x);
        Assert.NotEqual(beamOn, beam.activeSelf);
        Assert.Equal(3.5f, creature.localPosition.y, 2);
        Assert.True(dragon.transform.position.y < 2);
        Assert.False(behind.activeSelf);

        Play.Do("click Play", "wait 1.2", "click Start", "wait 0.2");
        float ahead = System.Enum.GetNames(typeof(ObjectPool.ITEMS)).SelectMany(GameObject.FindGameObjectsWithTag).Max(o => o.transform.position.x);
        Assert.True(ahead >= Play.Bird.position.x + 9);
    }

    [Fact]
    public void Job05_PassingAnObstacleScoresOnceWithTheCoinSound()
    {
        Play.Fresh();
        StartRun();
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
        PlayerData.SaveCurrentUpgradeValue("ENLARGE", 4);
        StartRun();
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
        Transform pillar = Play.Place(ObjectPool.ITEMS.COLUMN, Play.Bird.position.x + 0.8f, Play.Bird.position.y + 5).transform.GetChild(2);
        Assert.Contains("sound: break", Play.Do("wait 0.3"));
        Assert.Equal("Collided", LayerMask.LayerToName(pillar.gameObject.layer));
        Assert.True(GameControl._gameStarted);

        Play.Fly(2);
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
        PlayerData.SaveCurrentUpgradeValue("COIN_MULTIPLIER", 1.5f);
        PlayerData.HIGHEST_SCORE = 1;
        StartRun();
        Play.Fly(4);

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

        Assert.Contains("Title: GAME OVER", Play.Do("wait 3", "look"));
        Assert.Equal(1, PlayerData.GetSpecialItemCount("AUTO_REVIVE"));
    }

    [Fact]
    public void Job09_ABoostFliesTheBirdAsAGhostToScore47()
    {
        Play.Fresh();
        PlayerData.SaveSpecialItemCount("BOOST", 1);
        StartRun();
        Assert.Contains("sound: boost", Play.All);
        Assert.Equal(0, PlayerData.GetSpecialItemCount("BOOST"));
        Assert.Equal(30, Body.velocity.x);
        Assert.Equal("Ghost", LayerMask.LayerToName(Play.Bird.gameObject.layer));
        Assert.DoesNotContain("sound: flap", Play.Do("tap", "wait 1"));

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
        GameObject column = Play.Place(ObjectPool.ITEMS.COLUMN_MOVE, Play.Bird.position.x + 20, 0);
        Play.Do("wait 0.1");

        string paused = Play.Do("click Pause", "look");
        Assert.Contains("Paused: PAUSED", paused);
        Assert.Contains("[Resume]", paused);
        Assert.True(Time.timeScale < 0.001f);
        float y = column.transform.position.y, birdY = Play.Bird.position.y;
        Play.Do("wait 1");
        Assert.Equal(y, column.transform.position.y);
        Assert.Equal(birdY, Play.Bird.position.y);

        Assert.Contains("[Pause]", Play.Do("click Resume", "wait 0.2", "look"));
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(y, column.transform.position.y);
        Assert.Contains("[Shop]", Play.Do("click Pause", "click Main Menu", "wait 1.2", "look"));
        Assert.False(GameControl._gameStarted);
    }
}
