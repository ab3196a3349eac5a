// Stand-in for the Unity engine's Social API: the calls go to the active platform, which the
// platform's own Activate sets.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {

    public interface ILocalUser {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievement, double progress, Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter {

    /// <summary>
    /// The game names this namespace in a using directive and calls nothing of it.
    /// </summary>
    public class GameCenterPlatform {}
}

namespace UnityEngine {

    public static class Social {
        public static ISocialPlatform Active;

        public static ILocalUser localUser {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback) {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievement, double progress, Action<bool> callback) {
            Active.ReportProgress(achievement, progress, callback);
        }
    }
}
