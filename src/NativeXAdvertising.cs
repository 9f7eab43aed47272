/*
 * Drives NativeX ads from one component: Start builds the iOS and Android platform objects and
 * initializes the SDK, and handlers hooked to NativeXHandler's static events do the rest. Once the
 * SDK reports initialization, an ad is fetched for each of five placements. Each load event sets a
 * per-placement flag, and the public Show methods display a placement's ready ad only when its
 * flag is set. An expired ad is fetched again for the same placement, and OnDisable removes every
 * handler that the enable methods added.
 */
using UnityEngine;

public class NativeXAdvertising : MonoBehaviour 
{
	private const int APP_ID_iOS = 0; // placeholder
	private const int APP_ID_Android = 0; // placeholder
	private const string	APP_NAME	 = "Polar Panic";
	private const string	PACKAGE_NAME = "com.prirator.cw";
	private const string	DISPLAY_NAME = "Polar Panic";
	private bool _isGameLaunchScreenLoaded = false;
	/// <summary>
	/// _isMenuLoaded, _isLevelLoaded, _isStoreLoaded and _isPlayerLoaded each gate one Show method
	/// and are set true by didAdLoad when their placement loads.
	/// </summary>
	private bool _isMenuLoaded = false;
	private bool _isLevelLoaded =false;
	private bool _isStoreLoaded = false;
	
	private bool _isPlayerLoaded = false;
	
	private string PUB_USER_ID = string.Empty;
	private void Start()
	{
		//Initalize the iOS platform
		NativeXiOS iosPlatform = new NativeXiOS(APP_ID_iOS, APP_NAME);
		NativeXAndroid androidPlatform = new NativeXAndroid(APP_ID_Android, PUB_USER_ID);

		// Set before initialization so the SDK starts with generic redemption alerts enabled.
		NativeXCore.useGenericRedemptionAlerts = true;
		// Ad fetching waits for e_didSDKinitialize rather than following this call directly.
		NativeXCore.initialization(androidPlatform, iosPlatform);

		OnEnable();
	}
	
	void OnEnable()
	{
		NativeXHandler.e_didSDKinitialize += this.didSDKInitialize;
    	NativeXHandler.e_rewardTransferred += this.rewardTransferred;
		
		OnEnable_Ads();
	}
	
	void OnDisable()
	{
		NativeXHandler.e_didSDKinitialize -= this.didSDKInitialize;
    	NativeXHandler.e_rewardTransferred -= this.rewardTransferred;
		OnDisable_Ads();
	}
	
	/// <summary>
	/// Requests one ad for each of the five placements; the result argument is not consulted, so
	/// the fetches go out either way.
	/// </summary>
	private void didSDKInitialize(bool result)
	{
		//Start fetching ads after the SDK is initialized
		NativeXCore.fetchAd(NativeXAdPlacement.GAMELAUNCH);
		NativeXCore.fetchAd(NativeXAdPlacement.MAINMENU);
		NativeXCore.fetchAd(NativeXAdPlacement.LEVELFAILED);
		NativeXCore.fetchAd(NativeXAdPlacement.STOREOPEN);
		NativeXCore.fetchAd(NativeXAdPlacement.PLAYERGENERATED);
	}
	
    /// <summary>
    /// Logs each reward in the batch and adds its amount to a local sum; no game state is changed
    /// here.
    /// </summary>
    private void rewardTransferred(NativeXRewardData rewardData)
    {
        double totalRewardAmount = 0;
		foreach(NativeXReward reward in rewardData)
		{
            Debug.Log("Reward found - rewarName:" + reward.RewardName + " rewardId: " + reward.RewardId + " amount: " + reward.Amount);
            totalRewardAmount += reward.Amount;
		}
    }
	
