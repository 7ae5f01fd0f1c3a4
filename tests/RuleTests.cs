/*
 * Covers the branches behind the game's rules, using tables of cases or direct calls, and each
 * case starts from Play.Fresh with its own saved values. GameOver takes a built home scene into a
 * run with no taps. When given a score, it writes that score to GameControl before the bird falls,
 * so rules that read the final score see it. Other tests call GameControl, GoogleGamePlay and
 * AudioControl directly and read the output through Play.During, which runs one frame after the
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches the jobs rest on, related cases grouped.</summary>
public class RuleTests
{
    /// <summary>From home: a run with no taps that ends on the ground.</summary>
    static string GameOver(int score = 0)
    {
        Play.Do("click Play", "wait 1.2", "click Start");
        GameControl.instance.score = score;
        return Play.Do("wait 3", "look");
    }

    [Fact]
    public void TheInterstitialIsDueByTotalOneScorePlaysOrCount()
    {
        // An interstitial is due with a saved TOTAL_SCORE of 300 at no plays, with a run score of
        // 100, with a total of 100 at 2 plays, or at 6 plays. When due, PLAY_COUNT resets to 0 and
        // WHICH_AD becomes 1; otherwise the count rises by one. For example, a total of 99 at 2
        // plays gives no ad and a count of 3.
        var cases = new[]
        {
            new { total = 299, plays = 0, score = 0, due = false },
            new { total = 300, plays = 0, score = 0, due = true },
            new { total = 0, plays = 0, score = 100, due = true },
            new { total = 99, plays = 2, score = 0, due = false },
            new { total = 100, plays = 2, score = 0, due = true },
            new { total = 0, plays = 6, score = 0, due = true },
        };
        foreach (var c in cases)
        {
            Play.Fresh();
            PlayerData.TOTAL_SCORE = c.total;
            PlayerData.PLAY_COUNT = c.plays;
            Play.Home();
            string over = GameOver(c.score);
            Assert.Equal(c.due, over.Contains("ad: interstitial shown"));
            Assert.Equal(c.due ? 0 : c.plays + 1, PlayerData.PLAY_COUNT);
            Assert.Equal(c.due ? 1 : 0, PlayerData.WHICH_AD);
        }

        // With an ad due and WHICH_AD at 1, the ready screen shows the ad and sets WHICH_AD to 0.
        // A later due ad at game over finds nothing ready, prints the not-ready message and sets
        // WHICH_AD to 1, so the next ready screen shows it; after that both flags are 0.
        Play.Fresh();
        PlayerData.SHOW_AD = 1;
        PlayerData.WHICH_AD = 1;
        Play.Home();
        Assert.Contains("ad: interstitial shown", Play.Do("click Play", "wait 1.2"));
        Assert.Equal(0, PlayerData.WHICH_AD);
        PlayerData.SHOW_AD = 1;
        Assert.Contains("Interstitial is not ready yet", Play.Do("click Start", "wait 3"));
        Assert.Equal(1, PlayerData.WHICH_AD);
        Assert.Contains("ad: interstitial shown", Play.Do("click Restart", "wait 1.2"));
        Assert.Equal(0, PlayerData.WHICH_AD);
        Assert.Equal(0, PlayerData.SHOW_AD);
    }

    [Fact]
    public void TheDailyBonusGoesOnADayStartsAgainAfterTwoAndStopsAfterSeven()
    {
        // How many minutes ago LAST_PLAYED was decides the day. Under 1440 keeps the day and shows
        // no bonus. From 1440 to 2879 moves on one day, and 2880 or more starts over at day 1.
        // Past day 7 the count still rises, to 8, but no bonus shows.
        var cases = new[]
        {
            new { minutesAgo = 100, day = 3, shownDay = 0 },
            new { minutesAgo = 1440, day = 3, shownDay = 4 },
            new { minutesAgo = 2879, day = 3, shownDay = 4 },
            new { minutesAgo = 2880, day = 3, shownDay = 1 },
            new { minutesAgo = 1440, day = 7, shownDay = 0 },
        };
        foreach (var c in cases)
        {
            Play.Fresh();
            PlayerData.LAST_PLAYED = GameControl.CURRENT_TIME - c.minutesAgo;
            PlayerData.DAY_COUNT = c.day;
            // Seven locked, unclaimed 10-coin days are saved, so each case can check that only the
            // shown day's entry is unlocked.
            PlayerData.DAILY_BONUS_DATA = "[" + string.Join(",", Enumerable.Repeat("{\"coin\":10,\"isLocked\":true,\"isGet\":false}", 7)) + "]";
            Play.Home();
            string over = GameOver();
            Assert.Equal(c.shownDay > 0, over.Contains("Daily Title"));
            Assert.Equal(c.shownDay > 0 ? c.shownDay : c.minutesAgo >= 1440 ? c.day + 1 : c.day, PlayerData.DAY_COUNT);
            if (c.shownDay > 0)
                Assert.False(new MiniJsonArray(PlayerData.DAILY_BONUS_DATA).Get(c.shownDay - 1).GetField("isLocked", true));
        }
    }

    [Fact]
    public void PowerUpsRunOneAtATimeForTheirUpgradeSeconds()
    {
        // SHRINK's saved value of 3 sets its length in seconds, and the second SetPowerUp replaces
        // ENLARGE at once. The first blink comes between 0.95 and 1.05 s, two seconds before the
        // end. SHRINK is still set at 2.9 s and gone by 3.1 s, with the scale back at 1.
        Play.Fresh();
        PlayerData.SaveCurrentUpgradeValue("SHRINK", 3);
        Play.Home();
        GameControl control = GameControl.instance;
        int blinks = 0;
        GameControl.OnBlink += () => blinks++;

        control.SetPowerUp(GameControl.PowerUp.ENLARGE);
        control.SetPowerUp(GameControl.PowerUp.SHRINK);
        Assert.Equal(0.5f, Play.Bird.localScale.x);
        Assert.Equal(GameControl.PowerUp.SHRINK, control.CurrentPowerup);
        Play.Do("wait 0.95");
        Assert.Equal(0, blinks);
        Play.Do("wait 0.1");
        Assert.Equal(1, blinks);
        Play.Do("wait 1.85");
        Assert.Equal(GameControl.PowerUp.SHRINK, control.CurrentPowerup);
        Play.Do("wait 0.2");
        Assert.Equal(GameControl.PowerUp.NONE, control.CurrentPowerup);
        Assert.Equal(1, Play.Bird.localScale.x);

        // Passing true fires a blink at once, and GHOST then ends between 1.95 and 2.05 s later
        // rather than after its 5 s default.
        control.SetPowerUp(GameControl.PowerUp.GHOST, true);
        Assert.Equal(2, blinks);
        Play.Do("wait 1.95");
        Assert.Equal(GameControl.PowerUp.GHOST, control.CurrentPowerup);
        Play.Do("wait 0.1");
        Assert.Equal("Player", LayerMask.LayerToName(Play.Bird.gameObject.layer));
    }

    [Fact]
    public void AShareRewardIsPaidOnceAndReviewedPlayersAreNotAsked()
    {
        Play.Fresh();
        // A SHARE of 5000 is paid once on the way home. OK, then a trip to the background and
        // back, pays nothing more, and the OK message does not return.
        PlayerData.SHARE = 5000;
        Play.Home();
        Assert.Equal(5000, PlayerData.COINS);
        Play.Do("click OK", "background", "foreground");
        Assert.Equal(5000, PlayerData.COINS);
        Assert.DoesNotContain("[OK]", Play.Look());

        // The check runs under six random seeds, so whatever the home screen draws, a player with
        // REVIEW saved is not asked for a review.
        for (int seed = 0; seed < 6; seed++)
        {
            Play.Fresh(seed);
            PlayerData.REVIEW = true;
            Play.Home();
            Assert.DoesNotContain("[Review Yes]", Play.Look());
        }
    }

    [Fact]
    public void AMegaBoostIsSpentFirstAndEndsAt87()
    {
        Play.Fresh();
        // With both items held, MEGA_BOOST is spent first and sets BOOST_ID to 2 while BOOST stays
        // at 1. The boost then holds until the score reaches 87.
        PlayerData.SaveSpecialItemCount("MEGA_BOOST", 1);
        PlayerData.SaveSpecialItemCount("BOOST", 1);
        Play.Home();
        Play.Do("click Play", "wait 1.2", "click Start");
        Assert.Equal(2, Bird.BOOST_ID);
        Assert.Equal(1, PlayerData.GetSpecialItemCount("BOOST"));
        Assert.Equal(0, PlayerData.GetSpecialItemCount("MEGA_BOOST"));

        // Keyed by x and kept sorted, the recorded kinds give the order in which items lie along
        // the track.
        var spawned = new SortedDictionary<float, string>();
        string[] kinds = Enum.GetNames(typeof(ObjectPool.ITEMS));
        for (int i = 0; i < 1200 && GameControl.instance.score < 87; i++)
        {
            Assert.Equal(2, Bird.BOOST_ID);
            Engine.Frame();
            foreach (string kind in kinds)
                foreach (GameObject item in GameObject.FindGameObjectsWithTag(kind))
                    spawned[item.transform.position.x] = kind;
        }
        Assert.Equal(87, GameControl.instance.score);
        Assert.Equal(0, Bird.BOOST_ID);

        string[] sequence = spawned.Values.ToArray();
        float[] at = spawned.Keys.ToArray();
        bool PowerUp(string kind) { return kind == "ENLARGE" || kind == "GHOST" || kind == "SHRINK"; }
        // Power-ups are left out when counting obstacles. The 10th to 50th, in steps of ten, are
        // the listed kinds, the 60th is a laser, the 70th a creature and the 80th the dragon. A
        // power-up appears among the first four items.
        string[] obstacles = sequence.Where(k => !PowerUp(k)).ToArray();
        Assert.True(PowerUp(sequence[3]) || sequence.Take(3).Any(PowerUp));
        Assert.Equal(new[] { "COLUMN_MOVE", "COLUMN_SINGLE", "COLUMN_SINGLE_MOVE", "BLOCKS", "FLYING_BALL" }, new[] { 9, 19, 29, 39, 49 }.Select(i => obstacles[i]));
        Assert.StartsWith("LAZER_0", obstacles[59]);
        Assert.StartsWith("CREATURE_", obstacles[69]);
        Assert.Equal("DRAGON", obstacles[79]);
        // No two power-ups lie side by side. After BLOCKS or a laser the next item is at least 5
        // units on, and a column after a power-up sits 1.25 + 0.25 + 0.5 = 2 units after it.
        for (int i = 1; i < sequence.Length; i++)
        {
            Assert.False(PowerUp(sequence[i]) && PowerUp(sequence[i - 1]));
            float gap = at[i] - at[i - 1];
            if (sequence[i - 1] == "BLOCKS" || sequence[i - 1].StartsWith("LAZER"))
                Assert.True(gap >= 5, sequence[i - 1] + " then " + sequence[i] + " only " + gap + " apart");
            if (PowerUp(sequence[i - 1]) && sequence[i] == "COLUMN")
                Assert.Equal(1.25f + 0.25f + 0.5f, gap, 3);
        }
    }

    [Fact]
    public void ADisabledPowerUpIsNeverSpawned()
    {
        Play.Fresh();
        // With GHOST and SHRINK set inactive, ENLARGE is the only power-up seen over 300 frames of
        // a boosted run.
        PlayerData.SetUpgradeActive("GHOST", false);
        PlayerData.SetUpgradeActive("SHRINK", false);
        PlayerData.SaveSpecialItemCount("BOOST", 1);
        Play.Home();
        Play.Do("click Play", "wait 1.2", "click Start");
        var seen = new HashSet<string>();
        for (int i = 0; i < 300; i++)
        {
            Engine.Frame();
            foreach (string kind in new[] { "ENLARGE", "GHOST", "SHRINK" })
                if (GameObject.FindGameObjectsWithTag(kind).Length > 0)
                    seen.Add(kind);
        }
        Assert.Equal(new[] { "ENLARGE" }, seen);
    }

    [Fact]
    public void AchievementsFollowTheirTiersAndArePostedOnce()
    {
        Play.Fresh();
        // With POSTED_SCORE at 10, posting 9 sends nothing while 10 is sent, so only a score below
        // the posted one is held back.
        PlayerData.POSTED_SCORE = 10;
        Play.Home();
        // _usePowerUps false lets a score of 300 earn NO_POWERUP_200 besides SCORE_250. Coins of
        // 600 add COIN_500, then COIN_200. Three purchased birds add nothing, while revive 2 and
        // boost 4 each add their tier, in the order the calls ran.
        GameControl._usePowerUps = false;
        GoogleGamePlay play = GoogleGamePlay.instance;
        play.DoScoreAchievement(300);
        play.DoEarnCoinAchievement(600);
        PlayerData.PURCHASED_BIRD = 3;
        play.DoCharacterPurchasedAchievement();
        PlayerData.REVIVE = 2;
        play.DoReviveAchievement();
        PlayerData.BOOST = 4;
        play.DoBoostAchievement();
        Assert.Equal("YOUR_ACHIEVEMENT_ID_SCORE_250,YOUR_ACHIEVEMENT_ID_NO_POWERUP_200,YOUR_ACHIEVEMENT_ID_COIN_500,YOUR_ACHIEVEMENT_ID_COIN_200,YOUR_ACHIEVEMENT_ID_REVIVE_2,YOUR_ACHIEVEMENT_ID_BOOST_4,",
            PlayerData.CompletedAchivements);

        // Sign-in posts the saved achievements. Repeating 600 coins adds nothing new to post,
        // while 1000 coins posts the COIN_1000 tier.
        string signedIn = Play.Do("click Achievements", "wait 2");
        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_COIN_500 posted", signedIn);
        Assert.DoesNotContain("score", signedIn);
        Assert.DoesNotContain("posted", Play.During(() => { play.DoEarnCoinAchievement(600); play.PostToLeaderboard(9); }));
        Assert.Contains("Play Games: score 10 posted", Play.During(() => play.PostToLeaderboard(10)));
        Assert.Contains("achievement YOUR_ACHIEVEMENT_ID_COIN_1000 posted", Play.During(() => play.DoEarnCoinAchievement(1000)));
    }

    [Fact]
    public void CoinAndBreakSoundsCoolDownAndSoundOffSilences()
    {
        Play.Fresh();
        Play.Home();
        // Plays the given sounds in one call followed by one frame, and returns the printed sound
        // names joined by spaces.
        string Sounds(params AudioControl.SOUND[] sounds)
        {
            string said = Play.During(() => { foreach (AudioControl.SOUND sound in sounds) AudioControl.PlaySound(sound); });
            return string.Join(" ", said.Split('\n').Where(l => l.StartsWith("sound: ")).Select(l => l.Substring(7)));
        }

        // A second COIN in the same frame, and another right after, are silent, while CLICK is not
        // held back. COIN plays again after 0.6 s, and BREAK likewise plays once for two calls.
        // With SOUND false nothing plays, HIT included.
        Assert.Equal("coin", Sounds(AudioControl.SOUND.COIN, AudioControl.SOUND.COIN));
        Assert.Equal("", Sounds(AudioControl.SOUND.COIN));
        Assert.Equal("click coin", Sounds(AudioControl.SOUND.CLICK, AudioControl.SOUND.COIN));
        Play.Do("wait 0.6");
        Assert.Equal("coin", Sounds(AudioControl.SOUND.COIN));
        Assert.Equal("break", Sounds(AudioControl.SOUND.BREAK, AudioControl.SOUND.BREAK));
        PlayerData.SOUND = false;
        Play.Do("wait 0.6");
        Assert.Equal("", Sounds(AudioControl.SOUND.COIN, AudioControl.SOUND.HIT));
    }

    [Fact]
    public void ShopPricesAreExactAndTheLastUpgradeMaxesTheCard()
    {
        // GHOST at level 2 with 2999 coins: the last upgrade costs 2500 and leaves 499. It maxes
        // the card with a Disable toggle and saves 12 seconds.
        Play.Fresh();
        PlayerData.SaveCurrentUpgradeID("GHOST", 2);
        PlayerData.COINS = 2999;
        Play.Home();
        Play.Do("click Shop", "wait 1.2");

        string maxed = Play.Do("click Upgrade GHOST", "look");
        Assert.Contains("Desc GHOST: Powerup fully upgraded", maxed);
        Assert.Contains("State GHOST: Disable", maxed);
        Assert.DoesNotContain("[Upgrade GHOST]", maxed);
        Assert.True(PlayerData.IS_MAX_UPGRADE("GHOST"));
        Assert.Equal(12, PlayerData.GetCurrentUpgradeValue("GHOST"));
        Assert.Equal(499, PlayerData.COINS);

        // A BOOST costs 500. With 499 coins the buy prompt shows and nothing changes; with exactly
        // 500, after No closes the prompt, the BOOST is bought and coins reach 0.
        Assert.Contains("[Buy Yes]", Play.Do("click Items", "click Buy BOOST", "look"));
        Assert.Equal(499, PlayerData.COINS);
        Assert.Equal(0, PlayerData.GetSpecialItemCount("BOOST"));
        PlayerData.COINS = 500;
        Play.Do("click Buy No", "click Buy BOOST");
        Assert.Equal(0, PlayerData.COINS);
        Assert.Equal(1, PlayerData.GetSpecialItemCount("BOOST"));
    }
}
