/*
 * Runs its child TemplateTimerAction templates in turn, one per firing, and keeps the next firing
 * time and the current action's name in a TemplateStorage so the cycle survives restarts. OnSetup
 * parses start, period, an optional reset and the auto flag, restores or generates the firing
 * time, and loads the actions. Run fires by hand once the stored time has passed. In auto mode,
 * SetAuto catches up on firings missed while away and chains AutoRun through Invoke, and it is
 * recomputed whenever focus returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TemplateTimer : TemplateBase
{
    /// <summary>
    /// Maximum iteration count for auto run
    /// </summary>
	private const int MAX_AUTO_ITERATION_COUNT = 32;
	
    /// <summary>
    /// Storage reference
    /// </summary>
    private TemplateStorage mStorage;
    
    /// <summary>
    /// Start of the timer
    /// </summary>
    private TimeSpan mStart;
    
    /// <summary>
    /// Period of the timer
    /// </summary>
    private TimeSpan mPeriod;
    
    /// <summary>
    /// Reset time
    /// </summary>
    private TimeSpan? mReset;
    
    /// <summary>
    /// Enables offline time calculation
    /// </summary>
    private bool mAuto;
    
    /// <summary>
    /// Current time
    /// </summary>
    private DateTime mTime;
    
    /// <summary>
    /// TemplateAction containers
    /// </summary>
    private List<TemplateTimerAction> mActions = new List<TemplateTimerAction>();
    
    /// <summary>
    /// Current action
    /// </summary>
    private TemplateTimerAction mCurrentAction;
    
    public TemplateTimer()
    {
    }

	/// <summary>
	/// Storage is resolved first because SetTime and LoadActions read and write it. A missing or
	/// invalid start or period stays at TimeSpan.Zero.
	/// </summary>
	public override void OnSetup(UTXmlParser.Tag tag)
	{
		// setup storage
		var storage = Tag.FindAttribute("storage");
		if (storage != null)
		{
			mStorage = TemplateRoot.Instance.FindTemplate<TemplateStorage>(storage.Value);
			if (mStorage == null)
			{
				Debug.LogError("TemplateTimer - please specify correct parameter: storage");
			}
		}
		else
		{
			Debug.LogError("TemplateTimer - parameter reqired: storage");
		}

		// setup start
		var start = Tag.FindAttribute("start");
		if (start != null)
		{
			// TimeSpan text such as "01:30:00" means 1.5 hours, and "1.00:00:00" means one day.
			if(TimeSpan.TryParse(start.Value, out mStart) == false)
			{
				Debug.LogError("TemplateTimer - please specify correct parameter: start");
			}
		}
		else
		{
			Debug.LogError("TemplateTimer - parameter reqired: start");
		}

		var period = Tag.FindAttribute("period");
		if (period != null)
		{
			if(TimeSpan.TryParse(period.Value, out mPeriod) == false)
			{
				Debug.LogError("TemplateTimer - please specify correct parameter: period");
			}
		}
		else
		{
			Debug.LogError("TemplateTimer - parameter reqired: period");
		}

		var reset = Tag.FindAttribute("reset");
		if (reset != null)
		{
			TimeSpan resetValue;
			if(TimeSpan.TryParse(reset.Value, out resetValue) == false)
			{
				Debug.LogError("TemplateTimer - please specify correct parameter: reset");
			}
			else
			{
				// mReset stays null when absent or unparsable, which turns off the restart branch
				// in Run.
				mReset = resetValue;
			}
		}

		var auto = Tag.FindAttribute("auto");
		if (auto != null)
		{
			if(!auto.Value.IsBoolean())
			{
				Debug.LogError("TemplateTimer - please specify correct parameter: auto");
			}
			else
			{
				mAuto = auto.Value.AsBoolean().Value;
			}
		}

		SetTime();
		
		LoadActions();
	}

	public override void OnStart()
	{
		// Deferred one frame, so the handlers subscribed after the template tree starts get the
		// replayed actions.
		Invoke("SetAuto", 0f);
	}

    public TemplateStorage Storage
    {
        get
        {
            return mStorage;
        }
    }
	
	public void Run()
	{
		DateTime now = DateTime.UtcNow;
        // The stored time is the next firing time. Once more than the reset interval has passed
        // since it, the sequence restarts from the first action.
        if (mReset != null && now > mTime + mReset)
        {
            mCurrentAction = mActions.FirstOrDefault();
            SetTime(now + mPeriod);
            RunNextAction();
        }
        else if (now > mTime)
		{
			// The next firing is counted from the call and not from the stored time: with a 1h
			// period, a stored 10:00 and a call at 10:20, the next firing is 11:20.
			SetTime(now + mPeriod);
			RunNextAction();
		}
	}
	
	public void SetActivity(string actionName, bool isActive)
	{
		// Inactive actions stay in the list, and RunNextAction skips them.
		var action = mActions.Where(a => a.name == actionName).FirstOrDefault();
		if (action == null)
		{
			Debug.LogErrorFormat("TemplateTimer.SetActivity - action is not found: {0}", actionName);
		}
		else
		{
			action.IsActive = isActive;
		}
	}
	
	/// <summary>
	/// Pushes the next firing a full period from now, and in auto mode restarts the AutoRun
	/// countdown; the current action is unchanged.
	/// </summary>
	public void Reset()
	{
		DateTime now = DateTime.UtcNow;
		SetTime(now + mPeriod);
		AutoReset();
	}
	
	/// <summary>
	/// For a game object named "Daily", the keys are "Timer.Daily", "Timer.Daily.Time" and
	/// "Timer.Daily.Action".
	/// </summary>
	public string StorageName
	{
		get
		{
			return string.Join(".", new string[]
				{
					"Timer",
					gameObject.name,
				});
		}
	}
	
	public string StorageNameTime
	{
		get
		{
			return string.Join(".", new string[]
				{
					StorageName,
					"Time",
				});
		}
	}
	
	public string StorageNameAction
	{
		get
		{
			return string.Join(".", new string[]
				{
					StorageName,
					"Action",
				});
		}
	}
	
	public DateTime Time
	{
		get{ return mTime; }
	}
	
	private void SetTime()
	{
		if(mStorage.HasKey(StorageNameTime))
		{
			// On a parse failure, TryParse leaves mTime at DateTime.MinValue, so the timer is due
			// at once.
			if(DateTime.TryParse((string)mStorage.GetValue(StorageNameTime), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out mTime) == false)
			{
				Debug.LogError("TemplateTimer.SetTime - not possible to restore Time");
			}

			Debug.LogFormat("TemplateTimer.SetTime - time is loaded from storage: {0}", mTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
		else
		{
			var now = DateTime.UtcNow;
			// First launch: with start "00:10:00", the first firing is ten minutes after now.
			mTime = now + mStart;
			// The invariant general format stores whole seconds without a time zone, and parsing
			// reads the same clock value back.
			mStorage.SetValue(StorageNameTime, mTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
			Debug.LogFormat("TemplateTimer.SetTime - time is generated: {0}", mTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		Debug.LogFormat("TemplateTimer.SetTime - current time is: {0}", mTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}
	
	private void SetTime(DateTime time)
	{
		mTime = time;
		mStorage.SetValue(StorageNameTime, mTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
		Debug.LogFormat("TemplateTimer.SetTime() - current time is: {0}", mTime.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}
	
	private void LoadActions()
	{
		// Template order fixes the run order.
		mActions.AddRange(this.FindAllTemplates<TemplateTimerAction>());
		
        if (mStorage.HasKey(StorageNameAction))
        {
            var currentActionName = (string)mStorage.GetValue(StorageNameAction);
            mCurrentAction = mActions.Where(a => a.name == currentActionName).FirstOrDefault();
            if (mCurrentAction == null)
            {
                // A saved name that no longer matches an action falls back to the first action.
                mCurrentAction = mActions.FirstOrDefault();
                Debug.LogFormat("TemplateTimer.LoadActions - coulnd't find action: {0}", gameObject.name);
            }
            if (mCurrentAction == null)
            {
                Debug.LogErrorFormat("TemplateTimer.LoadActions - coulnd't find default action: {0}", gameObject.name);
            }
        }
        else
        {
            mCurrentAction = mActions.FirstOrDefault();
            if (mCurrentAction == null)
            {
                Debug.LogErrorFormat("TemplateTimer.LoadActions - coulnd't find default action: {0}", gameObject.name);
            }
        }
	}
	
	/// <summary>
	/// Runs the first active action at or after the current one, wrapping past the end, then stores
	/// the next active one as current. With A, B (inactive) and C and current A, it runs A and then
	/// C becomes current; from C, the search wraps to A.
	/// </summary>
	private void RunNextAction()
	{
		var currentIndex = FindFirstActiveIndex(mActions, mActions.IndexOf(mCurrentAction));
		if (!currentIndex.HasValue)
		{
			Debug.LogFormat("TemplateTimer.RunNextAction - there is no active actions: {0}", gameObject.name);
			return;
		}

		mActions[currentIndex.Value].Run();

		var nextIndex = FindFirstActiveIndex(mActions, currentIndex.Value + 1);
		if (!nextIndex.HasValue)
		{
			Debug.LogFormat("TemplateTimer.RunNextAction - there is no next actions: {0}", gameObject.name);
			return;
		}

		mCurrentAction = mActions[nextIndex.Value];
		mStorage.SetValue(StorageNameAction, mCurrentAction.name);
	}

	/// <summary>
	/// Scans each slot once, starting at statingIndex (an index past the end starts at 0) and
	/// wrapping to 0. After a full scan, index is back at the start, so the final check returns
	/// null when no action is active.
	/// </summary>
	private static int? FindFirstActiveIndex(List<TemplateTimerAction> actions, int statingIndex)
	{
		if (actions.Count == 0)
		{
			return null;
		}

		var index = statingIndex;
		if (index >= actions.Count)
		{
			index = 0;
		}

		for (int i = 0; i < actions.Count; i++)
		{
			if (actions[index].IsActive)
			{
				return index;
			}

			++index;
			if (index >= actions.Count)
			{
				index = 0;
			}
		}

		if (!actions[index].IsActive)
		{
			return null;
		}

		return index;
	}

	private void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus)
		{
			// Cancelling first keeps only one AutoRun chain alive after SetAuto schedules a new
			// one.
			CancelInvoke("AutoRun");
			SetAuto();
		}
	}

	private void SetAuto()
	{
		if (mAuto)
		{
			var now = DateTime.UtcNow;
			if (now > mTime)
			{
				var timeDiff = now - mTime;
				var iterationCount = MAX_AUTO_ITERATION_COUNT;
				// One action per firing time passed offline; with a period of 1h and the firing 3.5h
				// gone, four actions run and the next firing is 0.5h away.
				while (timeDiff >= TimeSpan.Zero)
				{
					RunNextAction();
					timeDiff -= mPeriod;
					// The counter lets at most 33 actions run; after that the remainder is
					// dropped, and the next firing is now.
					if (--iterationCount < 0)
					{
						timeDiff = TimeSpan.Zero;
						break;
					}
				}
				// The remainder is now zero or negative; its negation is added to now as the next
				// firing time and used for the invoke delay.
				SetTime(now - timeDiff);
				Invoke("AutoRun", (float)-timeDiff.TotalSeconds);
			}
			else
			{
				// Not yet due, so AutoRun waits for the remaining time; a firing 90s away gives a
				// 90s delay.
				var timeDiff = mTime - now;
				Invoke("AutoRun", (float)timeDiff.TotalSeconds);
			}
		}
	}
	
	private void AutoRun()
	{
		var now = DateTime.UtcNow;
		SetTime(now + mPeriod);
		RunNextAction();

		// AutoRun reschedules itself each period until CancelInvoke stops it.
		Invoke("AutoRun", (float)mPeriod.TotalSeconds);
	}
	
	private void AutoReset()
	{
		if (mAuto)
		{
			// Cancelling before re-invoking leaves a single pending AutoRun, timed a full period
			// after the reset.
			CancelInvoke("AutoRun");
			Invoke("AutoRun", (float)mPeriod.TotalSeconds);
		}
	}
}
