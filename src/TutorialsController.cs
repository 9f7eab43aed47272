/*
 * Decides when each in-game tutorial popup appears. Every tutorial has a boolean parameter in
 * GUIWrapper that stays true until that tutorial has been shown. A Show method checks the flag
 * and, while showing is allowed, schedules a delayed callback for this object through
 * TutorialPauseController. The callback runs the tutorial's GUIWrapper command, clears the flag so
 * later calls return early, and pauses the Timer. CancelAllInvoke drops pending callbacks and
 * blocks new ones until ActivateShowingTutorials is called.
 */
using UnityEngine;

public class TutorialsController : MonoBehaviour
{

    /// <summary>
    /// Set in Awake to the most recently awakened instance.
    /// </summary>
    public static TutorialsController Instance;

    public bool IsResetTutorials;
    /// <summary>
    /// Delay handed to InvokeTimer for most tutorials; the watch-out tutorial uses TimeShowWatchOut
    /// instead.
    /// </summary>
    public float DelayShowTutorials = 3f;
    private bool IsSubscribe;
    /// <summary>
    /// The ice tutorial is scheduled together with the panic-animals one, so with the defaults it
    /// comes 5 units after it (8 − 3).
    /// </summary>
    public float TimeDelayTutorialSmashDownTheIce = 8;
    public float TimeShowWatchOut = 1;

