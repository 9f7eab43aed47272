/*
 * Enables or disables the more-sardines button to follow an advertiser template's offer fetching.
 * Init subscribes OffButton to fetch start and OnButton to fetch finish, then sets the state from
 * IsOffersReady; OnDestroy removes both handlers. Music follows the button state through
 * TurnOffMusicForAdvertising.
 */
using UnityEngine;

public class ControllerButtonMoreSardines : MonoBehaviour {

	public static ControllerButtonMoreSardines Instance;
	public Animator AnimButton;
	public UIImageButton Button;

	[HideInInspector]
	public bool ButtonFlag=true;

	private TemplateAdvertiserInitialize mTemplateAdvertiser;

	public void Init()
	{
		mTemplateAdvertiser=TemplateRoot.Instance.FindTemplate<TemplateAdvertiserInitialize>();
		// If no template is found, nothing is subscribed and the button keeps its current state.
		if(mTemplateAdvertiser!=null)
		{
			mTemplateAdvertiser.OnOffersFetchStarted += OffButton;
			mTemplateAdvertiser.OnOffersFetchFinished += OnButton;
			if(mTemplateAdvertiser.IsOffersReady)
			{
				OnButton();
			}
			else
			{
				OffButton();
			}
		}
	}

	public void OnButton()
	{
		AnimButton.speed=1.0f;
		ButtonFlag=true;
		Button.isEnabled=true;
		CancelInvoke("OffMusic");
		TurnOffMusicForAdvertising.Instance.OnMusic();
	}

	public void OffButton()
	{
		// Speed 0 freezes the button animation in place.
		AnimButton.speed=0.0f;
		ButtonFlag=false;
		Button.isEnabled=false;
		// Music is stopped one second after disabling, while OnButton cancels that and restores it at once.
		Invoke("OffMusic", 1f);
	}
	
	void OffMusic()
	{
		TurnOffMusicForAdvertising.Instance.OffMusic();
	}

	public void OnDestroy()
	{
		if(this.mTemplateAdvertiser!=null)
		{
			this.mTemplateAdvertiser.OnOffersFetchStarted -= OffButton;
			this.mTemplateAdvertiser.OnOffersFetchFinished -= OnButton;
		}
	}
	
	void Awake()
	{
		Instance = this;
	}
}
