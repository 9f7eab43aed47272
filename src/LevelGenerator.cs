/*
 * Runs a level's lifecycle: it starts, restarts and advances levels, picks the spawn data for the
 * current level, and polls for win and loss. Every entry point cancels pending Invokes, raises
 * OnNextLevel, reruns Init and resets BotCatchController. Init reinitialises the pools and
 * generators and then starts two self-rescheduling checks, one for loss and one for win, each
 * repeating after Lib.RandomizeTimer(0.2f) seconds until its condition holds. Spawn counts come
 * from the first LevelGenerationData whose ToLevel is at least the current GUI level. StatusGame
 * is shared with Timer, which swaps it to Pause and back.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
	public GameStatus StatusGame;

	public delegate void EventHandler();
	public event EventHandler OnNextLevel;
	public event EventHandler OnLoose;
	public event EventHandler OnWin;

	public GameObject Helicopter;

	public static LevelGenerator Instance;
	public LevelGenerationData[] LevelsGenerationData;

	public void SetNextLevel()
	{
		// Stops the previous level's status polls and happy-sound loops before Init starts new
		// ones.
		CancelInvoke();

		// OnNextLevel is raised without a null check, so at least one handler must be subscribed.
		// The same holds for OnLoose and OnWin.
		OnNextLevel();
        Init();
		StatusGame = GameStatus.Start;
        BotCatchController.Instance.ResetProces();
	}

	public void LoadLevel(int level)
	{
		CancelInvoke();

		OnNextLevel();
		// Negative levels become 0. Any other value goes to GUIController unchanged.
		if (level < 0) 
		{
			level = 0;
		}
		GUIController.Instance.SetLevel(level);
		Init();
		StatusGame = GameStatus.Start;
        BotCatchController.Instance.ResetProces();
	}

	public void RestartLevel()
	{
        CancelInvoke();
        
		OnNextLevel();
		Init();
		StatusGame = GameStatus.Start;
        BotCatchController.Instance.ResetProces();
	}

    public void RestartGame()
    {
        CancelInvoke();

        OnNextLevel();
        // Restarting the game puts the GUI level back to 1 before Init reads it through
        // GetLevelObjectData.
        GUIController.Instance.SetLevel(1);
        Init();
        StatusGame = GameStatus.Start;
        BotCatchController.Instance.ResetProces();
    }

	public int GetPrefabsPoolCount(string hash)
	{
		return GetPrefabsPoolCountByHash(hash, GetLevelObjectData());
	}

	public int GetPrefabsRandomCount(string hash)
	{
		return GetPrefabsRandomCountByHash(hash, GetLevelObjectData());
	}

	public int GetNodecount()
	{
		return GetLevelObjectData().NodeCount;
	}

	public void Init()
	{
		// Setting Start before the checks keeps CheckStatusLoose from returning at once on a Win
		// left over from the previous level.
		StatusGame = GameStatus.Start;
		PoolsInit.Instance.Init();
		EnvironmentGenerator.Instance.Init();
		CameraController.Instance.Init();
		BotsGenerator.Instance.Init();
		InputController.Instance.Init();
		WaveGenerator.Instance.Init();
		CheckStatusLoose();
		CheckStatusWinProccess();
	}

	/// <summary>
	/// A loss means no victims remain and the pooled object "RescueHelicopter 2" is not active.
	/// Otherwise the check runs again after Lib.RandomizeTimer(0.2f). Once the status is Win, it
	/// returns without rescheduling, which ends loss polling.
	/// </summary>
	private void CheckStatusLoose()
	{
		if (StatusGame == GameStatus.Win) {
			return;
		}
		bool helicopterStatus = PoolManagerHelicopter.Instance.IsObjectActiveByHash("RescueHelicopter 2");

		List<BotVictim> victims = BotVictim.GetVictims();
		if (victims.Count == 0 && !helicopterStatus) {
			GUIWrapper.Instance.CommandHidePanelClient.Execute();
			Loose();
			StatusGame = GameStatus.Loose;

		} else {
			Invoke("CheckStatusLoose", Lib.RandomizeTimer(0.2f));
		}
	}

    private void Loose()
    {
        ResetPerksActivity();
        OnLoose();
        PlaySoundLoose();
    }

    /// <summary>
    /// Plays one poacher laugh, chosen 50/50 because integer Random.Range(0, 2) yields 0 or 1. It
    /// plays only if some hunter is not in Fall, and the break keeps it to one sound.
    /// </summary>
    private void PlaySoundLoose()
    {        
        for (int i = 0; i < BotHunter.GetHunters().Count; i++)
        {
            BotHunter bot = BotHunter.GetHunters()[i];
            if (bot.mState != HunterStates.Fall)
            {
                if (BotHunter.GetHunters().Count > 0)
                {
                    if (Random.Range(0, 2) == 0)
                    {
                        AudioController.Instance.PlayAudio("PoacherHappy");
                    }
                    else
                    {
                        AudioController.Instance.PlayAudio("PoacherHappy2");
                    }
                }
                break;
            }
        }
    }

	/// <summary>
	/// Win needs all bots landed, no loss, status Start, no hunters, the helicopter inactive and at
	/// least one victim not in Fall. For example, with victims [Fall, Fall] there is no win and
	/// polling goes on.
	/// </summary>
	private void CheckStatusWin()
	{
		if (!WaveGenerator.Instance.AllBotWasLanding) 
		{
            CheckStatusWinProccess();
			return;
		}

		// After a loss this poll keeps rescheduling itself until CancelInvoke stops it.
		if (StatusGame == GameStatus.Loose) 
		{
            CheckStatusWinProccess();
			return;
		}

		bool helicopterStatus = PoolManagerHelicopter.Instance.IsObjectActiveByHash("RescueHelicopter 2");

		List<BotVictim> victims = BotVictim.GetVictims();
		if (StatusGame == GameStatus.Start && BotHunter.GetHunters().Count == 0 && victims.Count > 0 && !helicopterStatus) 
		{
			for(int i=0;i<victims.Count;i++)
			{
				if(victims[i].mState!=VictimStates.Fall)
				{
					StatusGame = GameStatus.Win;
					break;
				}
			}
		}
			
		// On a win the poll is not rescheduled. Perks are hidden, OnWin fires, the client panel
		// hides, scores are collected and the victim sounds start.
		if (StatusGame == GameStatus.Win) 
		{
			ResetPerksActivity();
            OnWin();
            GUIWrapper.Instance.CommandHidePanelClient.Execute();
            ScoresController.Instance.CollectInformation();
            PlayWinSound();
		} else 
		{
            CheckStatusWinProccess();
		}
	}

    /// <summary>
    /// Unity Invoke runs on scaled game time, not on Timer.time, so Timer's pause does not hold
    /// these checks back.
    /// </summary>
    void CheckStatusWinProccess()
    {
        Invoke("CheckStatusWin", Lib.RandomizeTimer(0.2f));
    }

    /// <summary>
    /// Starts a happy-sound loop for each victim not in Fall, and bears use the fox sound. Several
    /// victims of one kind start overlapping loops with the same method name. CancelInvoke by that
    /// name stops all of them.
    /// </summary>
    private void PlayWinSound()
    {
        for (int i = 0; i < BotVictim.GetVictims().Count; i++)
        {
            BotVictim victim = BotVictim.GetVictims()[i];
            if (victim.mState != VictimStates.Fall)
            {
                if (BotVictim.GetVictims().Count > 0)
                {
                    if (victim is BotVictimBear)
                    {
                        PlaySoundFox();
                    }
                    if (victim is BotVictimFox)
                    {
                        PlaySoundFox();
                    }
                    if (victim is BotVictimPinguin)
                    {
                        PlaySoundPenguin();
                    }
                    if (victim is BotVictimSeal)
                    {
                        PlaySoundSael();
                    }
                }
            }
        }
    }

    private void PlaySoundFox()
    {
        AudioController.Instance.PlayAudio("ArcticFoxHappy");
        // Integer Random.Range(1, 3) yields 1 or 2, so the sound repeats every 1 or 2 seconds
        // until cancelled.
        Invoke("PlaySoundFox", Random.Range(1, 3));
    }

    private void PlaySoundPenguin()
    {
        AudioController.Instance.PlayAudio("PenguinHappy");
        Invoke("PlaySoundPenguin", Random.Range(1, 3));
    }

    private void PlaySoundSael()
    {
        AudioController.Instance.PlayAudio("SealHappy");
        Invoke("PlaySoundSael", Random.Range(1, 3));
    }

    public void CancelPlayHappyVictim()
    {
        CancelInvoke("PlaySoundFox");
        CancelInvoke("PlaySoundPenguin");
        CancelInvoke("PlaySoundSael");
    }

    public void ResetPerksActivity()
    {
		// The first pass hides every PerkManager. The second pass, after a fresh lookup, resets
		// slot activity.
		PerkManager[] managers = FindObjectsOfType<PerkManager>();
		for(int i=0;i<managers.Length;i++)
		{
			managers[i].SetHideState();
		}

		managers = FindObjectsOfType<PerkManager>();
		for(int i=0;i<managers.Length;i++)
		{
			managers[i].ResetSlotActivity();
		}
    }

	/// <summary>
	/// Returns CountPool of the first entry whose Hash matches. Null level data, an empty hash or
	/// no match all give 0.
	/// </summary>
	int GetPrefabsPoolCountByHash(string hash,LevelGenerationData levelData)
	{
		if (levelData == null) {
			return 0;
		}

		for (int i = 0; i < levelData.Objects.Length; i++) {
			if (levelData.Objects [i].Hash == hash && hash != string.Empty) {
				return levelData.Objects [i].CountPool;
			}
		}
		return 0;
	}

	/// <summary>
	/// Picks a count from CountMin to CountMax inclusive, which is why the +1 is there: integer
	/// Random.Range excludes its upper bound. For example, min 2 and max 4 gives 2, 3 or 4. No
	/// match gives 0.
	/// </summary>
	int GetPrefabsRandomCountByHash(string hash, LevelGenerationData levelData)
	{
		for (int i = 0; i < levelData.Objects.Length; i++) 
		{
			if (levelData.Objects [i].Hash == hash) 
			{
				int min = levelData.Objects [i].CountMin;
				int max = levelData.Objects [i].CountMax;
				return Random.Range (min, max + 1);
			}
		}
		return 0;
	}

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Takes the first entry with ToLevel at or above the current level, so the result depends on
	/// array order. Levels beyond every ToLevel fall back to the last entry. For example, with
	/// ToLevel 5 and 10, level 7 picks the second entry and so does level 12.
	/// </summary>
	LevelGenerationData GetLevelObjectData()
	{
		int currentLevel = GUIController.Instance.GetLevel ();
		for(int i=0;i<LevelsGenerationData.Length;i++)
		{
			if (LevelsGenerationData [i].ToLevel >= currentLevel) {
				return LevelsGenerationData [i];
			}
		}
        return LevelsGenerationData[LevelsGenerationData.Length - 1];
    }
}

/// <summary>
/// Spawn settings that apply up to and including level ToLevel. NodeCount is what GetNodecount
/// returns.
/// </summary>
[System.Serializable]
public class LevelGenerationData
{
	public int ToLevel;
	public LevelObjectsData[] Objects; 
	public int NodeCount;
}


/// <summary>
/// Per-prefab settings keyed by Hash. CountMin and CountMax bound the random count, and CountPool
/// is returned by GetPrefabsPoolCount.
/// </summary>
[System.Serializable]
public class LevelObjectsData
{
	public string Hash;
	public int CountMin;
	public int CountMax;
	public int CountPool;
}
