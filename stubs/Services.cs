// Plain stand-ins for the outside services the game calls: Unity Ads (a rewarded video), Unity IAP's
// codeless buy button with the store behind it, and Google Play Games' achievements. None of them
// reaches a service; each prints what it is asked.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();

        public void AddListener(Action<T> call) => listeners.Add(call);

        public void Invoke(T argument) => listeners.ForEach(call => call(argument));
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public sealed class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    // No video is shown: the result comes on the next frame, as when the player closes the video.
    public static class Advertisement
    {
        // Watched to the end, unless a test chooses another result for the next video.
        public static ShowResult NextResult = ShowResult.Finished;

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = NextResult;
            NextResult = ShowResult.Finished;
            Console.WriteLine($"[ads] video '{placementId}': {result}");
            new GameObject("Ad").AddComponent<Video>().closed = () => options.resultCallback(result);
        }

        sealed class Video : MonoBehaviour
        {
            internal Action closed;

            void Update()
            {
                Destroy(gameObject);
                closed();
            }
        }
    }
}

namespace UnityEngine.Purchasing
{
    public sealed class Product
    {
        public readonly string id;

        internal Product(string id) => this.id = id;
    }

    // The store never charges anyone: every purchase is unpaid unless a test's own call pays for it.
    public static class StoreStandIn
    {
        static bool paid;

        public static void PayNextPurchase() => paid = true;

        internal static bool Purchase(string productId)
        {
            bool done = paid;
            paid = false;
            Console.WriteLine($"[store] {productId}: " + (done ? "paid" : "not paid, nothing credited"));
            return done;
        }
    }

    public sealed class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();

        public void PurchaseProduct()
        {
            if (StoreStandIn.Purchase(productId))
            {
                onPurchaseComplete.Invoke(new Product(productId));
            }
        }
    }
}

namespace GooglePlayGames
{
    // Keeps what it is told: the steps added to each achievement and the unlocked ones.
    public sealed class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public readonly Dictionary<string, int> Steps = new Dictionary<string, int>();
        public readonly HashSet<string> Unlocked = new HashSet<string>();

        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            Steps[achievementId] = Steps.GetValueOrDefault(achievementId) + steps;
            Console.WriteLine($"[play games] {achievementId} +{steps}");
            callback(true);
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            Unlocked.Add(achievementId);
            Console.WriteLine($"[play games] {achievementId} unlocked");
            callback(true);
        }
    }
}