    /// <summary>
    /// Governs scheduling only; the GUIWrapper flags still decide whether a tutorial is due.
    /// </summary>
    private bool mShowTutorials = true;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        // Flags are reset only when IsResetTutorials is on; otherwise the stored flags are kept.
        if (IsResetTutorials)
        {
            ResetTutorials();
        }
    }

    public void ActivateShowingTutorials()
    {
        mShowTutorials = true;
    }

    public void CancelAllInvoke()
    {
        // Cancels the timers registered for this gameObject, then blocks new scheduling.
        TutorialPauseController.Instance.CancelInvokeTimer(gameObject);
        mShowTutorials = false;
    }

    public void TutorialSave()
    {
        // The save tutorial shows at once rather than being scheduled, and mShowTutorials does not
        // block it.
        if (!GUIWrapper.Instance.ParameterTutorialSave.ValueAsBoolean)
            return;

        GUIWrapper.Instance.CommandTutorialSaveShow.Execute();

        GUIWrapper.Instance.ParameterTutorialSave.Value = false;
        Timer.Instance.SetPause(true);
    }

    public void TutorialPanicAnimalsOrSmashDownTheIce()
    {
        // Only the panic-animals flag is tested here; the ice tutorial tests its own flag when its
        // timer fires.
        if (!GUIWrapper.Instance.ParameterTutorialPanicAnimals.ValueAsBoolean)
            return;
    
        if (mShowTutorials)
        {
            TutorialPauseController.Instance.InvokeTimer(gameObject, PanicAnimals, DelayShowTutorials);
            TutorialPauseController.Instance.InvokeTimer(gameObject, TutorialSmashDownTheIce,TimeDelayTutorialSmashDownTheIce);
        }
    }
    
    private void PanicAnimals()
    {
        GUIWrapper.Instance.CommandTutorialPanicAnimalsShow.Execute();

        GUIWrapper.Instance.ParameterTutorialPanicAnimals.Value = false;
        Timer.Instance.SetPause(true);
    }
    
    public void TutorialSmashDownTheIce()
    {
        // Checks its own flag because the schedule that reaches it tested a different one.
        if (!GUIWrapper.Instance.ParameterTutorialSmashDownTheIce.ValueAsBoolean)
            return;

        GUIWrapper.Instance.CommandTutorialSmashDownTheIce.Execute();
        
        GUIWrapper.Instance.ParameterTutorialSmashDownTheIce.Value = false;
        Timer.Instance.SetPause(true);
    }

    public void ShowFreeze()
    {
        if (!GUIWrapper.Instance.ParameterTutorialFreeze.ValueAsBoolean)
            return;
    
        if (mShowTutorials){
            TutorialPauseController.Instance.InvokeTimer(gameObject, ShowDelayedFreeze, DelayShowTutorials);
        }
    }

    private void ShowDelayedFreeze()
    {
        GUIWrapper.Instance.CommandFreeze.Execute();

        GUIWrapper.Instance.ParameterTutorialFreeze.Value = false;
        Timer.Instance.SetPause(true);
    }

    public void ShowDivert()
    {
        if (!GUIWrapper.Instance.ParameterTutorialDivert.ValueAsBoolean)
            return;
    
        if (mShowTutorials)
            {
                TutorialPauseController.Instance.InvokeTimer(gameObject, ShowDelayedDivert, DelayShowTutorials);
            }
    }

    private void ShowDelayedDivert()
    {
        GUIWrapper.Instance.CommandDivert.Execute();

        GUIWrapper.Instance.ParameterTutorialDivert.Value = false;
        Timer.Instance.SetPause(true);
    }
    
    public void ShowSkyNemesis()
    {
        if (!GUIWrapper.Instance.ParameterTutorialSkyNemesis.ValueAsBoolean)
            return;
    
        if (mShowTutorials)
            {
                TutorialPauseController.Instance.InvokeTimer(gameObject, ShowDelayedNemesis, DelayShowTutorials);
            }
    }

    private void ShowDelayedNemesis()
    {
        GUIWrapper.Instance.CommandSkyNemesis.Execute();

        GUIWrapper.Instance.ParameterTutorialSkyNemesis.Value = false;
        Timer.Instance.SetPause(true);
    }
    
    public void ShowLiberation()
    {
        if (!GUIWrapper.Instance.ParameterTutorialLiberation.ValueAsBoolean)
            return;
    
        if (mShowTutorials)
            {
                TutorialPauseController.Instance.InvokeTimer(gameObject, ShowDelayedLiberation, DelayShowTutorials);
            }
    }

    private void ShowDelayedLiberation()
    {
        GUIWrapper.Instance.CommandLiberation.Execute();

        GUIWrapper.Instance.ParameterTutorialLiberation.Value = false;
        Timer.Instance.SetPause(true);
    }

    public void ShowWatchOut()
    {
        if (!GUIWrapper.Instance.ParameterTutorialWatchOut.ValueAsBoolean)
            return;
        
        if (mShowTutorials)
        {
            // Uses TimeShowWatchOut, 1 by default, rather than DelayShowTutorials.
            TutorialPauseController.Instance.InvokeTimer(gameObject, ShowDelayedWatchOut, TimeShowWatchOut);
        }
    }

    private void ShowDelayedWatchOut()
    {
        GUIWrapper.Instance.CommandWatchOut.Execute();

        GUIWrapper.Instance.ParameterTutorialWatchOut.Value = false;
        Timer.Instance.SetPause(true);
    }

    public void ShowGreenPeace()
    {
        if (!GUIWrapper.Instance.ParameterTutorialGreenPeace.ValueAsBoolean)
            return;

        if (mShowTutorials)
        {
            TutorialPauseController.Instance.InvokeTimer(gameObject, ShowDelayedGreenPeace, DelayShowTutorials);
        }
    }

    private void ShowDelayedGreenPeace()
    {
        GUIWrapper.Instance.CommandGreenPeace.Execute();

        GUIWrapper.Instance.ParameterTutorialGreenPeace.Value = false;
        Timer.Instance.SetPause(true);
    }

    /// <summary>
    /// Sets all nine tutorial flags back to true, so each tutorial can show again.
    /// </summary>
    void ResetTutorials()
    {
        GUIWrapper.Instance.ParameterTutorialSave.Value = true;
        GUIWrapper.Instance.ParameterTutorialFreeze.Value = true;
        GUIWrapper.Instance.ParameterTutorialDivert.Value = true;
        GUIWrapper.Instance.ParameterTutorialSkyNemesis.Value = true;
        GUIWrapper.Instance.ParameterTutorialLiberation.Value = true;
        GUIWrapper.Instance.ParameterTutorialWatchOut.Value = true;
        GUIWrapper.Instance.ParameterTutorialGreenPeace.Value = true;
        GUIWrapper.Instance.ParameterTutorialPanicAnimals.Value = true;
        GUIWrapper.Instance.ParameterTutorialSmashDownTheIce.Value = true;
    }
}
