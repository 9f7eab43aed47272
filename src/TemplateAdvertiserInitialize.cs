/*
 * Drives the NativeX ad SDK for two placements: STOREOPEN backs the offers and PLAYERGENERATED
 * backs the banner. Setup reads the storage, reward and onreward references and then calls
 * Initialize, which starts the SDK. The SDK answers through static NativeXHandler events that
 * OnEnable subscribes and OnDisable removes. A successful start fetches both placements and begins
 * a ten-second reward poll, while a failed one schedules Initialize again a minute later. Each
 * placement's ready flag rises when an ad loads and drops when it is shown, missing, failed,
 * completed or expired, and these edges raise the public fetch events.
 */
using UnityEngine;

public class TemplateAdvertiserInitialize : TemplateBase
{
    /// <summary>
    /// Storage key for the blocked flag; its value lives in the storage template, not in this
    /// object.
    /// </summary>
    private const string ADVERTIZER_BLOCKED = "Advertizer.Blocked";

    /// <summary>
    /// Delay between reward redemption calls in CheckForRewards, which keeps rescheduling itself.
    /// </summary>
    private const float REWARDS_POLING_SECONDS = 10.0f;
    /// <summary>
    /// Wait before Initialize is tried again after the SDK reports a failed start.
    /// </summary>
    private const float RE_INITIALIZE_SECONDS = 60.0f;
    
    private TemplateStorage mStorage;
    
	/// <summary>
	/// Expression from the onreward attribute, run after each reward transfer whatever the amount.
	/// </summary>
	private IExpression mOnReward;
	/// <summary>
	/// Parameter that accumulates rewarded amounts; only integer and float parameters are updated.
	/// </summary>
	private TemplateParameter mReward;
    	
	private bool mIsBannerReady;
	private bool mIsOffersReady;
	
    public TemplateAdvertiserInitialize()
    {
    }

    /// <summary>
    /// Fetch events fire only on edges of the ready flags: Started when a flag goes from true to
    /// false, Finished when it goes from false to true.
    /// </summary>
    public event System.Action OnBannerFetchStarted;
    public event System.Action OnBannerFetchFinished;

    public event System.Action OnOffersFetchStarted;
    public event System.Action OnOffersFetchFinished;

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        UTXmlParser.Attribute attrStorage = tag.FindAttribute("storage");
        if (attrStorage != null)
        {
            mStorage = TemplateRoot.Instance.FindTemplate<TemplateStorage>(attrStorage.Value);
            // Seeds the flag with false only when the key is absent, so a value already held by
            // storage is kept.
            if (!mStorage.HasKey(ADVERTIZER_BLOCKED))
            {
                mStorage.SetValue(ADVERTIZER_BLOCKED, false);
            }
        }
		
		UTXmlParser.Attribute attrOnreward = tag.FindAttribute("onreward");
		if (attrOnreward != null)
		{
            mOnReward = Expression.Create(this, attrOnreward.Value);
		}
		
		UTXmlParser.Attribute attrReward = tag.FindAttribute("reward");
		if (attrReward != null)
		{
			mReward = TemplateRoot.Instance.FindTemplate<TemplateParameter>(attrReward.Value);
		}
        
