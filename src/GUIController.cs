/*
 * Drives the game flow between the menu, the market and play. Init starts the session, choosing
 * the market, the scripted first game or the main menu, and then subscribes to LevelGenerator's
 * win and loose events. Those events are answered after a delay, either with a tutorial step or
 * with the result dialogs. Level and lives are kept in GUIWrapper parameters, and lives are a
 * fraction from 0 to 1 changed in quarters. Button handlers switch between menu and game status
 * and pause or resume the timer, and that status and the client-panel flag decide whether
 * CheckPause may resume.
 */
using UnityEngine;

public class GUIController : MonoBehaviour
{
    #region VARIABLES

    #region PUBLIC

    public GameObject HelicopterForFirstGame;

    /// <summary>
    /// Sardine total given when the first game starts, replacing whatever total was stored.
    /// </summary>
    public int SardinesForFirstGame = 5000;

    /// <summary>
    /// Seconds between a win or a loss and its dialog.
    /// </summary>
    public float TimeWinDialog = 2f;

    public float TimeLooseDialog = 2f;
    /// <summary>
    /// When set, StartGame clears the matching stored flag or refills lives before choosing what to
    /// show.
    /// </summary>
    public bool ResetFirstGame;
    public bool ResetLives;
    public bool ResetVictims;

    public float OffPauseTimer;

    #endregion
    #region PROTECTED

    public static GUIController Instance;
    #endregion
    #region ONs PRIVATE

    /// <summary>
    /// True while the client panel is open; CheckPause will not resume the timer then.
    /// </summary>
    private bool mIsPressClient = false;

    /// <summary>
    /// Outcome waiting behind a tutorial step: 0 none, 1 loss, 2 win; ButtonTutorailSave finishes
    /// it and resets the field to 0.
    /// </summary>
    private int mFinichGame;
    #endregion

    #endregion

    #region PUBLIC METHODS

    /// <summary>
    /// Calls StartGame before Subscribe; each Subscribe call adds another pair of handlers, so
    /// calling Init twice makes Win and Loose run twice per event.
    /// </summary>
    public void Init()
    {
        StartGame();
        Subscribe();
    }

    #region START GAME
    public void StartGame()
    {
        // The share level is one more than the stored level, e.g. a stored level of 4 gives 5.
        GUIWrapper.Instance.ParameterLevelShare.Value = GUIWrapper.Instance.ParameterLevel.ValueAsInteger + 1;

        SlowLoader();

        if (ResetFirstGame)
        {
            GUIWrapper.Instance.ParameterFirstGame.Value = false;
        }

        if (ResetLives)
        {
            SetLives(1f);
        }

        if (ResetVictims)
        {
            GUIWrapper.Instance.ParameterVictimBear.Value = false;
            GUIWrapper.Instance.ParameterVictimFox.Value = false;
        }

        // A market flag of 1, as ButtonMoreSardines stores, opens the market paused and skips both
        // the first-game path and the menu path.
        int market = PlayerPrefs.GetInt("Market");

        if (market == 1)
        {
            Timer.Instance.SetPause(true);
            ControllerButtonExitAndHome.Instance.StatusOption = StatusOptions.Menu;
            GUIWrapper.Instance.CommandShowMarket.Execute();
            return;
        }

        // An unset first-game flag starts the scripted first game on level 0 with full lives and a
        // helicopter; ButtonCountinueLoose and NextLevel set the flag to true when that game ends.
        if (!GUIWrapper.Instance.ParameterFirstGame.ValueAsBoolean)
        {
            ScoresController.Instance.SetTotalSardins(SardinesForFirstGame);
            GUIWrapper.Instance.ParameterBestLevel.Value = 0;
            SetLevel(0);

            LevelGenerator.Instance.LoadLevel(0);

            SetLives(1f);

            GUIWrapper.Instance.CommandNumber.Execute();
            GUIWrapper.Instance.MusicGP_2.Play();
            PerkShowAnimation();
            GUIWrapper.Instance.CommandPanelClientShow.Execute();
            GUIWrapper.Instance.CommandShowHud.Execute();
            ControllerButtonExitAndHome.Instance.StatusOption = StatusOptions.Game;
            LevelGenerator.Instance.StatusGame = GameStatus.Start;
            BotCatchController.Instance.Init();

            CreateHelicopter();
        }
        else
        {
            GUIWrapper.Instance.CommandMainMenuOn.Execute ();
            Timer.Instance.SetPause(true);
            ControllerButtonExitAndHome.Instance.StatusOption = StatusOptions.Menu;
        }

    }

    private void CreateHelicopter()
    {
        HelicopterFirstGame helicopter = Instantiate(HelicopterForFirstGame).GetComponent<HelicopterFirstGame>();
        // The helicopter prefab must carry a HelicopterFirstGame component; the helicopter appears
        // five units above the origin.
        helicopter.transform.position = new Vector3(0f, 5f, 0f);
        helicopter.Init();
    }

