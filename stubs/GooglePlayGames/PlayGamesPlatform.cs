// Stand-in for Google Play Games (sign-in and leaderboards; not available here): the user is signed
// in at once, and what the service would show or report is printed.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }

        public readonly PlayGamesLocalUser localUser = new PlayGamesLocalUser();

        public static void Activate()
        {
            Instance = new PlayGamesPlatform();
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Engine.Print("[play games] leaderboard " + leaderboardId);
        }

        public void ReportScore(long score, string leaderboardId, Action<bool> callback)
        {
            Engine.Print("[play games] score " + score + " reported to " + leaderboardId);
            callback(true);
        }
    }

    public class PlayGamesLocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            Engine.Print("[play games] signed in");
            callback(true);
        }
    }
}
