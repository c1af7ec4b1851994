/*
 * Stand-in for the Play Games plugin: Activate makes PlayGamesPlatform the active Social platform;
 * Authenticate signs in; ReportScore keeps each leaderboard's best score and answers true;
 * ShowLeaderboardUI prints that leaderboard. The other types are declarations for the plugin's
 * interfaces copied into the game (IClientImpl, IEventsClient, the Gms Stats bindings).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }
        readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) Instance = new PlayGamesPlatform();
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get; private set; }
        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Play Games: signed in");
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!best.TryGetValue(board, out long b) || score > b) best[board] = score;
            Debug.Log("Play Games: score " + score + " reported to " + board);
            callback(true);
        }

        /// <summary>The best score kept for a leaderboard, or -1.</summary>
        public long BestScore(string board) { return best.TryGetValue(board, out long b) ? b : -1; }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log("Play Games: leaderboard " + leaderboardId + ", best " + BestScore(leaderboardId));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
    public enum CommonStatusCodes { Success = 0 }
    public class PlayerStats { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration { }
    public class TokenClient { }
}

namespace GooglePlayGames.OurUtils
{
    public enum ResponseStatus { Success = 1 }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent { }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation { }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class GoogleApiClient { }
    public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
