// Stand-in for the NativeX ad SDK: NativeXHandler, the component that receives the SDK's callbacks
// and raises them as static events. Like callbacks from a native SDK, they arrive on a later frame:
// each Update delivers what NativeXCore queued before it.
using System;
using UnityEngine;

public class NativeXHandler : MonoBehaviour
{
#pragma warning disable 0067, 0414 // raised only by a real SDK (expiry, leaving the app, failures)
    public static event Action<bool> e_didSDKinitialize;
    public static event Action<NativeXRewardData> e_rewardTransferred;
    public static event Action<string> e_didAdLoad;
    public static event Action<string> e_noAdLoaded;
    public static event Action<string> e_actionCompleted;
    public static event Action<string> e_actionFailed;
    public static event Action<bool> e_userLeavingApplication;
    public static event Action<string> e_adDidExpire;
    public static event Action<bool> e_willPlayAudio;
#pragma warning restore 0067, 0414

    /// <summary>Drops every subscriber, as a new program start has none.</summary>
    internal static void ClearForTest()
    {
        e_didSDKinitialize = null; e_rewardTransferred = null; e_didAdLoad = null;
        e_noAdLoaded = null; e_actionCompleted = null; e_actionFailed = null;
        e_userLeavingApplication = null; e_adDidExpire = null; e_willPlayAudio = null;
    }

    internal static void RaiseDidSDKInitialize(bool result) { e_didSDKinitialize?.Invoke(result); }
    internal static void RaiseRewardTransferred(NativeXRewardData data) { e_rewardTransferred?.Invoke(data); }
    internal static void RaiseDidAdLoad(string placement) { e_didAdLoad?.Invoke(placement); }
    internal static void RaiseNoAdLoaded(string placement) { e_noAdLoaded?.Invoke(placement); }
    internal static void RaiseActionCompleted(string placement) { e_actionCompleted?.Invoke(placement); }
    internal static void RaiseWillPlayAudio(bool willPlay) { e_willPlayAudio?.Invoke(willPlay); }

    private void Awake()
    {
        // The SDK's callback receiver lives as long as the app.
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        NativeXCore.DeliverPending();
    }
}
