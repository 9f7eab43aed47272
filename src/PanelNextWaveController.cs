/*
 * Plays and stops the next-wave panel animation by trigger, and freezes it during a pause by
 * setting the Animator speed to 0.
 */
using UnityEngine;

public class PanelNextWaveController : MonoBehaviour {

	public static PanelNextWaveController Instance;
	public Animator anim;
	private string mTrigger;

	void Awake()
	{
		Instance = this;
	}

	void Update () 
	{
		// The J and H keys start and stop the panel from the keyboard.
		if(Input.GetKeyDown(KeyCode.J))
		{
			StartNextWave();
		}

		if(Input.GetKeyDown(KeyCode.H))
		{
			StopNextWave();
		}
	}

	public void StartNextWave()
	{
		// Clearing a pending StopNextWave trigger keeps it from firing right after the new
		// NextWave.
		anim.ResetTrigger("StopNextWave");
		anim.SetTrigger("NextWave");
	}

	public void StopNextWave()
	{
		anim.SetTrigger("StopNextWave");
        // Stopping also drops the wave timers queued for WaveGenerator's GameObject.
        WavePauseController.Instance.CancelInvokeTimer(WaveGenerator.Instance.gameObject);
	}

	public void SetPause(bool value)
	{
		if(value == true)
		{
			anim.speed = 0;
		} else 
		{
			anim.speed = 1;
		}
	}
}
