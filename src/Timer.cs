/*
 * Keeps the game clock that every PauseControll queue reads, and freezes gameplay on pause. time
 * advances in FixedUpdate only while Pause is false, so queued timers wait during a pause.
 * SetPause(true) snapshots the enabled Animators and all Rigidbodies under Init, disables those
 * animators, makes the bodies kinematic, hides perks and swaps StatusGame to Pause.
 * SetPause(false) reverses all of this from the same snapshot. Init is set in Start to the
 * CameraController's GameObject.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
	public static Timer Instance;
	public bool Pause;
	public float time;
    public GameObject Init;
	private Rigidbody[] mRigidbody;
	private Vector3[] mVelocities;
	private bool[] mKinematic;
	private Animator[] AnimComponents;
    private Animator[] ActiveAnimComponents;
    private GameStatus mGameStatusPrev = GameStatus.Start;

    public void SetPause(bool state)
	{
        // A pause while paused (the pause button over a tutorial) keeps the first one's snapshot and status.
        if (state && Pause) return;
        // The ready-steady-go sequence and the next-wave panel follow the pause too, the panel
        // only if one exists.
        GameStartController.Instance.SetPauseReadyStadyGo(state);
        if (PanelNextWaveController.Instance != null) 
		{
			PanelNextWaveController.Instance.SetPause(state);
		}
        Pause = state;

        if (state) 
		{
            // Only animators enabled at pause time are recorded, so resuming does not turn on ones
            // that were already off.
            AnimComponents = Init.GetComponentsInChildren<Animator>();
			mRigidbody = Init.GetComponentsInChildren<Rigidbody>();
			mVelocities = new Vector3[mRigidbody.Length];
			mKinematic = new bool[mRigidbody.Length];
            int count = 0;
            for (int i = 0; i < AnimComponents.Length; i++)
            {
                if (AnimComponents[i].enabled)
                {
                    count++;
                }
            }
            ActiveAnimComponents = new Animator[count];

            int j = 0;
            for(int i = 0; i < AnimComponents.Length; i++)
            {
				if (AnimComponents[i].enabled) 
                {
                    ActiveAnimComponents[j] = AnimComponents[i];
                    j++;
                }
            }
        }

        // Pausing disables each recorded animator and resuming enables it again, because enabled
        // equal to state means it still needs flipping. An animator already in the target state
        // only has its speed set to 1.
        for (int i = 0; i < ActiveAnimComponents.Length; i++)
        {
            if (ActiveAnimComponents[i].enabled == state)
            {
                ActiveAnimComponents[i].enabled = !state;
            } else 
            {
                ActiveAnimComponents[i].speed = 1;
            }
        }

        for (int i = 0; i < mRigidbody.Length; i++) 
		{
			if (state) 
			{
				// Velocities and kinematic flags are saved before going kinematic and restored on
				// resume, the flag first, as a kinematic body ignores a velocity.
				mVelocities[i] = mRigidbody[i].velocity;
				mKinematic[i] = mRigidbody[i].isKinematic;
			} else {
				mRigidbody[i].isKinematic = mKinematic[i];
				mRigidbody[i].velocity = mVelocities[i];
			}
            // Only pausing writes isKinematic here; resuming relies on the restore just above.
            if (state)
            {
                mRigidbody[i].isKinematic = state;
            }
        }

        if (state)
        {
            PerkHide();
            // The previous status is restored on resume.
            mGameStatusPrev = LevelGenerator.Instance.StatusGame;
            LevelGenerator.Instance.StatusGame = GameStatus.Pause;
        } else 
        {
            LevelGenerator.Instance.StatusGame = mGameStatusPrev;
        }
    }

    void PerkHide()
    {
        PerkManager[] managers = FindObjectsOfType<PerkManager>();
        for (int i = 0; i < managers.Length; i++)
        {
            managers[i].ChangeLayerToMin();
        }
    }


	void Awake () 
	{
		Instance = this;
    }

    void Start()
    {
        Init = FindObjectOfType<CameraController>().gameObject;
    }

    void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime equals the fixed step, so time grows by one physics
		// step per tick, for example 0.02 seconds at Unity's default rate.
		if (!Pause)
			time += Time.deltaTime;
	}

    void Update()
    {
        // Escape always calls ExitGame. It also opens the general dialog while the game is running
        // and not paused.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GUIController.Instance.ExitGame();
            if (Pause == false && LevelGenerator.Instance.StatusGame == GameStatus.Start)
            {
                GUIWrapper.Instance.CommandShowDialogGeneral.Execute();
            }
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Unity calls this when the app loses focus and again when it regains it. The dialog shows
        // on either call while play is running unpaused, and SlowLoader runs only on the resume
        // call.
        if (Pause == false && LevelGenerator.Instance.StatusGame == GameStatus.Start)
        {
            GUIWrapper.Instance.CommandShowDialogGeneral.Execute();
        }
        if (pause == false)
        {
            GUIController.Instance.SlowLoader();
        }
    }
}
