/*
 * State machine for one perk button. Init moves straight to Empty, SetFullState arms a touch
 * handler, and a touch either starts the perk at once or, for target slots, enters Active so a
 * second tap can cancel. Perks report SetUsingState; SetDevastationState then uses up one charge
 * and restarts at Init. The owning manager's TargetActiveButton allows one active target slot per
 * manager.
 */
using UnityEngine;

public class PerkSlot : MonoBehaviour 
{
	#region Public vars
	public bool IsEmpty = true;
	public bool IsTargetType;							// Target или EnviromentType

	public int MaxCount = 1;
	public int Count;
	#region For animation
	public string PerkHash;
	#endregion
	public PerkSlotState State;
	public bool IsButtonActive;
	public PerkManager mPerkManager;

	public GameObject Shadow;
	#endregion

	#region Private vars
	private Animator mAnimator;
	private GameObject ActiveButton;
	private PerkGeneric perk;
	private TemplateParameter mParameterPerkTarget;
	private TemplateParameter mParameterPerkEnviroment;
	#region For animation
	private string mTrigger = string.Empty;
	#endregion
	#endregion

	#region URL
	public string URLParameterPerkTarget1 = "Parameter.PerkTarget";
	public string URLParameterPerkEnviroment1 = "Parameter.PerkEnviroment";
	#endregion

	public void SetInitState()
	{
		IsButtonActive = false;
		IsEmpty = true;
		mAnimator = gameObject.GetComponent<Animator>();
		#region For animation
		mTrigger = string.Empty;
		#endregion
		State = PerkSlotState.Init;
		SetEmptyState();
	}

	public void SetEmptyState()
	{
		if (State != PerkSlotState.Init)
			return;

		IsButtonActive = false;
		IsEmpty = true;
		State = PerkSlotState.Empty;
	}

	/// <summary>
	/// Plays the animation trigger named by PerkHash and subscribes OnTouchDown. It is accepted
	/// only from Empty or Active, so a repeated call while Full does not subscribe twice.
	/// </summary>
	public void SetFullState()
	{
		if (State != PerkSlotState.Empty && State != PerkSlotState.Active)
			return;
		IsButtonActive = false;
		IsEmpty = false;
		GetComponent<Animator>().SetTrigger(PerkHash);
		State = PerkSlotState.Full;
		InputController.Instance.OnTouchDown += OnTouchDown;
	}
	public void SetActiveState()
	{
		if (State != PerkSlotState.Full)
			return;
		IsButtonActive = true;
		IsEmpty = false;
		State = PerkSlotState.Active;
		ActiveStateProccess();
	}
	public void SetUsingState()
	{
		if (State != PerkSlotState.Active && State != PerkSlotState.Full)
			return;
		State = PerkSlotState.Using;
	}
	/// <summary>
	/// With Count 2, Count becomes 1, and the hash and its saved record stay for another use. At 0,
	/// the slot plays PerkWasUsed and drops the hash. In both cases the perk object is deactivated
	/// and the slot restarts at Init, which leaves it Empty.
	/// </summary>
	public void SetDevastationState()
	{
		if (State != PerkSlotState.Using)
			return;
		State = PerkSlotState.Devastation;
		InputController.Instance.OnTouchDown -= OnTouchDown;
		InputController.Instance.OnTouchDown -= OnActiveTouchDown;
		mPerkManager.TargetActiveButton = null;
		Count--;
		if (Count <= 0)
		{
			GetComponent<Animator>().SetTrigger("PerkWasUsed");
			PerksSaveController.Instance.RemoveFromMemoryPerk(PerkHash);
			PerkHash = string.Empty;
		}
		perk.gameObject.SetActive(false);
		perk = null;
		SetInitState();
	}
	void ActiveStateProccess()
	{
		InputController.Instance.OnTouchDown += OnActiveTouchDown;
	}
	public void Init()
	{
		SetInitState();
	}

	/// <summary>
	/// Adds another charge of the given hash up to MaxCount; calls beyond that are ignored.
	/// </summary>
	public void AddPerk(string hash)
	{
		if (Count < MaxCount)
		{
			PerkHash = hash;
			Count++;
		}
	}

	public void OnActiveTouchDown()
	{
		// Reacts only when this slot is the first touched object.
		if (InputController.ActiveObjects[0] != gameObject)
			return;
		SecondTap();
	}

	/// <summary>
	/// Cancels an active target slot: hides the perk, frees the manager's target button, replays
	/// the PerkHash animation and clears the global perks-active flag. It then returns to Full,
	/// which re-arms OnTouchDown.
	/// </summary>
	public void SecondTap()
	{
		if (perk.gameObject.activeSelf)
		{
			perk.gameObject.SetActive(false);
			InputController.Instance.OnTouchDown -= OnActiveTouchDown;
		}
		if (mPerkManager.TargetActiveButton != null)
		{
			mPerkManager.TargetActiveButton = null;
		}
		ChangeAnimation(PerkHash);
		if (Perks.Instance.IsPerksActive)
		{
			Perks.Instance.IsPerksActive = false;
		}
		IsButtonActive = false;
		ActiveButton = null;
		SetFullState();
	}

	public void OnTouchDown()
	{
		// Ignored until the game status is Start.
		if (LevelGenerator.Instance.StatusGame != GameStatus.Start)
			return;
        if (InputController.ActiveObjects[0] != gameObject)
            return;

		GetComponent<Animator>().SetTrigger("UsePerk");
		perk = PoolManagerPerk.Instance.GetObjectByHash(PerkHash) as PerkGeneric;

		if (IsTargetType)
		{
			// Tapping a second target slot cancels the first through SecondTap, so a manager keeps
			// one target slot active at a time.
			if (mPerkManager.TargetActiveButton == null)
			{
				mPerkManager.TargetActiveButton = this.gameObject;
			}
            else
            {
                mPerkManager.TargetActiveButton.GetComponent<PerkSlot>().SecondTap();
                mPerkManager.TargetActiveButton = this.gameObject;
            }

			#region Убирает слой для сбора льда при закрытом перк меню
			if (!perk.CanCrashIce)
				Perks.Instance.IsPerksActive = true;
			#endregion
			SetActiveState();
			InputController.Instance.OnTouchDown -= OnTouchDown;
		}
		// Both kinds of slot hand themselves to the perk and stop listening for this first tap.
		perk.Init(this);
		InputController.Instance.OnTouchDown -= OnTouchDown;
	}

	public void CleanSlot()
	{
		SetDevastationState();
	}

	public void HideLayerInMarket()
	{
		Shadow.GetComponent<Animator>().ResetTrigger("HideShadow");
		Shadow.GetComponent<Animator>().SetTrigger("ShowShadow");
	}

	public void ShowInMarket()
	{
		Shadow.GetComponent<Animator>().ResetTrigger("ShowShadow");
		Shadow.GetComponent<Animator>().SetTrigger("HideShadow");
	}

	void OnEnable()
	{
		Init();
	}
	/// <summary>
	/// Skips a trigger equal to the last one set, and resets the previous trigger first so the two
	/// cannot stay queued together.
	/// </summary>
	private void ChangeAnimation(string nameTrigger)
	{
		if (nameTrigger == mTrigger)
			return;

		if (mTrigger != string.Empty)
		{
			mAnimator.ResetTrigger(mTrigger);
		}
		mAnimator.SetTrigger(nameTrigger);
		mTrigger = nameTrigger;
	}
}
