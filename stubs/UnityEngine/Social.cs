// Stand-in for the Unity engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms),
// through which the Play Games stand-in is reached; and the two namespaces that the game only
// names in a using (UnityEngine.Android, UnityEngine.SceneManagement). Written from the game's
// calls; not the engine's code.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
    }
}

namespace UnityEngine.Android
{
    internal static class Unused { }
}

namespace UnityEngine.SceneManagement
{
    internal static class Unused { }
}
