// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): sign-in succeeds,
// reported scores are kept (the best for each leaderboard) and printed, the leaderboard UI prints
// them, sign-out signs out. Not the sign-in service; written from the game's calls.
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
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        readonly SortedDictionary<string, long> scores = new SortedDictionary<string, long>();

        public static PlayGamesPlatform Instance { get; private set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }

        public bool authenticated { get; private set; }

        /// <summary>
        /// Sign-in always succeeds here at once; Play Games can fail.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Play Games: signed in");
            callback(true);
        }

        /// <summary>
        /// Scores stay in memory and the callback always gets true; Play Games sends them to its
        /// service.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.TryGetValue(board, out long best) || score > best) scores[board] = score;
            Debug.Log("Play Games: score " + score + " on " + board);
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Play Games: leaderboards");
            foreach (KeyValuePair<string, long> kv in scores) Debug.Log("  " + kv.Key + ": " + kv.Value);
        }

        public void SignOut()
        {
            authenticated = false;
            Debug.Log("Play Games: signed out");
        }
    }
}