    #endregion

    #region MARKET

    public void ButtonMarketBack()
    {
        PerkHideAnimation();
        // Clearing the flag stops the next StartGame from opening the market.
        PlayerPrefs.SetInt("Market", 0);
    }

    #endregion

    #region MonoBehaviour callbacks

    void Awake()
    {
        Instance = this;
    }

    #endregion

    #region BUTTON HOME

    public void ButtonHome()
    {
        BlizzardController.Instance.HideBlizzard();
        TutorialsController.Instance.CancelAllInvoke();
        mIsPressClient = false;

        PerkHideAnimation();

        // Going home lowers the stored level by one, except at level 1.
        DonwLevel();

        LevelGenerator.Instance.ResetPerksActivity();

        ControllerButtonExitAndHome.Instance.StatusOption = StatusOptions.Menu;

        PanelNextWaveController.Instance.StopNextWave();
    }
    #endregion

    #region CHANGE SHARE

    public void ShowDialogThenksShare()
    {
    }

    public void NotifireChangeTimerShare()
    {
        GUIWrapper.Instance.CommandDialogThanksShare.Execute();
    }

    #endregion
    #region FAST OR SLOW LOADER

    public void FastLoader()
    {
        PlayerPrefs.SetString("FastLoader", "fast");
    }

    public void SlowLoader()
    {
        PlayerPrefs.SetString("FastLoader", "slow");
    }

    #endregion

    #region Get Enviroment & Set Target or Enviroment

    public string GetEnviroment1()
    {
        return (GUIWrapper.Instance.ParameterPerkEnviroment1.ValueAsString);
    }

    public string GetEnviroment2()
    {
        return (GUIWrapper.Instance.ParameterPerkEnviroment2.ValueAsString);
    }

    public void SetTarget1(string value)
    {
        GUIWrapper.Instance.ParameterPerkTarget1.Value = value;
    }

    public void SetTarget2(string value)
    {
        GUIWrapper.Instance.ParameterPerkTarget2.Value = value;
    }

    public void SetEnviroment1(string value)
    {
        GUIWrapper.Instance.ParameterPerkEnviroment1.Value = value;
    }

    public void SetEnviroment2(string value)
    {
        GUIWrapper.Instance.ParameterPerkEnviroment2.Value = value;
    }

    #endregion
    #region GAME RULES
    public void CleanLife()
    {
		// A loss removes a quarter of a life; from full that takes four losses, 1 to 0.75, 0.5,
		// 0.25 and 0.
		if (GetLives() <= 0)
			return ;
		SetLives(GetLives() - 0.25f);
    }

    public void UpLevel()
    {
        SetLevel(GetLevel() + 1);
    }

    public void DonwLevel()
    {
		// Level 1 is the floor here; from 0 the call passes -1, which SetLevel stores as 0.
		if (GetLevel() == 1)
			return ;
        SetLevel(GetLevel() - 1);
    }

    public void UpLive()
    {
		// Only an exact 1 stops the call; 0.75 goes to 1, and SetLives caps anything above 1.
		if (GetLives() == 1f)
			return;
		SetLives(GetLives() + 0.25f);
    }
    #endregion

    #region CALLBACKS WIN LOOSE
    public void Subscribe()
    {
        LevelGenerator.Instance.OnLoose += Loose;
        LevelGenerator.Instance.OnWin += Win;
    }

    private void Loose()
    {
        TutorialsController.Instance.CancelAllInvoke();
        // ExecuteLoose runs after TimeLooseDialog seconds, while the wave and the blizzard stop at
        // once.
        OtherPauseController.Instance.InvokeTimer(this.gameObject, ExecuteLoose, TimeLooseDialog);
        PanelNextWaveController.Instance.StopNextWave();
        BlizzardController.Instance.HideBlizzard();
    }

    private void ExecuteLoose()
    {
        // With the tutorial-save flag set, the loss is held in mFinichGame and is only counted
        // when ButtonTutorailSave is pressed.
        if (GUIWrapper.Instance.ParameterTutorialSave.ValueAsBoolean)
        {
            TutorialsController.Instance.TutorialSave();
            mFinichGame = 1;
        }
        else
        {
            CleanLife();
            GUIWrapper.Instance.CommandShowDialogLoose.Execute();
        }
    }

    public void ButtonTutorailSave()
    {
        // With no outcome held (0), the call only resets the field.
        if (mFinichGame == 1)
        {
            CleanLife();
            GUIWrapper.Instance.CommandShowDialogLoose.Execute();
        }
        else if (mFinichGame == 2)
        {
            ResultController.Instance.СalculateTheResultDialogWin();
            GUIWrapper.Instance.CommandShowDialogWin.Execute();
            ScoresController.Instance.Counter();
        }

        mFinichGame = 0;
    }

