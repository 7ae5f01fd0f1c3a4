/*
 * Connects the game to Google Play Games on Android, turning game counts into achievement unlocks
 * and leaderboard posts. Start activates the platform and signs in if the player signed in before.
 * The show-UI methods sign in first when needed, passing a code that picks which UI to open once
 * sign-in succeeds. After a sign-in with a nonzero code, a coroutine re-sends the stored high
 * score and every achievement id in PlayerData's comma-separated list, pausing 0.2 seconds between
 * reports. The achievement methods map counts to ids, add them to that list, and report each one
 * at 100% once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class GoogleGamePlay : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last instance to wake becomes the shared reference.
	/// </summary>
	public static GoogleGamePlay instance = null;

	/// <summary>
	/// A shared 0.2 second realtime wait, unaffected by Time.timeScale. It is assigned at the end
	/// of Start, and the coroutine that yields it is only started from a sign-in callback with a
	/// code above zero.
	/// </summary>
	static WaitForSecondsRealtime WAIT;

	private void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// On other platforms nothing is set up, and every later call does nothing because of its
		// own platform or sign-in checks.
		if( Application.platform == RuntimePlatform.Android )
		{
			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

			GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration
						.Builder()
						.Build();
			
			GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
			GooglePlayGames.PlayGamesPlatform.Activate();

			// set the leader board space only (other default will not be used)
			((GooglePlayGames.PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI( "YOUR_LEADERBOARD_ID" );

			// Code 0 signs in with no UI afterwards and no replay of stored progress.
			if( PlayerData.LOGIN ) Authenticate( 0 );
		}
		WAIT = new WaitForSecondsRealtime(0.2f);
	}


	void Authenticate( int CODE )
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			// Returns without running the callback, so code 1 or 2 only takes effect when the
			// player is not yet signed in.
			if( Authenticated ) return;

			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

			// Rebuilds the client with saved games enabled before signing in.
			GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration
						.Builder()
						.EnableSavedGames()
						.Build();
			
			GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
			GooglePlayGames.PlayGamesPlatform.Activate();

			// set the leader board space only (other default will not be used)
			((GooglePlayGames.PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI( "YOUR_LEADERBOARD_ID" );

			// Marks a sign-in as in progress; the callback clears it whatever the result.
			mAuthenticating = true;
			Social.localUser.Authenticate( (bool success) =>
			{
				mAuthenticating = false;
				if( success )
				{
					PlayerData.LOGIN = true;
					// Code 1 opens the leaderboard, code 2 the achievements, and code 0 opens
					// nothing.
					if( CODE == 1 ) ShowLeaderboardUI();
					else if( CODE == 2 ) ShowAchievementsUI();

					// Replays progress earned while signed out, but only after sign-ins that a UI
					// request started.
					if( CODE > 0 ) StartCoroutine( nameof( PostPreCompletedAchievements ));
				}
				else
				{
				}
			});
		}
	}

	private bool mAuthenticating;


	IEnumerator PostPreCompletedAchievements()
	{
		// A stored high score of zero is not sent.
		if( PlayerData.HIGHEST_SCORE > 0 )
		{
			PostToLeaderboard( PlayerData.HIGHEST_SCORE );
		}

		yield return WAIT;

		string completedAchivements = PlayerData.CompletedAchivements;

		// An empty entry comes from text such as "a,,b", which gives ["a","","b"]; the check below
		// skips it.
		string[] achievementArray = completedAchivements.Split( new char[] { ',' });

		int index = 0;

		if( achievementArray.Length > 0 )
		{

			while( index < achievementArray.Length )
			{
				if( achievementArray[index].Length > 0 )
				{
					UnlockAchievement( achievementArray[index] );
				}
				++index;

				// Waits after every entry, including skipped empty ones, so reports are spaced
				// out.
				yield return WAIT;
			}
		}
	}


	void UnlockAchievement( string achId )
	{ 
		// A report is sent only when signed in and when PlayerData has not yet marked this id as
		// posted.
		if( Application.platform == RuntimePlatform.Android && Authenticated && PlayerData.IS_ACHIEVEMENT_POSTED( achId ) == false )
		{
			// it is 100 because it must be achieved 100%
			Social.ReportProgress( achId, 100.0d, (bool success) =>
			{
				if( success )
				{
					// Only a successful report marks the id as posted, so a failed one is retried
					// on a later call.
					PlayerData.SetAchievementPosted( achId );
				}
				else
				{
				}
			});
		}
		else
		{
		}
	}


	bool Authenticated
	{
		get
		{
			// Reads the platform's local user, which is true only after a successful sign-in.
			return Social.Active.localUser.authenticated;
		}
	}

	void AddToCompleteAchievement( string achID )
	{
		// If the id is already in the comma-separated list, the method returns early and does not
		// report the id again.
		string ids = PlayerData.CompletedAchivements;
		string[] achievementArray = ids.Split( new char[] { ',' } );
		for( int k = 0; k < achievementArray.Length; k++ )
		{
			if( achievementArray[k] == achID )
			{
				return;
			}
		}
		PlayerData.CompletedAchivements = achID;
		UnlockAchievement( achID );
	}


	//------------- Leader Board ---------------
	#region Leader Board

	public void ShowLeaderboardUI()
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			if( Authenticated ) Social.ShowLeaderboardUI();
			else Authenticate( 1 );
		}
	}
#endregion


	//---- Achievements ---------
	#region Achievements
	public void ShowAchievementsUI()
	{
		if( Application.platform == RuntimePlatform.Android )
		{
			if( Authenticated ) Social.ShowAchievementsUI();
			else Authenticate( 2 );
		}
	}


	public void PostToLeaderboard( int score )
	{
		// On success POSTED_SCORE is raised to this score, so later lower scores are skipped. For
		// example, with 120 posted, a score of 100 is not reported and a warning is logged.
		if( Authenticated && score >= PlayerData.POSTED_SCORE )
		{
			Social.ReportScore((long)score, "YOUR_LEADERBOARD_ID", (bool success) => {
				if( success )
				{
					PlayerData.POSTED_SCORE = score;
				}
				else
				{
					Debug.Log( "unable to post " + score );
				}
			});
		}
		else
		{
			Debug.LogWarning("Not reporting score, auth = "+ Authenticated +" "+ score +" <= "+ PlayerData.POSTED_SCORE );
		}

		// a score of zero unlocks the achievement
		if( score == 0 ) DoNoobAchievement();
	}

	#endregion



	#region game achievements

	public void DoScoreAchievement( int score )
	{
		//---- 1. score ---------
		if( score >= 100 && score < 250 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_SCORE_100" );
		}
		else if( score >= 250 && score < 500 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_SCORE_250" );
		}
		else if( score >= 500 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_SCORE_500" );
		}


		//---- 2. score without power-ups ---------
		if( GameControl._usePowerUps == false )
		{
			if( score >= 50 )
			{
				if( score >= 200 )
				{
					AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_NO_POWERUP_200" );
				}
				else if( score >= 100 )
				{
					AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_NO_POWERUP_100" );
				}
				else if( score >= 50 )
				{
					AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_NO_POWERUP_50" );
				}
			}
		}
	}



	// earn total 200, 500 and 1k of coin
	public void DoEarnCoinAchievement( int coin )
	{
		// These checks are independent, so 1200 coins adds all three tiers, unlike the other
		// counters, which add only the highest tier.
		if( coin >= 1000 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_COIN_1000" );
		}

		if( coin >= 500 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_COIN_500" );
		}

		if( coin >= 200 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_COIN_200" );
		}
	}



	public void DoGhostAchievement( int count )
	{
		// Only the highest tier reached is added: 7 adds the 6 tier, and anything below 3 adds
		// nothing.
		if( count >= 12 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_GHOST_12" );
		}
		else if( count >= 6 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_GHOST_6" );
		}
		else if( count >= 3 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_GHOST_3" );
		}
	}

	public void DoShrinkAchievement( int count )
	{
		// Thresholds are 2, 4 and 6, and only the highest one reached is added.
		if( count >= 6 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_SHRINK_6" );
		}
		else if( count >= 4 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_SHRINK_4" );
		}
		else if( count >= 2 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_SHRINK_2" );
		}
	}

	public void DoEnlargeAchievement( int count )
	{
		// Same tiering as the ghost counts: 3, 6 and 12.
		if( count >= 12 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_ENLARGE_12" );
		}
		else if( count >= 6 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_ENLARGE_6" );
		}
		else if( count >= 3 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_ENLARGE_3" );
		}
	}

	// max-out in a single upgrade
	public void DoUpgradeAchievement( bool isSingle )
	{
		if( isSingle )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_UPGRADE_SINGLE" );
		}
		else
		{
			// 1 upgrade, 2 upgrades or 4 upgrades
			int upgrade = 0;
			// Counts how many of the four power-ups are fully upgraded. Exactly 3 matches no
			// branch below and adds nothing.
			if( PlayerData.IS_MAX_UPGRADE( PowerUpItems.POWERUP_ITEM.COIN_MULTIPLIER.ToString() )) ++upgrade;
			if( PlayerData.IS_MAX_UPGRADE( PowerUpItems.POWERUP_ITEM.ENLARGE.ToString() )) ++upgrade;
			if( PlayerData.IS_MAX_UPGRADE( PowerUpItems.POWERUP_ITEM.GHOST.ToString() )) ++upgrade;
			if( PlayerData.IS_MAX_UPGRADE( PowerUpItems.POWERUP_ITEM.SHRINK.ToString() )) ++upgrade;

			if( upgrade == 1 )
			{
				AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_UPGRADE_1" );
			}
			else if( upgrade == 2 )
			{
				AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_UPGRADE_2" );
			}
			else if( upgrade == 4 )
			{
				AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_UPGRADE_4" );
			}
		}
	}

	public void DoCharacterPurchasedAchievement()
	{
		// Exact matches only, so 3 purchased characters, or more than 4, add nothing.
		int purchased = PlayerData.PURCHASED_BIRD;
		if( purchased == 4 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_CHARACTER_4" );
		}
		else if( purchased == 2 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_CHARACTER_2" );
		}
		else if( purchased == 1 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_CHARACTER_1" );
		}
	}


	public void DoReviveAchievement()
	{
		// Like the character count, only exact values of 1, 2 or 4 add an achievement.
		int rev = PlayerData.REVIVE;
		if( rev == 4 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_REVIVE_4" );
		}
		else if( rev == 2 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_REVIVE_2" );
		}
		else if( rev == 1 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_REVIVE_1" );
		}
	}

	public void DoBoostAchievement()
	{
		// Only exact values of 1, 2 or 4 add an achievement.
		int boost = PlayerData.BOOST;
		if( boost == 4 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_BOOST_4" );
		}
		else if( boost == 2 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_BOOST_2" );
		}
		else if( boost == 1 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_BOOST_1" );
		}
	}

	public void DoMegaBoostAchievement()
	{
		// Only exact values of 1, 2 or 4 add an achievement.
		int boost = PlayerData.MEGA_BOOST;
		if( boost == 4 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_MEGA_BOOST_4" );
		}
		else if( boost == 2 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_MEGA_BOOST_2" );
		}
		else if( boost == 1 )
		{
			AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_MEGA_BOOST_1" );
		}
	}


	public void DoCheaterAchievement()
	{
		AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_CHEATER" );
	}

	void DoNoobAchievement()
	{
		// Called from PostToLeaderboard whenever the score is zero, whether or not the player is
		// signed in.
		AddToCompleteAchievement( "YOUR_ACHIEVEMENT_ID_NOOB" );
	}

	#endregion
}
