// Stand-in for the NativeX ad SDK: NativeXCore. Initialization and each fetch send a GET to the ad
// network (Url) and are answered NetworkSeconds of game time later, as over a network (or once the
// request is back, if later): if the network answered, initialization succeeds and the fetch loads an
// ad; if not, initialization fails and the fetch raises noAdLoaded. Showing a loaded ad plays it
// (audio on; AdSeconds of game time later, as the player closes it: action completed, audio off)
// and uses it up, and redeemRewards hands over only the rewards a test queued. Callbacks are queued
// and delivered by NativeXHandler.Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NativeXCore
{
    public static bool useGenericRedemptionAlerts;

    /// <summary>Game seconds a shown ad stays on screen before the player closes it.</summary>
    public const float AdSeconds = 5f;

    /// <summary>Game seconds the ad network takes to answer an initialization or a fetch.</summary>
    public const float NetworkSeconds = 2f;

    /// <summary>The ad network's address; the host points it at this machine. Null, as at a start, reaches nothing.</summary>
    public static string Url;

    public static bool IsInitialized { get; private set; }
    public static NativeXAndroid Android { get; private set; }
    public static NativeXiOS IOS { get; private set; }
    /// <summary>Placements of the ads shown, in order.</summary>
    public static readonly List<string> ShownAds = new List<string>();

    private static readonly HashSet<string> sLoaded = new HashSet<string>();
    private static readonly List<NativeXReward> sRewards = new List<NativeXReward>();
    private static readonly Queue<Action> sPending = new Queue<Action>();
    private static readonly List<KeyValuePair<float, Action>> sLater = new List<KeyValuePair<float, Action>>();

    /// <summary>Test entry point: the next redeemRewards hands over this reward.</summary>
    public static void AddRewardForTest(string rewardName, string rewardId, double amount)
    {
        sRewards.Add(new NativeXReward { RewardName = rewardName, RewardId = rewardId, Amount = amount });
    }

    /// <summary>Test entry point: forget all ad state, undelivered callbacks and subscribers.</summary>
    public static void ResetForTest()
    {
        NativeXHandler.ClearForTest();
        Url = null;
        IsInitialized = false;
        Android = null;
        IOS = null;
        ShownAds.Clear();
        sLoaded.Clear();
        sRewards.Clear();
        sPending.Clear();
        sLater.Clear();
    }

    /// <summary>
    /// Raises the callbacks queued so far (not those queued by the handlers while this runs; they
    /// wait for the next call). NativeXHandler calls this every frame.
    /// </summary>
    public static void DeliverPending()
    {
        foreach (var later in sLater.FindAll(l => l.Key <= Time.time))
        {
            sLater.Remove(later);
            sPending.Enqueue(later.Value);
        }
        int count = sPending.Count;
        for (int i = 0; i < count && sPending.Count > 0; i++)
        {
            sPending.Dequeue()();
        }
    }

    /// <summary>Asks the ad network now and, NetworkSeconds later or once it has answered if later, hands on whether it did.</summary>
    static void AskNetwork(Action<bool> answer)
    {
        WWW request = new WWW(Url);
        sLater.Add(new KeyValuePair<float, Action>(Time.time + NetworkSeconds, () => Await(request, answer)));
    }

    static void Await(WWW request, Action<bool> answer)
    {
        if (request.isDone) answer(request.error == null);
        else sPending.Enqueue(() => Await(request, answer));
    }

    public static void initialization(NativeXAndroid android, NativeXiOS ios)
    {
        Android = android;
        IOS = ios;
        AskNetwork(answered =>
        {
            IsInitialized = answered;
            Debug.Log("NativeXCore.initialization: " + (IsInitialized ? "succeeded" : "failed"));
            NativeXHandler.RaiseDidSDKInitialize(IsInitialized);
        });
    }

    public static void fetchAd(NativeXAdPlacement placement)
    {
        string name = placement;
        if (!IsInitialized)
        {
            Debug.Log("NativeXCore.fetchAd: SDK not initialized, " + name + " not fetched");
            return;
        }
        AskNetwork(answered =>
        {
            if (!answered)
            {
                NativeXHandler.RaiseNoAdLoaded(name);
                return;
            }
            sLoaded.Add(name);
            NativeXHandler.RaiseDidAdLoad(name);
        });
    }

    public static void showReadyAd(NativeXAdPlacement placement)
    {
        string name = placement;
        if (!IsInitialized || !sLoaded.Remove(name))
        {
            Debug.Log("NativeXCore.showReadyAd: no ad ready for " + name);
            return;
        }
        ShownAds.Add(name);
        Debug.Log("NativeXCore.showReadyAd: " + name);
        sPending.Enqueue(() => NativeXHandler.RaiseWillPlayAudio(true));
        sLater.Add(new KeyValuePair<float, Action>(Time.time + AdSeconds, () => NativeXHandler.RaiseActionCompleted(name)));
        sLater.Add(new KeyValuePair<float, Action>(Time.time + AdSeconds, () => NativeXHandler.RaiseWillPlayAudio(false)));
    }

    public static void redeemRewards()
    {
        if (!IsInitialized || sRewards.Count == 0) return;
        var data = new NativeXRewardData(sRewards);
        sRewards.Clear();
        sPending.Enqueue(() => NativeXHandler.RaiseRewardTransferred(data));
    }
}
