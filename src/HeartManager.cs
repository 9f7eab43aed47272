/*
 * Shows a countdown panel while a heart slider is below full. Start looks up the TemplateTimer
 * named TimerName, shows or hides the panel from the slider's value, and attaches a TimerAnimator
 * that writes the timer to OutputLabel. OnChange hides the panel at 1, and resets the timer and
 * shows the panel the moment the value drops from 1.
 */
using UnityEngine;

public class HeartManager : MonoBehaviour
{
    public UISlider HeartSlider;
    public UILabel OutputLabel;
    public UIPanel TimerPanel;
    public string TimerName;

    private TemplateTimer mTimer;
    private float mSliderLastValue;
    private TimerAnimator mTimerAnimator;

    void Start()
    {
        mTimer = TemplateRoot.Instance.FindTemplate<TemplateTimer>(TimerName);
        // A wrong name only logs an error; mTimer stays null, and the Reset call in OnChange would
        // then fail when the value drops from 1.
        if(mTimer == null)
        {
            Debug.LogErrorFormat("HeartManager - incorect timer name '{0}'", TimerName);
        }

        if (HeartSlider.value == 1)
        {
            TimerPanel.gameObject.SetActive(false);
        }
        else
        {
            TimerPanel.gameObject.SetActive(true);
        }

        mSliderLastValue = HeartSlider.value;

        EventDelegate.Add(HeartSlider.onChange, OnChange);

        mTimerAnimator = this.gameObject.AddComponent<TimerAnimator>();
        mTimerAnimator.Initialize(OutputLabel, mTimer);
    }


    private void OnChange()
    {
        if (HeartSlider.value == 1)
        {
            TimerPanel.gameObject.SetActive(false);
        }
        else if (mSliderLastValue == 1)
        {
            mTimer.Reset();
            TimerPanel.gameObject.SetActive(true);
           
        }
        mSliderLastValue = HeartSlider.value;
    }
}