	/// <summary>
	/// Shows the PLAYERGENERATED ad, and does nothing until didAdLoad has reported that placement.
	/// </summary>
	public void ShowAdvertisingFullscreen()
	{
		if (_isPlayerLoaded)
		{
			NativeXCore.showReadyAd(NativeXAdPlacement.PLAYERGENERATED);
		}
	}
	
	/// <summary>
	/// Shows the STOREOPEN ad, only after that placement has loaded.
	/// </summary>
	public void ShowAdvertisingMultipleOffers()
	{
		if (_isStoreLoaded)
		{
			NativeXCore.showReadyAd(NativeXAdPlacement.STOREOPEN);
		}
	}
	public void ShowAdvertisingMenu()
	{
		if (_isMenuLoaded)
		{
			NativeXCore.showReadyAd(NativeXAdPlacement.MAINMENU);
		}
	}
	
	public void ShowAdvertisingLevelFailed()
	{
		if (_isLevelLoaded)
		{
			NativeXCore.showReadyAd(NativeXAdPlacement.LEVELFAILED);
		}
	}
	
	/// <summary>
	/// Paired with OnDisable_Ads, which removes exactly these seven handlers; a handler added here
	/// must also be removed there, since the events are static and would keep this component
	/// referenced.
	/// </summary>
	private void OnEnable_Ads()
	{
		NativeXHandler.e_didAdLoad += this.didAdLoad;
		NativeXHandler.e_noAdLoaded += this.noAdLoaded;
		NativeXHandler.e_actionCompleted += this.actionComplete;
		NativeXHandler.e_actionFailed += this.actionFailed;
		NativeXHandler.e_userLeavingApplication += this.userLeavingApplication;
		NativeXHandler.e_adDidExpire += this.adDidExpire;
		NativeXHandler.e_willPlayAudio += this.adWillPlayAudio;
	}

    private void OnDisable_Ads()
	{
		NativeXHandler.e_didAdLoad -= this.didAdLoad;
		NativeXHandler.e_noAdLoaded -= this.noAdLoaded;
		NativeXHandler.e_actionCompleted -= this.actionComplete;
		NativeXHandler.e_actionFailed -= this.actionFailed;
		NativeXHandler.e_userLeavingApplication -= this.userLeavingApplication;
		NativeXHandler.e_adDidExpire -= this.adDidExpire;
		NativeXHandler.e_willPlayAudio -= this.adWillPlayAudio;
	}
	
	/// <summary>
	/// Matches the placement name against each NativeXAdPlacement value cast to string; a name
	/// matching none changes no flag.
	/// </summary>
	private void didAdLoad(string placement)
	{
		if (placement == (string)NativeXAdPlacement.GAMELAUNCH)
		{
			_isGameLaunchScreenLoaded = true;
		}
		else if (placement == (string)NativeXAdPlacement.MAINMENU)
		{
			_isMenuLoaded = true;
		}
		else if (placement == (string)NativeXAdPlacement.STOREOPEN)
		{
			_isStoreLoaded = true;
		}
		else if (placement == (string)NativeXAdPlacement.LEVELFAILED)
		{
			_isLevelLoaded = true;
		}
		else if (placement == (string)NativeXAdPlacement.PLAYERGENERATED)
		{
			_isPlayerLoaded = true;
		}
	}
	
	private void noAdLoaded(string placement)
	{
		//we don't want to do anything here
	}
	
	private void actionComplete(string placement)
	{
		//check to see which placements had the action completed (i.e. the app was installed)
	}
	
	private void actionFailed(string placement)
	{
		//check to see which fullscreen placements had their action fail (this is rare)
	}
	
	private void userLeavingApplication(bool focus)
	{
	}
	
	/// <summary>
	/// Refetches the same placement name so a fresh ad replaces the expired one.
	/// </summary>
	private void adDidExpire(string placement)
	{
		//start fetching another ad when this one expires
		NativeXCore.fetchAd(placement);
	}
	
	private void adWillPlayAudio(bool willPlayAudio)
	{
		//use this callback to turn the volume back on if you have background music
	}
}
