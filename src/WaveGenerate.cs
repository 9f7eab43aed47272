/*
 * Holds Inspector wave tables and a singleton that spawns bots from them on WavePauseController
 * timers. Init fixes the bot cap for the level and starts CheckStartWave. That method polls until
 * few enough bots remain, then schedules StartWave after the wave's delay and the banner five
 * seconds earlier. Each sub wave spawns one transport's bots and schedules the next; after the
 * last, control returns to CheckStartWave. Spawning stops once CountBotWasGenerate reaches
 * MaxBotCount.
 */
using UnityEngine;

[System.Serializable]
public class LevelWave
{
    
    /// <summary>
    /// Highest player level this entry covers; CheckCurrentLevelWave only moves forward through
    /// entries.
    /// </summary>
    public int MaxLevel;
    public float BotsNumberK;
	public Wave[] Wave;
}

[System.Serializable]
public class SubWave
{
	public string HashOfTransport;
	[Range(1, 10)]
	public int MinCountBots = 1;
	[Range(1, 20)]
	public int MaxCountBots = 1;
	[Range(1, 15)]
	public float DelayToNextSubWave =1f;
	
	/// <summary>
	/// The maximum is inclusive: MinCountBots 2 and MaxCountBots 4 yield 2, 3 or 4.
	/// </summary>
	public int GetRandomCountBots()
	{
		return Random.Range(MinCountBots, MaxCountBots+1);
	}
}

[System.Serializable]
public class Wave
{
	public SubWave[] SubWave;	
	/// <summary>
	/// The next wave waits until the estimated bots still in play are at or below this number.
	/// </summary>
	public int MinCountBotsBeforeNextWave;
	[Range(5f, 35f)]
	public float DelayBeforeThisWave = 5;
}

public class WaveGenerator : MonoBehaviour 
{
	public LevelWave[] LevelWave;
	[HideInInspector]
	public int CountBotFall;
	[HideInInspector]
	public int CountBotWasGenerate;
	[HideInInspector]
	public bool AllBotWasLanding;
	
	[HideInInspector]
	public int MaxBotCount;
	[HideInInspector]
	public int StartBotCount;
	
	
	private int CurentLevelWave;
	private int PreviousWave;
	private int CurentWave;
	private int CurentSubWave;
	private float DelayToNextSubWave;
	
	private static WaveGenerator instance;
	public static WaveGenerator Instance
	{
		get
		{
			if(instance == null) 
                instance = GameObject.FindObjectOfType<WaveGenerator>();
			return instance;  
		}
	}	
	
	private int mLevel;
	private float mAnimationNextWaveTime = 5.0f;
	
	public void Init()
	{
		WavePauseController.Instance.CancelInvokeTimer(gameObject);
		// CurentLevelWave is not reset here, so the chosen level entry carries over and can only
		// advance.
		MaxBotCount = GetMaxBotCount();
		StartBotCount = BotHunter.GetHunters().Count;
		CountBotFall = 0;
		CountBotWasGenerate = 0;
		// PreviousWave 1 against CurentWave 0 makes the first wave wave 0, with no random pick.
		PreviousWave = 1;
		CurentWave = 0;
		CurentSubWave = 0;
		DelayToNextSubWave = 0;
		AllBotWasLanding = false;
        CheckStartWave();	
	}

    private void DEbug()
    {
        Debug.LogError("CurentLevelWave " + CurentLevelWave + " CurentWave " + CurentWave + " CurentSubWave " + CurentSubWave
            + " mlevel " + mLevel + " Generate " + CountBotWasGenerate + " fall " + CountBotFall + " MAX " + MaxBotCount);
        Invoke("DEbug", 1.0f);
    }
	
	public void StartWave()
	{
        if (CountBotWasGenerate >= MaxBotCount)
		{
			WavePauseController.Instance.CancelInvokeTimer(gameObject);
			return;
		}
		
		WavePauseController.Instance.CancelInvokeTimer(gameObject);
		StartSubWave();
	}
	
	public int GetMaxBotCount()
	{
		CheckCurrentLevelWave();
		
		int maxBotCount;
		
		if (mLevel != 0)
		{
			// Level 3 with BotsNumberK 2.5 gives (int)7.5 = 7 bots.
			maxBotCount = (int)(mLevel * LevelWave[CurentLevelWave].BotsNumberK);
		}
		else
		{
			maxBotCount = (int)LevelWave[CurentLevelWave].BotsNumberK;
		}
		
		// A cap of zero or less spawns nothing, so AllBotWasLanding is set at once.
		if (maxBotCount <= 0)
		{
			AllBotWasLanding = true;	
		}
		
		return maxBotCount;
	}
	