    private void Win()
    {
        TutorialsController.Instance.CancelAllInvoke();
        OtherPauseController.Instance.InvokeTimer(this.gameObject, ExecuteWin, TimeWinDialog);
        PanelNextWaveController.Instance.StopNextWave();
        BlizzardController.Instance.HideBlizzard();
    
    }

    private void ExecuteWin()
    {
        if (GUIWrapper.Instance.ParameterTutorialSave.ValueAsBoolean)
        {
            TutorialsController.Instance.TutorialSave();
            mFinichGame = 2;
        }
        else
        {
            ResultController.Instance.СalculateTheResultDialogWin();
            GUIWrapper.Instance.CommandShowDialogWin.Execute();
            ScoresController.Instance.Counter();
        }
    }
    #endregion

    #region GET VICTIM

    public bool GetParameterBear()
    {
		return (GUIWrapper.Instance.ParameterVictimBear.ValueAsBoolean);
    }

    public bool GetParameterFox()
    {
		return (GUIWrapper.Instance.ParameterVictimFox.ValueAsBoolean);
    }

    #endregion


    #region GET & SET LIVES & LEVEL
    public int GetLevel()
    {
        // A negative stored level is written back as 0 before it is returned.
        if(GUIWrapper.Instance.ParameterLevel.ValueAsInteger < 0)
        {
            GUIWrapper.Instance.ParameterLevel.Value = 0;
        }
        return (GUIWrapper.Instance.ParameterLevel.ValueAsInteger);
    }

    public float GetLives()
    {
        if (GUIWrapper.Instance.ParameterLives.ValueAsFloat < 0)
        {
            GUIWrapper.Instance.ParameterLives.Value = 0;
        }
        return (GUIWrapper.Instance.ParameterLives.ValueAsFloat);
    }

    public void SetLevel(int value)
    {
        // Zero and negative values store 0; positive values are kept as given.
        if (value <= 0)
        {
            GUIWrapper.Instance.ParameterLevel.Value = 0;
            return;
        }
        GUIWrapper.Instance.ParameterLevel.Value = value;
    }

    public void SetLives(float value)
    {
        // Clamps to the range 0 to 1, e.g. 1.25 stores 1 and -0.25 stores 0.
        if (value < 0f)
        {
            GUIWrapper.Instance.ParameterLives.Value = 0;
            return;
        }
        if (value > 1f)
        {
            GUIWrapper.Instance.ParameterLives.Value = 1;
            return;
        }
        GUIWrapper.Instance.ParameterLives.Value = value;
    }
    #endregion
    #region BUTTON CALLBACK
    public void NewGameOn()
    {
        // Starts a new game on level 1 with the current lives; the menu animation plays only if
        // there were lives left to play.
        SetLevel(1);
        ButtonPlay();

        if (GetLives() > 0f)
        {
            // The main menu is found by the name "Menu.Main"; if it is renamed, Find returns null.
            GameObject.Find("Menu.Main").GetComponent<Animation>().Play("MenuMain1Hide_NewGame");
        }
    }

    public void ButtonNewGame()
    {
        GUIWrapper.Instance.CommandСheckNewGameShow.Execute();
    }

    public void ButtonPlay()
    {
        // With no lives left, only the lives dialog opens; otherwise the timer resumes, the level
        // loads and play begins.
        BlockButtons.Instance.BlockColliderOnPlay();

        if (GetLives() > 0f)
        {
            Timer.Instance.SetPause(false);
            GUIWrapper.Instance.CommandShowPanelClient.Execute();
            ControllerButtonExitAndHome.Instance.StatusOption = StatusOptions.Game;
            // Status is Start before the level loads and again after.
            LevelGenerator.Instance.StatusGame = GameStatus.Start;
            GUIWrapper.Instance.CommandShowGamePlay.Execute();
            LevelGenerator.Instance.LoadLevel(GetLevel());
            GUIWrapper.Instance.CommandNumber.Execute();
            LevelGenerator.Instance.StatusGame = GameStatus.Start;
            BotCatchController.Instance.Init();
            PerkHideAnimation();
            // Perks are hidden first and shown again after half a second; Invoke finds the method
            // by name, so renaming PerkShowAnimation breaks this call.
            Invoke("PerkShowAnimation", 0.5f);
            PlayerPrefs.SetInt("Market", 0);
            ResultController.Instance.SetCountStartVictims();
            DayAndNightController.Instance.ChangeTimesOfDay();
            TutorialsController.Instance.ActivateShowingTutorials();
        }
        else
        {
            GUIWrapper.Instance.CommandShowDialogLives.Execute();
        }
    }

