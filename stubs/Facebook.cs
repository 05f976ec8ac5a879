// Stand-in for the Facebook SDK (Facebook.Unity): initialization, and app events printed with
// their parameters. Not the analytics service; written from the game's calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string args = parameters == null ? string.Empty : " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Facebook event: " + logEvent + args);
        }
    }
}
