// Stand-in for UnityEngine.Social (plain replacement of the platform's game service, see README): a local
// leaderboard. The local user signs in as the local player; scores are kept in memory, best first.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        string userName { get; }

        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public string userName { get; private set; } = "";

            /// <summary>
            /// Succeeds at once with no platform sign-in and takes the operating-system user name,
            /// unlike the Game Center sign-in Unity uses on iOS.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                userName = string.IsNullOrEmpty(Environment.UserName) ? "Local player" : Environment.UserName;
                callback?.Invoke(true);
            }
        }

        private static readonly LocalUser user = new LocalUser();

        // Board id -> best score per user.
        private static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

        public static ILocalUser localUser => user;

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated || string.IsNullOrEmpty(board))
            {
                callback?.Invoke(false);
                return;
            }
            if (!boards.TryGetValue(board, out Dictionary<string, long> scores))
            {
                boards[board] = scores = new Dictionary<string, long>();
            }
            if (!scores.TryGetValue(user.userName, out long best) || score > best)
            {
                scores[user.userName] = score;
            }
            callback?.Invoke(true);
        }

        /// <summary>
        /// Writes each board to the log with its scores ranked highest first, where Unity's
        /// ShowLeaderboardUI opens the platform's own leaderboard screen.
        /// </summary>
        public static void ShowLeaderboardUI()
        {
            if (!user.authenticated)
            {
                Debug.Log("Leaderboards: the local user is not authenticated.");
                return;
            }
            if (boards.Count == 0)
            {
                Debug.Log("Leaderboards: no scores yet.");
                return;
            }
            foreach (KeyValuePair<string, Dictionary<string, long>> board in boards)
            {
                string lines = string.Join("\n", board.Value.OrderByDescending(s => s.Value).Select((s, i) => (i + 1) + ". " + s.Key + " " + s.Value));
                Debug.Log("Leaderboard " + board.Key + ":\n" + lines);
            }
        }
    }
}
