/*
 * Keeps the sardine total in GUIWrapper's ParameterTotalSardins and animates the bonus added at
 * the end of a level. CollectInformation lists each victim's bonus and records the final total.
 * Counter then starts a timer chain through OtherPauseController: DelayCounter takes the last
 * bonus from the list, and DelayPulsation lets FixedUpdate step the total toward that target while
 * the label pulses. SkipCounter cancels the chain and jumps to the final total, and
 * SetTotalSardins clamps every write to the range 0 to MaxCountSardinesInGame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoresController : MonoBehaviour 
{
	
	public static ScoresController Instance;
	public bool ResetSardines; // For testing
	public int MaxCountForСalculation = 10;
	public float DelayForAccruals = 1f; 
	public GameObject LabelSardinesDialogWin;
	
	/// <summary>
	/// Bonuses still to count, one per victim; DelayCounter takes them from the end.
	/// </summary>
	private List<int> mCountsSardines = new List<int>();
	private int mFullBonusScores;
	/// <summary>
	/// mCurrentBonus picks the FixedUpdate step size, and mFullSardines is the total that stepping
	/// stops at.
	/// </summary>
	private int mCurrentBonus;
	private int mFullSardines;
	/// <summary>
	/// Set by DelayPulsation and cleared once FixedUpdate reaches mFullSardines or SkipCounter
	/// runs.
	/// </summary>
	private bool mIsCounter = false;


	private float mPulsationValue = 1f;
	public float SpeedPulsationLabel = 0.04f;
	public float SizePulsation = 1.5f;
	public float SpeedInvokePulsation = 0.01f;
	private bool mIsPulsation = true;


	public int MaxCountSardinesInGame = 2000000000;
	public float StartCounterSardines = 1.5f;
	public float DelayCounterVictims = 0.3f;
	
	void Awake()
	{
		Instance = this;
	}

	public void Init()
	{
		if(ResetSardines)
			GUIWrapper.Instance.ParameterTotalSardins.Value = 0;
	}

	public void AddSardinesForObstacles(int count)
    {
        SetTotalSardins(GetTotalSardins() + count);
		AudioController.Instance.PlayAudio("Scores");
    }

	public void AddSardinesForPouchers(int count)
    {
        SetTotalSardins(GetTotalSardins() + count);
		AudioController.Instance.PlayAudio("Scores");
    }




	//ACCRUAL BONUS SCORES

	private void InitCounter()
	{
		mFullBonusScores = 0;
		mCountsSardines.Clear();
	}
	
	public void CollectInformation()
	{
		int bonusSardines = 0;
		InitCounter();        
		for (int i = 0; i < BotVictim.GetVictims().Count; i++)
		{
			mCountsSardines.Add(BotVictim.GetVictims()[i].BonusLevelForSardines);
		}

		for (int i = 0; i < mCountsSardines.Count; i++)
		{
			bonusSardines += mCountsSardines[i];
		}

		// Final total after all bonuses, used by SkipCounter; bonuses of 5 and 20 on a total of
		// 100 give 125.
		mFullBonusScores = GetTotalSardins() + bonusSardines;
	}
	
	public void Counter()
	{
        OtherPauseController.Instance.InvokeTimer(this.gameObject, DelayCounter, StartCounterSardines);
		GUIWrapper.Instance.ParameterCountVictimLast.Value = 0;
	}
	
	private void  DelayCounter()
	{
		// An empty list ends the chain; otherwise each victim raises the shown victim count by one
		// and the method reschedules itself after DelayForAccruals.
		if(mCountsSardines.Count > 0)
		{	
			GUIWrapper.Instance.ParameterCountVictimLast.Value = GUIWrapper.Instance.ParameterCountVictimLast.ValueAsInteger + 1;
			mFullSardines = GetTotalSardins() + mCountsSardines[mCountsSardines.Count - 1];
			mCurrentBonus = mCountsSardines[mCountsSardines.Count - 1];
			mCountsSardines.RemoveAt(mCountsSardines.Count - 1);
            OtherPauseController.Instance.InvokeTimer(this.gameObject, DelayPulsation, DelayCounterVictims);
            OtherPauseController.Instance.InvokeTimer(this.gameObject, DelayCounter, DelayForAccruals);
        }
	}
	
	private void FixedUpdate()
	{
		
		if(mIsCounter)
		{
			// Steps by MaxCountForСalculation when the bonus exceeds it, otherwise by 1; with
			// bonus 35 and limit 10 that is 10 per tick up to 150, then the last step sets the
			// target, 155.
			int nextTotal = GetTotalSardins() + PartitionOf(mCurrentBonus);
			if(nextTotal > mFullSardines)
			{
				SetTotalSardins(mFullSardines);
				mIsCounter = false;
			}
			else
			{
				SetTotalSardins(nextTotal);
			}
		}
	}

	private void DelayPulsation()
	{
		mIsCounter = true;
		Pulsation();
		AudioController.Instance.PlayAudio("Scores");
	}
	
	public void SkipCounter()
	{
        OtherPauseController.Instance.CancelInvokeTimer(this.gameObject);
		mIsCounter = false;

        // A zero final total means nothing to apply, so the current total is left as it is.
        if (mFullBonusScores == 0)
            return;

		SetTotalSardins(mFullBonusScores);
	}
	

	/// <summary>
	/// Grows the label scale by SpeedPulsationLabel per call until it passes SizePulsation, then
	/// shrinks it until below 1, resets it to 1 and stops; with 0.04 and 1.5 it turns after
	/// reaching 1.52. Invoke calls it by name every SpeedInvokePulsation seconds.
	/// </summary>
	private void Pulsation()
	{
		if(mIsPulsation)
		{
			mPulsationValue += SpeedPulsationLabel;
			LabelSardinesDialogWin.transform.localScale = new Vector3(mPulsationValue, mPulsationValue, 1);
			
			if(mPulsationValue > SizePulsation)
			{
				mIsPulsation = false;
			}
		}
		
		if(!mIsPulsation)
		{
			mPulsationValue -= SpeedPulsationLabel;
			LabelSardinesDialogWin.transform.localScale = new Vector3(mPulsationValue, mPulsationValue, 1);
			
			if(mPulsationValue < 1)
			{
				LabelSardinesDialogWin.transform.localScale = new Vector3(1f , 1f , 1f);
				mIsPulsation = true;
				return;
			}
		}

		Invoke("Pulsation", SpeedInvokePulsation);
    }
	
	/// <summary>
	/// Strictly greater: a bonus of exactly 10 with the default limit steps by 1.
	/// </summary>
	private int PartitionOf(int value)
	{	
		if(value > MaxCountForСalculation)
		{
			return MaxCountForСalculation;
		}
		else
		{
			return 1;
		}
	}
	
	/// <summary>
	/// Subtracts without clamping; a negative result is reset to 0 on the next GetTotalSardins.
	/// </summary>
	public void TakeSardines(int valve)
	{
		GUIWrapper.Instance.ParameterTotalSardins.Value = GUIWrapper.Instance.ParameterTotalSardins.ValueAsInteger - valve;
	}
	
	/// <summary>
	/// Writes 0 back to the parameter when it is negative before returning it.
	/// </summary>
	public int GetTotalSardins()
	{
		if(GUIWrapper.Instance.ParameterTotalSardins.ValueAsInteger < 0)
		{
			GUIWrapper.Instance.ParameterTotalSardins.Value = 0;
		}
		
		return GUIWrapper.Instance.ParameterTotalSardins.ValueAsInteger;
	}
	
	public void SetTotalSardins(int value)
	{
		if(value > MaxCountSardinesInGame)
		{
			value = MaxCountSardinesInGame;
		}
		
		if(value < 0)
		{
			GUIWrapper.Instance.ParameterTotalSardins.Value = 0;
		}
		else
		{
			GUIWrapper.Instance.ParameterTotalSardins.Value = value;
		}
	}
}
