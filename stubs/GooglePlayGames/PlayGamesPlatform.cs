// Stand-in for Google Play Games, the sign-in, leaderboard and achievements service: it signs in a
// local player, keeps the reported scores and achievement progress in memory, answers success while
// signed in, and prints the leaderboard when asked to show it.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi {

    public class PlayGamesClientConfiguration {

        public class Builder {
            public PlayGamesClientConfiguration Build() {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}

namespace GooglePlayGames {

    public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
        public static PlayGamesPlatform Instance = new PlayGamesPlatform();
        public static bool DebugLogEnabled;

        public bool signed_in;
        public Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
        public List<KeyValuePair<string, double>> reports = new List<KeyValuePair<string, double>>();

        /// <summary>
        /// The configuration is ignored here, unlike the real service, which is set up from it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) {}

        public static PlayGamesPlatform Activate() {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser {
            get { return this; }
        }

        /// <summary>
        /// Signing in always succeeds at once here; the real service can fail or ask the user
        /// first.
        /// </summary>
        public void Authenticate(Action<bool> callback) {
            signed_in = true;
            callback(signed_in);
        }

        public void ReportScore(long score, string board, Action<bool> callback) {
            if (signed_in) {
                if (!scores.ContainsKey(board)) {
                    scores.Add(board, new List<long>());
                }
                scores[board].Add(score);
            }
            callback(signed_in);
        }

        public void ReportProgress(string achievement, double progress, Action<bool> callback) {
            if (signed_in) {
                reports.Add(new KeyValuePair<string, double>(achievement, progress));
                Console.WriteLine("[play games] achievement " + achievement + " " + progress + "%");
            }
            callback(signed_in);
        }

        public void ShowLeaderboardUI(string board) {
            List<long> board_scores = scores.ContainsKey(board) ? scores[board] : new List<long>();
            long best = 0;
            foreach (long score in board_scores) {
                best = Math.Max(best, score);
            }
            Console.WriteLine("[play games] leaderboard " + board + ": " + (board_scores.Count > 0 ? "1. local player " + best : "no scores"));
        }
    }
}
