// Stand-in for the Unity engine: Analytics (logged), Advertisements (always ready, always finished), Networking/AI namespaces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Debug.Log("[Analytics] " + customEventName);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = eventData == null ? "" : " {" + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)) + "}";
            Debug.Log("[Analytics] " + customEventName + data);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult SetUserId(string userId)
        {
            Debug.Log("[Analytics] user " + userId);
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>
        /// Always true here, for any placement. Unity's IsReady stays false until an ad for that
        /// placement has loaded.
        /// </summary>
        public static bool IsReady(string placementId) { return true; }

        // The ad "plays" at once and reports that it was watched to the end.
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[Advertisement] shown " + (placementId ?? "default"));
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Networking { internal static class NamespaceAnchor { } }
namespace UnityEngine.AI { internal static class NamespaceAnchor { } }