    public void ExitGame()
    {
        // Android only: moves the activity to the back of the task stack instead of ending the
        // process.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call<bool>("moveTaskToBack", true);
    }

    public void ButtonCountinueLoose()
    {
        PerkHideAnimation();
        Timer.Instance.SetPause(true);
        ControllerButtonExitAndHome.Instance.StatusOption = StatusOptions.Menu;
        // An unset first-game flag means the scripted first game has just ended, so the player
        // returns to the menu with full lives on level 1 and the flag is set.
        if (!GUIWrapper.Instance.ParameterFirstGame.ValueAsBoolean)
        {
            GUIWrapper.Instance.CommandMainMenuOn.Execute();
            Timer.Instance.SetPause(true);
            ControllerButtonExitAndHome.Instance.StatusOption = StatusOptions.Menu;
            SetLives(1f);
            SetLevel(1);
            ResultController.Instance.СalculateTheResultDialogWin();
            GUIWrapper.Instance.ParameterFirstGame.Value = true;
            return;
        }
        else
        {
            float lives = GetLives();

            // Otherwise only a run with exactly zero lives goes back to level 1.
            if (lives == 0f)
            {
                SetLevel(1);
            }
        }
    }

    public void NextLevel()
    {

        // Ends the scripted first game the same way as ButtonCountinueLoose; later calls raise the
        // level by one, show the perks in the market and pause.
        if (!GUIWrapper.Instance.ParameterFirstGame.ValueAsBoolean)
        {
            GUIWrapper.Instance.CommandMainMenuOn.Execute();
            Timer.Instance.SetPause(true);
            ControllerButtonExitAndHome.Instance.StatusOption = StatusOptions.Menu;
            SetLives(1f);
            SetLevel(1);
            ResultController.Instance.СalculateTheResultDialogWin();
            GUIWrapper.Instance.ParameterFirstGame.Value = true;
            LevelGenerator.Instance.CancelPlayHappyVictim();
            return;
        }
        else
        {
            ScoresController.Instance.SkipCounter();
            UpLevel();
            ResultController.Instance.СalculateTheResultDialogWin();
            PerkShowAnimationInMarket();
            MarketContainerScrollController.Instance.RepositionMenuMarket();
            Timer.Instance.SetPause(true);
            ControllerButtonExitAndHome.Instance.StatusOption = StatusOptions.Menu;
            LevelGenerator.Instance.CancelPlayHappyVictim();
        }


    }

    public void ButtonContinueMenu()
    {
        MarketContainerScrollController.Instance.RepositionMenuMarket();
        PerkShowAnimationInMarket();
        ControllerPanelClient.Instance.DisabledPanelClient();
    }


    private void PerkShowAnimation()
    {
        // Only the objects that exist in the scene at call time are changed; the same search runs
        // in each of the three perk methods.
        PerkManager[] perkManagers = GameObject.FindObjectsOfType<PerkManager>();

        for (int i = 0; i < perkManagers.Length; i++)
        {
            perkManagers[i].SetShowState();
        }
    }

    private void PerkShowAnimationInMarket()
    {
        PerkManager[] perkManagers = GameObject.FindObjectsOfType<PerkManager>();
        for (int i = 0; i < perkManagers.Length; i++)
        {
            perkManagers[i].SetShowInMarketState();
            perkManagers[i].ChangeLayerToMax();
        }
    }

    private void PerkHideAnimation()
    {
        PerkManager[] perkManagers = GameObject.FindObjectsOfType<PerkManager>();

        for (int i = 0; i < perkManagers.Length; i++)
        {
            perkManagers[i].SetHideState();
        }
    }

    public void ButtonMoreSardines()
    {
        PlayerPrefs.SetInt("Market", 1);
    }

    public void ButtonBackGeneral()
    {
        // Resumes only while the 3D camera is enabled; the client flag is cleared in either case.
        if (GUIWrapper.Instance.Camera3D.enabled)
        {
            Timer.Instance.SetPause(false);
        }
        mIsPressClient = false;
    }

    public void ButtonGeneral()
    {
        mIsPressClient = true;
        Timer.Instance.SetPause(true);
    }

    public void CheckPause()
    {
        // Resumes only in game status and with the client panel closed.
        if (ControllerButtonExitAndHome.Instance.StatusOption == StatusOptions.Game)
        { 
            if(!mIsPressClient)
            Timer.Instance.SetPause(false); 
        }
    }


    /// <summary>
    /// These three forward to BonusPriceController, which credits the reward.
    /// </summary>
    public void ButtonShare()
    {
        BonusPriceController.Instance.ButtonShare();
    }

    public void ButtonFeedback()
    {
        BonusPriceController.Instance.ButtonFeedback();
    }

    public void ButtonSubscribe()
    {
        BonusPriceController.Instance.ButtonSubscribe();
    }
    #endregion
    #endregion
}
