// Stand-in for the Google Play Games sign-in service: the local user is signed in at once, reported
// achievements are kept with their progress and printed, and the achievements UI prints that list.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance;
        public static bool DebugLogEnabled;
        public Dictionary<string, double> achievements = new Dictionary<string, double>();

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Console.WriteLine("[games] signed in");
            callback?.Invoke(true);
        }

        public void ReportProgress(string id, double progress, Action<bool> callback)
        {
            achievements[id] = progress;
            Console.WriteLine("[games] achievement " + id + " " + progress);
            callback?.Invoke(true);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[games] achievements: " + string.Join(", ", achievements));
        }
    }
}
