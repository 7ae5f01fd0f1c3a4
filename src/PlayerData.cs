/*
 * Exposes saved game state as static properties and methods over Unity PlayerPrefs, so any script
 * can read or write progress without holding an instance. Most keys are class_name followed by a
 * fixed name and sometimes an id. WHICH_AD, SHOW_AD, TOTAL_SCORE and PLAY_COUNT use bare keys
 * instead. Getters return a default when the key is absent, and nearly every setter calls
 * PlayerPrefs.Save at once. Booleans are stored as the integers 1 and 0.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour
{
	private static string class_name = "com.zalnodor.Super.DappyBird";

    public static int WHICH_AD
    {
        get { return PlayerPrefs.GetInt("whichad", 0); }
        set
        {
            PlayerPrefs.SetInt("whichad", value);
            PlayerPrefs.Save();
        }
    }

    public static int SHOW_AD
    {
        get { return PlayerPrefs.GetInt("showad", 0); }
        set
        {
            PlayerPrefs.SetInt("showad", value);
            PlayerPrefs.Save();
        }
    }

	public static int TOTAL_SCORE
	{
		get { return PlayerPrefs.GetInt("totalscore", 0); }
		set
		{
			PlayerPrefs.SetInt("totalscore", value);
			PlayerPrefs.Save();
		}
	}

	public static int PLAY_COUNT
	{
		get { return PlayerPrefs.GetInt("playcount", 0); }
		set
		{
			PlayerPrefs.SetInt("playcount", value);
			PlayerPrefs.Save();
		}
	}

    /// <summary>
    /// The setter only ever raises the stored best: with 12 stored, assigning 9 is ignored and
    /// assigning 20 saves 20.
    /// </summary>
    public static int HIGHEST_SCORE
    {
        get { return PlayerPrefs.GetInt(string.Format("{0}.score", class_name), 0); }
        set
        {
            var score = PlayerPrefs.GetInt(string.Format("{0}.score", class_name), 0);

            if (score < value)
            {
                PlayerPrefs.SetInt(string.Format("{0}.score", class_name), value);
                PlayerPrefs.Save();
            }
        }
    }

    public static int COINS
    {
        // When no coin value has been saved, the default is 99999 if GameControl.instance.addmoney
        // is set and 0 otherwise. GameControl.instance must therefore exist before the first read.
        get { return PlayerPrefs.GetInt(string.Format("{0}.coin", class_name), (GameControl.instance.addmoney) ? 99999 : 0); }
        set
        {
            PlayerPrefs.SetInt(string.Format("{0}.coin", class_name), value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// COIN_MULTIPLIER skips the active check and defaults to 1.0. Every other id returns 5.0 while
    /// inactive, and otherwise its stored value, which also defaults to 5.0.
    /// </summary>
    public static float GetCurrentUpgradeValue(string id)
    {
        if (id == "COIN_MULTIPLIER")
        {
            return PlayerPrefs.GetFloat(string.Format("{0}.time.{1}", class_name, id), 1.0f);
        }

        // For example, ENLARGE with 8.0 stored returns 8.0 while active and 5.0 after
        // SetUpgradeActive("ENLARGE", false).
        return IsUpgradeActive(id) == true ? PlayerPrefs.GetFloat(string.Format("{0}.time.{1}", class_name, id), 5.0f) : 5.0f;
    }

    public static void SaveCurrentUpgradeValue(string id, float value)
    {
        PlayerPrefs.SetFloat(string.Format("{0}.time.{1}", class_name, id), value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// An upgrade is active by default, and any stored value other than 1 makes it inactive.
    /// COIN_MULTIPLIER always counts as active.
    /// </summary>
    public static bool IsUpgradeActive(string id)
    {
        if (id == "COIN_MULTIPLIER")
            return true;

        var value = PlayerPrefs.GetInt(string.Format("{0}.upgrade_active.{1}", class_name, id), 1);
        return value == 1 ? true : false;
    }

    /// <summary>
    /// COIN_MULTIPLIER cannot be switched off, matching IsUpgradeActive. Unlike the other setters,
    /// this one does not call PlayerPrefs.Save.
    /// </summary>
    public static void SetUpgradeActive(string id, bool value)
    {
        if (id == "COIN_MULTIPLIER")
            return;
        PlayerPrefs.SetInt(string.Format("{0}.upgrade_active.{1}", class_name, id), value? 1 : 0);
    }

    public static int GetCurrentUpgradeID(string id)
    {
        // Upgrades that were never saved read as id 0.
        return PlayerPrefs.GetInt(string.Format("{0}.upgrade.{1}", class_name, id), 0);
    }

    public static void SaveCurrentUpgradeID(string id, int value)
    {
        PlayerPrefs.SetInt(string.Format("{0}.upgrade.{1}", class_name, id), value);
        PlayerPrefs.Save();
    }

	/// <summary>
	/// DAPPY counts as owned without a saved flag, which fits CURRENT_BIRD defaulting to it. For
	/// other birds, any non-zero stored value means owned.
	/// </summary>
	public static bool IsBirdPurchased(string bird)
	{
		if (bird == "DAPPY")
			return true;
		
		var value = PlayerPrefs.GetInt(string.Format("{0}.bird.{1}", class_name, bird), 0);
		return value == 0 ? false : true;
	}

	public static void SetBirdPurchased(string bird)
	{
		PlayerPrefs.SetInt(string.Format("{0}.bird.{1}", class_name, bird), 1);
		PlayerPrefs.Save();
	}

	

    public static string CURRENT_BIRD
    {
        get { return PlayerPrefs.GetString(string.Format("{0}.current_bird", class_name), "DAPPY"); }
        set
        {
            PlayerPrefs.SetString(string.Format("{0}.current_bird", class_name), value);
            PlayerPrefs.Save();
        }
    }

    public static bool SOUND
    {
        // Sound defaults to on, and only a stored 1 reads as true.
        get { return PlayerPrefs.GetInt(string.Format("{0}.sound", class_name), 1) == 1 ? true : false; }
        set
        {
            PlayerPrefs.SetInt(string.Format("{0}.sound", class_name), value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public static int GetSpecialItemCount(string id)
    {
        return PlayerPrefs.GetInt(string.Format("{0}.special_item.{1}", class_name, id), 0);
    }

    public static void SaveSpecialItemCount(string id, int value)
    {
        PlayerPrefs.SetInt(string.Format("{0}.special_item.{1}", class_name, id), value);
        PlayerPrefs.Save();
    }

    public static bool ADS
    {
        // Ads also default to on, read the same way as SOUND.
        get { return PlayerPrefs.GetInt(string.Format("{0}.ads", class_name), 1) == 1 ? true : false; }
        set
        {
            PlayerPrefs.SetInt(string.Format("{0}.ads", class_name), value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

	public static int SHARE
	{
        get { return PlayerPrefs.GetInt(string.Format("{0}.share", class_name), 0); }
        set
        {
            PlayerPrefs.SetInt(string.Format("{0}.share", class_name), value);
            PlayerPrefs.Save();
        }
	}

	public static int DAY_COUNT
	{
		// The day count starts at 1, not 0.
		get { return PlayerPrefs.GetInt(string.Format("{0}.day", class_name), 1); }
		set
		{
			PlayerPrefs.SetInt(string.Format("{0}.day", class_name), value);
			PlayerPrefs.Save();
		}
	}

    public static int LAST_PLAYED
    {
        get { return PlayerPrefs.GetInt(string.Format("{0}.LAST_PLAYED", class_name), 0); }
        set
        {
            PlayerPrefs.SetInt(string.Format("{0}.LAST_PLAYED", class_name), value);
            PlayerPrefs.Save();
        }
    }

    public static string DAILY_BONUS_DATA
    {
        get { return PlayerPrefs.GetString(string.Format("{0}.DAILY_BONUS_DATA", class_name), string.Empty); }
        set
        {
            PlayerPrefs.SetString(string.Format("{0}.DAILY_BONUS_DATA", class_name), value);
            PlayerPrefs.Save();
        }
    }

	public static bool LOGIN
	{
		// LOGIN, REVIEW and the reward flags below default to false.
		get { return PlayerPrefs.GetInt(string.Format("{0}.LOGIN", class_name), 0) == 1 ? true : false; }
		set
		{
			PlayerPrefs.SetInt(string.Format("{0}.LOGIN", class_name), value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public static bool REVIEW
	{
		get { return PlayerPrefs.GetInt(string.Format("{0}.REVIEW", class_name), 0) == 1 ? true : false; }
		set
		{
			PlayerPrefs.SetInt(string.Format("{0}.REVIEW", class_name), value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}


    public static bool FB_REWARD
    {
        get { return PlayerPrefs.GetInt(string.Format("{0}.FB_REWARD", class_name), 0) == 1 ? true : false; }
        set
        {
            PlayerPrefs.SetInt(string.Format("{0}.FB_REWARD", class_name), value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public static bool LIKE_REWARD
    {
        get { return PlayerPrefs.GetInt(string.Format("{0}.LIKE_REWARD", class_name), 0) == 1 ? true : false; }
        set
        {
            PlayerPrefs.SetInt(string.Format("{0}.LIKE_REWARD", class_name), value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public static bool TWITTER_REWARD
    {
        get { return PlayerPrefs.GetInt(string.Format("{0}.TWITTER_REWARD", class_name), 0) == 1 ? true : false; }
        set
        {
            PlayerPrefs.SetInt(string.Format("{0}.TWITTER_REWARD", class_name), value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Posted flags are one-way: SetAchievementPosted only ever writes 1, and nothing here clears
    /// it.
    /// </summary>
    public static bool IS_ACHIEVEMENT_POSTED(string id)
    {
        return PlayerPrefs.GetInt(string.Format("{0}.IS_ACHIEVEMENT_POSTED.{1}", class_name, id), 0) == 1 ? true : false;
    }
    public static void SetAchievementPosted(string id)
    {
        PlayerPrefs.SetInt(string.Format("{0}.IS_ACHIEVEMENT_POSTED.{1}", class_name, id), 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Assigning appends instead of replacing. Starting empty, setting A then B stores "A,B,", and
    /// the getter returns that raw comma-terminated list.
    /// </summary>
    public static string CompletedAchivements
    {
        get { return PlayerPrefs.GetString(string.Format("{0}.CompletedAchivements", class_name), string.Empty); }
        set
        {
            var data = PlayerPrefs.GetString(string.Format("{0}.CompletedAchivements", class_name), string.Empty);
            data += value + ",";
            PlayerPrefs.SetString(string.Format("{0}.CompletedAchivements", class_name), data);
            PlayerPrefs.Save();
        }
    }

    public static int POSTED_SCORE
    {
        get { return PlayerPrefs.GetInt(string.Format("{0}.POSTED_SCORE", class_name), 0); }
        set
        {
            PlayerPrefs.SetInt(string.Format("{0}.POSTED_SCORE", class_name), value);
            PlayerPrefs.Save();
        }
    }

    public static int PURCHASED_BIRD
    {
        get { return PlayerPrefs.GetInt(string.Format("{0}.PURCHASED_BIRD", class_name), 0); }
        set
        {
            PlayerPrefs.SetInt(string.Format("{0}.PURCHASED_BIRD", class_name), value);
            PlayerPrefs.Save();
        }
    }

    public static int REVIVE
    {
        get { return PlayerPrefs.GetInt(string.Format("{0}.REVIVE", class_name), 0); }
        set
        {
            PlayerPrefs.SetInt(string.Format("{0}.REVIVE", class_name), value);
            PlayerPrefs.Save();
        }
    }

    public static int BOOST
    {
        get { return PlayerPrefs.GetInt(string.Format("{0}.BOOST", class_name), 0); }
        set
        {
            PlayerPrefs.SetInt(string.Format("{0}.BOOST", class_name), value);
            PlayerPrefs.Save();
        }
    }
    public static int MEGA_BOOST
    {
        get { return PlayerPrefs.GetInt(string.Format("{0}.MEGA_BOOST", class_name), 0); }
        set
        {
            PlayerPrefs.SetInt(string.Format("{0}.MEGA_BOOST", class_name), value);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Max-upgrade flags are also one-way: SET_MAX_UPGRADE writes 1 under the id, and
    /// IS_MAX_UPGRADE reads the same key, false by default.
    /// </summary>
    public static bool IS_MAX_UPGRADE(string power)
    {
        return PlayerPrefs.GetInt(string.Format("{0}.MAX_UPGRADE.{1}", class_name, power), 0) == 1 ? true : false;
    }
    public static void SET_MAX_UPGRADE(string id)
    {
        PlayerPrefs.SetInt(string.Format("{0}.MAX_UPGRADE.{1}", class_name, id), 1);
        PlayerPrefs.Save();
    }

}