        // The SDK start is requested during setup; its result arrives later through
        // didSDKInitialize.
        Initialize();
    }

    public bool IsInitialized
    {
        get;
        private set;
    }

    public bool IsBlocked
    {
        get
        {
            // Reads false when no storage template was found, and the setter then does nothing.
            return mStorage ? (bool)mStorage.GetValue(ADVERTIZER_BLOCKED) : false;
        }
        set
        {
            if (mStorage)
            {
                mStorage.SetValue(ADVERTIZER_BLOCKED, value);
            }
        }
    }

    public bool IsBannerReady
    {
        get
        {
            return mIsBannerReady;
        }
        private set
        {
            // Assigning the current value is a no-op. Example: going from true to false raises
            // OnBannerFetchStarted once, and setting false again raises nothing.
            if (mIsBannerReady != value)
            {
                bool sourceValue = mIsBannerReady;
                bool targetValue = value;
                mIsBannerReady = value;

                if (sourceValue == true && targetValue == false)
                {
                    if (OnBannerFetchStarted != null)
                        OnBannerFetchStarted();
                }

                if (sourceValue == false && targetValue == true)
                {
                    if (OnBannerFetchFinished != null)
                        OnBannerFetchFinished();
                }
            }
        }
    }

    public bool IsOffersReady
    {
        get
        {
            return mIsOffersReady;
        }
        private set
        {
            if (mIsOffersReady != value)
            {
                bool sourceValue = mIsOffersReady;
                bool targetValue = value;
                mIsOffersReady = value;

                if (sourceValue == true && targetValue == false)
                {
                    if (OnOffersFetchStarted != null)
                        OnOffersFetchStarted();
                }

                if (sourceValue == false && targetValue == true)
                {
                    if (OnOffersFetchFinished != null)
                        OnOffersFetchFinished();
                }
            }
        }
    }

    public void ShowBanner()
    {
        if (IsBannerReady)
        {
            // Shows only when a banner has loaded, then clears the flag, which raises
            // OnBannerFetchStarted; the next fetch is requested by the completion, failure or
            // expiry handlers.
            NativeXCore.showReadyAd(NativeXAdPlacement.PLAYERGENERATED);
            IsBannerReady = false;
        }
    }

    public void ShowOffers()
    {
        if (IsOffersReady)
        {
            // Same pattern as ShowBanner, for the offers placement.
            NativeXCore.showReadyAd(NativeXAdPlacement.STOREOPEN);
            IsOffersReady = false;
        }
    }

    private void OnEnable()
    {
        // The NativeXHandler events are static, so each handler added here is removed in
        // OnDisable; both lists must stay in step.
        NativeXHandler.e_didSDKinitialize += didSDKInitialize;
        NativeXHandler.e_rewardTransferred += rewardTransferred;

        NativeXHandler.e_didAdLoad += didAdLoad;
        NativeXHandler.e_noAdLoaded += noAdLoaded;

        NativeXHandler.e_actionCompleted += actionComplete;
        NativeXHandler.e_actionFailed += actionFailed;

        NativeXHandler.e_userLeavingApplication += userLeavingApplication;
        NativeXHandler.e_adDidExpire += adDidExpire;
        NativeXHandler.e_willPlayAudio += adWillPlayAudio;

        System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged +=
                  OnNetworkAvailabilityChanged;
    }

    private void OnNetworkAvailabilityChanged(object sender, System.Net.NetworkInformation.NetworkAvailabilityEventArgs e)
    {
        OnCheckNetwork();
    }
    
    private void OnCheckNetwork()
    {
        OnStart();
    }

    private void OnDisable()
    {
        NativeXHandler.e_didSDKinitialize -= didSDKInitialize;
        NativeXHandler.e_rewardTransferred -= rewardTransferred;

        NativeXHandler.e_didAdLoad -= didAdLoad;
        NativeXHandler.e_noAdLoaded -= noAdLoaded;

        NativeXHandler.e_actionCompleted -= actionComplete;
        NativeXHandler.e_actionFailed -= actionFailed;

        NativeXHandler.e_userLeavingApplication -= userLeavingApplication;
        NativeXHandler.e_adDidExpire -= adDidExpire;
        NativeXHandler.e_willPlayAudio -= adWillPlayAudio;

        System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged -=
                  OnNetworkAvailabilityChanged;
    }

    /// <summary>
    /// Runs again through Invoke after a failed SDK initialization; the NativeXHandler object is
    /// created by the first run and found by the later ones. Both platform templates must exist in
    /// the tree, or the lookups fail.
    /// </summary>
    private void Initialize()
    {
        GameObject handler = GameObject.Find("NativeXHandler");
        if (handler == null)
            handler = new GameObject("NativeXHandler", typeof(NativeXHandler));
        handler.SetActive(true);
		
        // Both settings objects are created in the platform templates' OnSetup, so those templates
        // must be set up before this one, or null is passed on.
        NativeXAndroid nativeXAndroid = TemplateRoot.Instance.FindTemplate<TemplateAdvertiserAndroid>().NativeXAndroid;
        NativeXiOS nativeXiOS = TemplateRoot.Instance.FindTemplate<TemplateAdvertiserIos>().NativeXiOS;

        NativeXCore.useGenericRedemptionAlerts = false;
        NativeXCore.initialization(nativeXAndroid, nativeXiOS);

        // All flags start cleared and rise only through the SDK callbacks; clearing a flag that is
        // already false raises no events.
        IsInitialized = false;
        IsBannerReady = false;
        IsOffersReady = false;
    }

    #region didSDKinitialize
    private void didSDKInitialize(bool result)
    {
        // On success both placements are requested and polling for rewards begins; on failure
        // nothing is fetched.
        if (result)
        {
            IsInitialized = true;

            NativeXCore.fetchAd(NativeXAdPlacement.STOREOPEN);
            // Flags are cleared after each request, and only didAdLoad sets them again.
            IsOffersReady = false;

            NativeXCore.fetchAd(NativeXAdPlacement.PLAYERGENERATED);
            IsBannerReady = false;

            CheckForRewards();
        }
        else
        {
            // Retries by method name after RE_INITIALIZE_SECONDS; Initialize clears the flags
            // again before the next attempt.
            Invoke("Initialize", RE_INITIALIZE_SECONDS);
        }
    }
    #endregion

    #region rewardTransferred
    private void rewardTransferred(NativeXRewardData rewardData)
    {
        // Amounts are summed as a double across every reward in the batch; an empty batch gives 0.
        double rewardTotal = 0;
      
        foreach (NativeXReward reward in rewardData)
        {            
            Debug.Log("Reward found - rewarName:" + reward.RewardName
                      
                      + " rewardId: " + reward.RewardId
                      + " amount: " + reward.Amount);
            
            rewardTotal = rewardTotal + reward.Amount;
        }
        
		if (mReward != null)
		{
			if (mReward.IsInteger)
			{
				// The total is truncated for integer parameters: a stored 10 plus rewards of 1.5
				// and 1.2 (total 2.7) becomes 12.
				mReward.Value = mReward.ValueAsInteger + (int)rewardTotal;
			}
			else if (mReward.IsFloat)
			{
				mReward.Value = mReward.ValueAsFloat + (float)rewardTotal;
			}
		}
		
		if (mOnReward != null)
		{
            // Runs after the parameter update, so the expression sees the new value; it runs even
            // when the total is 0.
            mOnReward.Execute();
		}
        
        Debug.LogFormat("Reward total is: {0}", rewardTotal);
    }
    #endregion

    #region didAdLoad
    /// <summary>
    /// Placements other than the two known ones are ignored here and in the handlers below.
    /// </summary>
    private void didAdLoad(string placement)
    {
        if (placement == NativeXAdPlacement.STOREOPEN)
        {
            IsOffersReady = true;
        }
        else if (placement == NativeXAdPlacement.PLAYERGENERATED)
        {
            IsBannerReady = true;
        }
    }
    #endregion

    #region noAdLoaded
    private void noAdLoaded(string placement)
    {
        // No ad is available: the flag is cleared and the same placement is requested again at
        // once, with no delay between attempts.
        if (placement == NativeXAdPlacement.STOREOPEN)
        {
            IsOffersReady = false;
            NativeXCore.fetchAd(NativeXAdPlacement.STOREOPEN);
        }
        else if (placement == NativeXAdPlacement.PLAYERGENERATED)
        {
            IsBannerReady = false;
            NativeXCore.fetchAd(NativeXAdPlacement.PLAYERGENERATED);
        }
    }
    #endregion

    #region actionComplete
    /// <summary>
    /// Completion, failure and expiry all reset the placement in the same way as a missing ad.
    /// </summary>
    private void actionComplete(string placement)
    {
        if (placement == NativeXAdPlacement.STOREOPEN)
        {
            IsOffersReady = false;
            NativeXCore.fetchAd(NativeXAdPlacement.STOREOPEN);
        }
        else if (placement == NativeXAdPlacement.PLAYERGENERATED)
        {
            IsBannerReady = false;
            NativeXCore.fetchAd(NativeXAdPlacement.PLAYERGENERATED);
        }
    }
    #endregion

    #region actionFailed
    private void actionFailed(string placement)
    {
        if (placement == NativeXAdPlacement.STOREOPEN)
        {
            IsOffersReady = false;
            NativeXCore.fetchAd(NativeXAdPlacement.STOREOPEN);
        }
        else if (placement == NativeXAdPlacement.PLAYERGENERATED)
        {
            IsBannerReady = false;
            NativeXCore.fetchAd(NativeXAdPlacement.PLAYERGENERATED);
        }
    }
    #endregion

    #region userLeavingApplication
    private void userLeavingApplication(bool focus)
    {
    }
    #endregion

    #region adDidExpire
    private void adDidExpire(string placement)
    {
        if (placement == NativeXAdPlacement.STOREOPEN)
        {
            IsOffersReady = false;
            NativeXCore.fetchAd(NativeXAdPlacement.STOREOPEN);
        }
        else if (placement == NativeXAdPlacement.PLAYERGENERATED)
        {
            IsBannerReady = false;
            NativeXCore.fetchAd(NativeXAdPlacement.PLAYERGENERATED);
        }
    }
    #endregion

    #region adWillPlayAudio
    private void adWillPlayAudio(bool willPlayAudio)
    {
    }
    #endregion

    #region CheckForRewards
    private void CheckForRewards()
    {
        // Each call redeems and then schedules the next one after REWARDS_POLING_SECONDS; nothing
        // in this class cancels it.
        NativeXCore.redeemRewards(); 

        Invoke("CheckForRewards", REWARDS_POLING_SECONDS);
    }
    #endregion
}
