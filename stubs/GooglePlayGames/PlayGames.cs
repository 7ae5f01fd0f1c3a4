// Stand-in for Google Play Games: no Google account is here. Activate makes the platform
// Social.Active; its local user signs in at once; scores and achievement progress are kept and
// answered true; the leaderboard and achievement screens print what was kept.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }

        readonly LocalUser user = new LocalUser();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly List<string> achievements = new List<string>();

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Engine.Out.WriteLine("Play Games: signed in");
                callback(true);
            }
        }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>
        /// Does nothing in this stub; in the Google Play Games plugin it picks the board that
        /// ShowLeaderboardUI opens, while the ShowLeaderboardUI here prints every board's kept
        /// score.
        /// </summary>
        public void SetDefaultLeaderboardForUI(string leaderboardId) { }

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            Engine.Out.WriteLine("Play Games: score " + score + " posted");
            callback(true);
        }

        /// <summary>
        /// The progress value is ignored, and an ID that is reported again is added again, so the
        /// achievements screen lists it twice.
        /// </summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements.Add(achievementID);
            Engine.Out.WriteLine("Play Games: achievement " + achievementID + " posted");
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            Engine.Out.WriteLine("Play Games leaderboard: " + string.Join(", ", scores.Select(s => s.Value.ToString())));
        }

        public void ShowAchievementsUI()
        {
            Engine.Out.WriteLine("Play Games achievements: " + string.Join(", ", achievements));
        }
    }
}