	private void CheckCurrentLevelWave()
	{
		mLevel = GUIController.Instance.GetLevel();
		// Recurses past each entry whose MaxLevel is below the level, stopping at the last entry:
		// MaxLevels 5, 10, 20 and level 12 select index 2.
		if (mLevel > LevelWave[CurentLevelWave].MaxLevel)
		{
			if (CurentLevelWave == LevelWave.Length - 1)
				return;
			
			if (CurentLevelWave < LevelWave.Length - 1)
			{
				CurentLevelWave++;
				CheckCurrentLevelWave();
			}
		}
	}
	
	private void StartSubWave()
	{
		if (CountBotWasGenerate >= MaxBotCount)
		{
			WavePauseController.Instance.CancelInvokeTimer(gameObject);
			return;
		}
		
		InitTransport();
		DelayToNextSubWave = LevelWave[CurentLevelWave].Wave[CurentWave].SubWave[CurentSubWave].DelayToNextSubWave;
        CheckInvokeWave();
	}
	
	private void InitTransport()
	{		
		string HashOfGeneratedBot = LevelWave[CurentLevelWave].Wave[CurentWave].SubWave[CurentSubWave].HashOfTransport;		
		// Clamped to the remaining cap: cap 10, 8 generated and a roll of 4 give 2.
		int nextCountBots = LevelWave[CurentLevelWave].Wave[CurentWave].SubWave[CurentSubWave].GetRandomCountBots();
		//defense
		if (nextCountBots > MaxBotCount - CountBotWasGenerate)
			nextCountBots = MaxBotCount - CountBotWasGenerate;
		
		// With no victims nothing spawns or counts, yet the sub wave still advances.
		if (BotVictim.GetVictims().Count >= 1)
		{
			var wave = PoolManagerWave.Instance.GetObjectByHash(HashOfGeneratedBot) as IWaveGenerator;
			
			if (wave == null)
			{
				Debug.Log("Error");
				return;
			}
			
			wave.Generate(nextCountBots);
			CountBotWasGenerate += nextCountBots;
		}
	}
	
	private void CheckInvokeWave()
	{
		int SubWaveLenght = LevelWave[CurentLevelWave].Wave[CurentWave].SubWave.Length;
		
		if (CountBotWasGenerate < MaxBotCount && CurentSubWave < (SubWaveLenght-1))
		{
			CurentSubWave ++;
			WavePauseController.Instance.InvokeTimer(gameObject,StartSubWave,DelayToNextSubWave);
			return;
		}
		
		if (CountBotWasGenerate < MaxBotCount)
		{
			PreviousWave = CurentWave;			
			 CheckStartWave();
			return;
		}
	}
	
	private void CheckStartWave()
	{
		// Generated minus (fallen minus starting) estimates the bots in play: 6 generated, 5
		// fallen and 2 starting give 3.
		if ((CountBotWasGenerate - (CountBotFall - StartBotCount) <= LevelWave[CurentLevelWave].Wave[CurentWave].MinCountBotsBeforeNextWave))
		{
			// PreviousWave equals CurentWave only after a wave has finished, and that is when a
			// new random wave is picked.
			if (PreviousWave == CurentWave)
			{
				GetNextRandomWave();
			}
			
			CurentSubWave = 0;
			
			float Delay = LevelWave[CurentLevelWave].Wave[CurentWave].DelayBeforeThisWave;
			
			WavePauseController.Instance.InvokeTimer(gameObject,StartWave,Delay);
			
			if (CountBotWasGenerate < MaxBotCount)
			{
				// With the minimum DelayBeforeThisWave of 5, the banner shows at once.
				WavePauseController.Instance.InvokeTimer(gameObject,ShowNextWave,Delay-mAnimationNextWaveTime);
			}
			return;
		}
		else
		{
			WavePauseController.Instance.InvokeTimer(gameObject,CheckStartWave,0.6f);
		}
	}
	
	private void ShowNextWave()
	{
		PanelNextWaveController.Instance.StartNextWave();
	}
	
	private void GetNextRandomWave()
	{
		CurentWave = Random.Range(0,LevelWave[CurentLevelWave].Wave.Length);	
		
		// Rerolls until the wave differs from the previous one; a level entry with a single wave
		// keeps it.
		if (CurentWave == PreviousWave && LevelWave[CurentLevelWave].Wave.Length > 1)
		{			
			GetNextRandomWave();
		}
		
		return;
	}	
	
	void Awake()
	{
		// Keeps the first instance across scene loads and destroys the game object of any later
		// duplicate.
		if(instance == null || instance == this) 
		{
			instance = this;
			DontDestroyOnLoad(this);
		}
		else if(this != instance)
		{
			Destroy(gameObject);
		}	
	}
}
