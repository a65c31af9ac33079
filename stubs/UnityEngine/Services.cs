// Stand-ins for the services Unity fronts, plain: analytics logs each event, the ad service is
// always ready and reports every ad as finished, the game service signs in one local player and
// records the achievements and scores reported, and the store (a billing service) answers every
// purchase as unpaid unless a test's own call sets it to paid.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var parts = new List<string>();
            foreach (KeyValuePair<string, object> pair in eventData)
                parts.Add(pair.Key + "=" + pair.Value);
            Debug.Log("analytics: " + customEventName + " " + string.Join(" ", parts));
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("ad shown: " + placementId);
            options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class player : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        class achievement : IAchievement
        {
            public string id { get; set; }
        }

        // Every achievement and score reported, in order; earlier ones are loaded at sign-in.
        public static List<string> achievements = new List<string>();
        public static List<long> scores = new List<long>();

        public static ILocalUser localUser = new player();

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            var loaded = new List<IAchievement>();
            foreach (string id in achievements)
                loaded.Add(new achievement { id = id });
            callback(loaded.ToArray());
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements.Add(achievementID);
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores.Add(score);
            callback(true);
        }

        public static void ShowLeaderboardUI() { Debug.Log("leaderboard shown"); }
    }
}

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        // The store's own catalogue: product id to localized price, set up by the host.
        public static Dictionary<string, string> prices = new Dictionary<string, string>();
        // Only a test's own call sets this; the store answers unpaid otherwise.
        public static bool paid;
        static List<string> bought = new List<string>();

        public static void Initialize(IEnumerable<string> productIds, Action<Dictionary<string, string>> onReady)
        {
            var found = new Dictionary<string, string>();
            foreach (string id in productIds)
                if (prices.ContainsKey(id))
                    found[id] = prices[id];
            onReady(found);
        }

        public static void Purchase(string productId, Action<string, string> onResult)
        {
            if (!paid)
            {
                onResult(productId, "payment declined (unpaid)");
                return;
            }
            bought.Add(productId);
            onResult(productId, null);
        }

        public static void Restore(Action<List<string>, string> onResult) { onResult(new List<string>(bought), null); }
    }
}
