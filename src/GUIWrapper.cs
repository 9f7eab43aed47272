/*
 * Connects string-keyed templates held by TemplateRoot to the game's singleton controllers, so
 * that a UI event raised through a template key becomes a method call on a controller. Init turns
 * the key strings below into typed notifier, parameter, command and music references. It also
 * attaches a handler to each notifier and to three parameters. Most notifier handlers forward to
 * one call on GUIController, Timer, CheckBuyController, MarketSoldForAnalytics or the 3D camera.
 * Awake only publishes the static Instance, so outside code must call Init afterwards, once
 * TemplateRoot.Instance exists. OnDestroy detaches every handler that Init attached and skips any
 * reference that was never resolved.
 */
using UnityEngine;

public class GUIWrapper : MonoBehaviour
{

	/// <summary>
	/// Set in Awake to the GUIWrapper that woke most recently. Other scripts reach the resolved
	/// template fields through it, and if two wrappers exist the later Awake overwrites the earlier
	/// one.
	/// </summary>
	public static GUIWrapper Instance;
	/// <summary>
	/// These lookup keys are passed to TemplateRoot.Instance.FindTemplate in Init. Unity serializes
	/// them because they are public strings, so a value saved in a scene or prefab overrides the
	/// default written here. Changing a default in code therefore does not change instances that
	/// are already saved. The template type a key is resolved as is set by the Init method that
	/// uses it, not by the field's prefix.
	/// </summary>
	public string URLMusicGP_1 = "Music.GP_1";
	public string URLMusicGP_2 = "Music.GP_2";
	/// <summary>
	/// These pause keys lead to the PauseOn and PauseOff handlers, which call
	/// Timer.Instance.SetPause directly.
	/// </summary>
	public string URLNotifirePauseOff = "PauseOff";
	public string URLNotifirePauseOn = "PauseOn";
	public string URLNotifierContinue = "Gameplay.Continue";
	public string URLNotifierPlay = "Gameplay.Play";
	public string URLNotifierLooseContinue = "Gameplay.Loose.Continue";
	public string URLNotifierWinNexLevel = "Gameplay.Win.NextLevel";
	public string URLNotifierExitGame = "Gameplay.ExitGame";
	/// <summary>
	/// Keys are matched as exact text. The C in Сheck here is a Cyrillic letter that renders like
	/// the Latin one, as it is in several Command keys and a few field names below. Retyping such a
	/// key or identifier by hand with a Latin C produces a different string or a different name.
	/// </summary>
	public string URLNotifireBuy = "Dialog.Сheck.Buy";
    public string URLNotifierButtonGeneral = "ButtonGeneral";
    public string URLNotifierShowMenuMarket = "ShowMenuMarket";
    public string URLNotifier3DCameraOn = "3DCameraOn";
    public string URLNotifier3DCameraOff = "3DCameraOff";
    public string URLNotifierButtonBackGeneral = "ButtonBackGeneral";
    public string URLNotifierButtonHome = "Gameplay.ButtonHome";
    public string URLNotifierButtonMarketBack = "ButtonMarketBack";
    public string URLNotifierCheckPause = "CheckPause";
    public string URLNotifierButtonMoreSardines = "ButtonMoreSardines";
    public string URLNotifierButtonTutorialSave = "ButtonTutorialSave";
	public string URLNotifierGameplayNewGame = "Gameplay.NewGame";
	public string URLNotifierNewGameOn = "NewGameOn";
	public string URLNotifierShowDialogThenksShare = "ShowDialogThenksShare";
	public string URLNotifierChangeParameterTimerShare = "ChangeParameterTimerShare";
	public string URLNotifierUpLives = "UpLives";
	public string URLNotifierSaveCrash = "SaveCrash";
    public string URLNotifierButtonShare = "Button.Share";
    public string URLNotifierButtonSubscribe = "Button.Subscribe";
    public string URLNotifierButtonFeedback = "Button.Feedback";
    /// <summary>
    /// These are three sale-milestone keys. Each is wired to a handler that writes one analytics
    /// record, and the three handlers differ only in the label string they pass.
    /// </summary>
    public string URLNotifySold1000Sardines = "Sold.1000.Sardines";
    public string URLNotifySold10000Sardines = "Sold.10000.Sardines";
    public string URLNotifySold100000Sardines = "Sold.100000.Sardines";
	/// <summary>
	/// Parameter keys, resolved in InitParameters. Only Level, TotalSardins and System.Volume.Sound
	/// get change handlers there, and the other parameters resolved there are only looked up.
	/// </summary>
	public string URLParameterLevel = "Parameter.Gameplay.Level";
	public string URLParameterLives = "Parameter.Gameplay.Lives";
	public string URLParameterSardins = "Parameter.Gameplay.Sardins";
	public string URLParameterTotalSardins = "Parameter.Gameplay.TotalSardins";
	public string URLParameterFirstGame = "Parameter.FirstGame";
	public string URLParameterPerkTarget1 = "Parameter.PerkTarget1";
	public string URLParameterPerkTarget2 = "Parameter.PerkTarget2";
	public string URLParameterPerkEnviroment1 = "Parameter.PerkEnviroment1";
	public string URLParameterPerkEnviroment2 = "Parameter.PerkEnviroment2";
	public string URLParameterTutorialFreeze = "Parameter.Dialog.Freeze";
	public string URLParameterTutorialDivert = "Parameter.Dialog.Divert";
	public string URLParameterTutorialSkyNemesis = "Parameter.Dialog.SkyNemesis";
	public string URLParameterTutorialLiberation = "Parameter.Dialog.Liberation";
	public string URLParameterTutorialWatchOut = "Parameter.Dialog.WatchOut";
	public string URLParameterTutorialGreenPeace = "Parameter.Dialog.GreenPeace";
	public string URLParameterTutorialSave = "Parameter.Panel.Save";
	public string URLParameterTutorialPanicAnimals = "Parameter.Panel.PanicAnimals";
	public string URLParameterTutorialSmashDownTheIce = "Parameter.Panel.SmashDownTheIce";
	public string URLParameterParameterShareBonus = "Parameter.ShareBonus";
	public string URLParameterBestLevel = "Parameter.BestLevel";
	public string URLParameterCountVictimLast = "Parameter.CountVictimLast";
	public string URLParameterCountVictimStart = "Parameter.CountVictimStart";
	public string URLParameterSystemVolumeSound = "Parameter.System.Volume.Sound";
    public string URLParameterVictimBear = "Parameter.VictimBear";
    public string URLParameterVictimFox = "Parameter.VictimFox";
    public string URLParameterPerkHelp = "Parameter.Perk.Help";
    public string URLParameterPerkDivert = "Parameter.Perk.Divert";
    public string URLParameterPerkBlizzard = "Parameter.Perk.Blizzard";
    public string URLParameterPerkHit = "Parameter.Perk.Hit";
    public string URLParameterPerkKey = "Parameter.Perk.Key";
    public string URLParameterSardenesForPoucher = "Parameter.SardenesForPoucher";
    public string URLParameterSardenesForObstacles = "Parameter.SardenesForObstacles";
	public string URLParameterOffADS = "Parameter.OffADS";
	/// <summary>
	/// ChangeLevel writes this parameter as the level plus one each time ParameterLevel reports a
	/// change.
	/// </summary>
	public string URLParameterLevelShare = "Parameter.Gameplay.LevelShare";
	/// <summary>
	/// Command keys, resolved in InitCommand. This class attaches nothing to the commands and only
	/// keeps the references for other scripts.
	/// </summary>
	public string URLCommandHideMenuMain = "Command.HideMenuMain";
	public string URLCommandShowPanelClient = "Command.ShowPanelClient";
    public string URLCommandLoose = "Command.Menu.Scores.Loose.Show";
    public string URLCommandWin = "Command.Menu.Scores.Win.Show";
    public string URLCommandGamePlay = "Command.GamePlay";
    public string URLCommandDialogLives = "Command.Dialog.СheckLives";
    public string URLCommandMainMenuOn = "Command.MaunMenu.On";
    public string URLComandTutorialSave = "Command.Dialog.Tutorial.Save.Show";
    public string URLCommandTutorialPanicAnimalsShow = "Command.Dialog.Tutorial.PanicAnimals.Show";
    public string URLCommandTutorialSmashDownTheIce = "Command.Dialog.Tutorial.SmashDownTheIce";
    public string URLComandTutorialFreeze = "Command.Dialog.Freeze.Show";
	public string URLComandTutorialDivert = "Command.Dialog.Divert.Show";
	public string URLComandTutorialSkyNemesis = "Command.Dialog.SkyNemesis.Show";
	public string URLComandTutorialLiberation = "Command.Dialog.Liberation.Show";
	public string URLComandTutorialWatchOut = "Command.Dialog.WatchOut.Show";
	public string URLComandTutorialGreenPeace = "Command.Dialog.GreenPeace.Show";
	/// <summary>
	/// Command.Dialog.Check.Show is spelled with a Latin C, unlike the Сheck keys around it, so the
	/// two spellings name different templates.
	/// </summary>
	public string URLComandDialogCheck = "Command.Dialog.Check.Show";
	public string URLComandDialogManey1 = "Command.Dialog.СheckMoney1";
	public string URLComandDialogManey2 = "Command.Dialog.СheckMoney2";
	public string URLComandDialogManey3 = "Command.Dialog.СheckMoney3";
	public string URLCommandDialogСheckSlots = "Command.Dialog.СheckSlots";
	public string URLCommandNumber = "Command.Number";
	public string URLCommandPanelClientShow = "Command.Panel.Client.Show";
	public string URLCommandButtonBuySardinesJunior = "Command.ButtonBuySardinesJunior";
	public string URLCommandButtonBuySardinesMidle = "Command.ButtonBuySardinesMidle";
	public string URLCommandButtonBuySardinesExpert = "Command.ButtonBuySardinesExpert";
	public string URLCommandShowHud = "Command.ShowHud";
	public string URLCommandShowMarket = "Command.ShowMarket";
	public string URLCommandShowDialogGeneral = "Command.ShowDialogGeneral";
	public string URLCommandHideDialogGeneral = "Command.HideDialogGeneral";
	public string URLCommandHidePanelClient = "Command.HidePanelClient";
	public string URLCommandHideDialog = "Command.HideDialog";
	public string URLCommandTimerAdvertizer = "Command.Timer.Advertizer";
	public string URLCommandСheckNewGameShow = "Command.СheckNewGame.Show";
	public string URLCommandDialogThanksShare = "Command.DialogThanksShare";

	/// <summary>
	/// These resolved references are hidden from the Inspector and filled by Init from the keys
	/// above. They stay null until Init has run, so a script reading them through Instance before
	/// that gets null. If FindTemplate yields null for a key, the field stays null, and OnDestroy's
	/// null checks allow for that.
	/// </summary>
	[HideInInspector]
	public TemplateMusic MusicGP_1;

	[HideInInspector]
	public TemplateMusic MusicGP_2;

	[HideInInspector]
	public TemplateCommand CommandHideMenuMain;

	[HideInInspector]
	public TemplateCommand CommandDialogThanksShare;

	[HideInInspector]
	public TemplateCommand CommandСheckNewGameShow;

	[HideInInspector]
	public TemplateCommand CommandTimerAdvertizer;

	[HideInInspector]
	public TemplateCommand CommandHideDialog;

	[HideInInspector]
	public TemplateCommand CommandShowDialogGeneral;

	[HideInInspector]
	public TemplateCommand CommandHideDialogGeneral;

	[HideInInspector]
	public TemplateCommand CommandHidePanelClient;

	[HideInInspector]
	public TemplateCommand CommandShowMarket;

	[HideInInspector]
	public TemplateCommand CommandShowHud;

	[HideInInspector]
	public TemplateCommand CommandShowDialogLoose;

	[HideInInspector]
	public TemplateCommand CommandShowDialogWin;

	[HideInInspector]
	public TemplateCommand CommandShowGamePlay;

	[HideInInspector]
	public TemplateCommand CommandShowDialogLives;

	[HideInInspector]
	public TemplateCommand CommandMainMenuOn;

	[HideInInspector]
	public TemplateCommand CommandFreeze;

	[HideInInspector]
	public TemplateCommand CommandDivert;

	[HideInInspector]
	public TemplateCommand CommandSkyNemesis;

	[HideInInspector]
	public TemplateCommand CommandLiberation;

	[HideInInspector]
	public TemplateCommand CommandWatchOut;

	[HideInInspector]
	public TemplateCommand CommandGreenPeace;

	[HideInInspector]
	public TemplateCommand CommandTutorialSaveShow;

	[HideInInspector]
	public TemplateCommand CommandTutorialPanicAnimalsShow;

	[HideInInspector]
	public TemplateCommand CommandTutorialSmashDownTheIce;

	[HideInInspector]
	public TemplateCommand CommandShowPanelClient;

	[HideInInspector]
	public TemplateCommand CommandDialogCheck;

	[HideInInspector]
	public TemplateCommand CommandDialogManey1;

	[HideInInspector]
	public TemplateCommand CommandDialogManey2;

	[HideInInspector]
	public TemplateCommand CommandDialogManey3;

	[HideInInspector]
	public TemplateCommand CommandDialogСheckSlots;

	[HideInInspector]
	public TemplateCommand CommandNumber;

	[HideInInspector]
	public TemplateCommand CommandPanelClientShow;

	[HideInInspector]
	public TemplateCommand CommandButtonBuySardinesJunior;

	[HideInInspector]
	public TemplateCommand CommandButtonBuySardinesMidle;

	[HideInInspector]
	public TemplateCommand CommandButtonBuySardinesExpert;

    [HideInInspector]
    public TemplateCommand CommandButtonMoreSardines;

	/// <summary>
	/// In InitNotifiers each notifier reference gets its OnNotify handler, and OnDestroy removes
	/// that handler again. Only the notifiers matter at runtime here; the command fields are just
	/// held.
	/// </summary>
	[HideInInspector]
	public TemplateNotifier NotifierUpLives;

	[HideInInspector]
	public TemplateNotifier NotifierChangeParameterTimerShare;

	[HideInInspector]
	public TemplateNotifier NotifierShowDialogThenksShare;

	[HideInInspector]
	public TemplateNotifier NotifierNewGameOn;

	[HideInInspector]
	public TemplateNotifier GameplayNewGame;

	[HideInInspector]
	public TemplateNotifier ButtonContinue;

	[HideInInspector]
	public TemplateNotifier ButtonMarketPlay;

	[HideInInspector]
	public TemplateNotifier ButtonLooseContinue;

	[HideInInspector]
	public TemplateNotifier ButtonWinNextLevel;

    [HideInInspector]
    public TemplateNotifier ButtonExitGame;

	[HideInInspector]
	public TemplateNotifier DialogCheckBuy;

	[HideInInspector]
	public TemplateNotifier NotifirePauseOff;

	[HideInInspector]
	public TemplateNotifier NotifirePauseOn;

	[HideInInspector]
	public TemplateNotifier NotifareButtonGeneral;

    [HideInInspector]
    public TemplateNotifier NotifareShowMenuMarket;

    [HideInInspector]
    public TemplateNotifier Notifier3DCameraOff;

    [HideInInspector]
    public TemplateNotifier Notifier3DCameraOn;

    [HideInInspector]
    public TemplateNotifier NotifierButtonBackGeneral;

    [HideInInspector]
    public TemplateNotifier NotifierButtonHome;

    [HideInInspector]
    public TemplateNotifier NotifierButtonMarketBack;

	[HideInInspector]
	public TemplateNotifier NotifierCheckPause;

	[HideInInspector]
	public TemplateNotifier NotifierButtonMoreSardines;

	[HideInInspector]
	public TemplateNotifier NotifierButtonTutorialSave;

	[HideInInspector]
	public TemplateNotifier NotifierSaveCrash;

    [HideInInspector]
    public TemplateNotifier NotifierButtonShare;

    [HideInInspector]
    public TemplateNotifier NotifierButtonSubscribe;

    [HideInInspector]
    public TemplateNotifier NotifierButtonFeedback;

    [HideInInspector]
    public TemplateNotifier NotifySold1000Sardines;

    [HideInInspector]
    public TemplateNotifier NotifySold10000Sardines;

    [HideInInspector]
    public TemplateNotifier NotifySold100000Sardines;

	/// <summary>
	/// Of these parameter references, the handlers below read or write only ParameterLevel,
	/// ParameterLevelShare and ParameterSystemVolumeSound.
	/// </summary>
	[HideInInspector]
	public TemplateParameter ParameterParameterShareBonus;

	[HideInInspector]
	public TemplateParameter ParameterLevel;

	[HideInInspector]
	public TemplateParameter ParameterLives;

	[HideInInspector]
	public TemplateParameter ParameterTotalSardins;

	[HideInInspector]
	public TemplateParameter ParameterPerkTarget1;

	[HideInInspector]
	public TemplateParameter ParameterPerkTarget2;

	[HideInInspector]
	public TemplateParameter ParameterPerkEnviroment1;

	[HideInInspector]
	public TemplateParameter ParameterPerkEnviroment2;

	[HideInInspector]
	public TemplateParameter ParameterFirstGame;

	[HideInInspector]
	public TemplateParameter ParameterTutorialFreeze;

	[HideInInspector]
	public TemplateParameter ParameterTutorialDivert;

	[HideInInspector]
	public TemplateParameter ParameterTutorialSkyNemesis;

	[HideInInspector]
	public TemplateParameter ParameterTutorialLiberation;

	[HideInInspector]
	public TemplateParameter ParameterTutorialWatchOut;

	[HideInInspector]
	public TemplateParameter ParameterTutorialGreenPeace;

	[HideInInspector]
	public TemplateParameter ParameterTutorialSave;

	[HideInInspector]
	public TemplateParameter ParameterTutorialPanicAnimals;

	[HideInInspector]
	public TemplateParameter ParameterTutorialSmashDownTheIce;

	[HideInInspector]
	public TemplateParameter ParameterBestLevel;

	[HideInInspector]
	public TemplateParameter ParameterCountVictimLast;

	[HideInInspector]
	public TemplateParameter ParameterCountVictimStart;

	[HideInInspector]
	public TemplateParameter ParameterSystemVolumeSound;

	[HideInInspector]
	public TemplateParameter ParameterVictimBear;

	[HideInInspector]
	public TemplateParameter ParameterVictimFox;

	[HideInInspector]
	public TemplateParameter ParameterPerkHelp;

	[HideInInspector]
	public TemplateParameter ParameterPerkDivert;

	[HideInInspector]
	public TemplateParameter ParameterPerkBlizzard;

	[HideInInspector]
	public TemplateParameter ParameterPerkHit;

	[HideInInspector]
	public TemplateParameter ParameterPerkKey;

	[HideInInspector]
	public TemplateParameter ParameterSardenesForPoucher;

	[HideInInspector]
	public TemplateParameter ParameterSardenesForObstacles;

	[HideInInspector]
	public TemplateParameter ParameterOffADS;

	[HideInInspector]
	public TemplateParameter ParameterLevelShare;

	/// <summary>
	/// This camera is set in the Inspector, not by Init, and is not hidden. Camera3DOn and
	/// Camera3DOff set its enabled flag without a null check, so leaving it unassigned makes those
	/// two notifications throw.
	/// </summary>
	public Camera Camera3D;


	/// <summary>
	/// Template lookups are not done here. Init has to be called separately once TemplateRoot is
	/// ready.
	/// </summary>
	void Awake()
	{
		Instance = this;  
	}

    /// <summary>
    /// Wires the wrapper in a fixed order: notifiers, then parameters, then commands, then music.
    /// Every lookup goes through TemplateRoot.Instance, so calling this before that instance exists
    /// throws on the first lookup. If a template that gets a handler resolves to null, its += line
    /// throws NullReferenceException. That stops the rest of Init and leaves every later field
    /// null. OnDestroy's per-field null checks cover this partial state.
    /// </summary>
    public void Init()
    {
        InitNotifiers();
        InitParameters();
        InitCommand();
        InitMusic();
    }

    /// <summary>
    /// Resolves the two gameplay music templates; no handler is attached to them.
    /// </summary>
    void InitMusic()
    {
        MusicGP_1 = TemplateRoot.Instance.FindTemplate<TemplateMusic>(URLMusicGP_1);
        MusicGP_2 = TemplateRoot.Instance.FindTemplate<TemplateMusic>(URLMusicGP_2);
    }

    /// <summary>
    /// Resolves parameters and hooks three of them to change handlers. A handler is attached right
    /// after its parameter is looked up.
    /// </summary>
    private void InitParameters()
    {
        // ParameterLevelShare is resolved before ParameterLevel is hooked to ChangeLevel, which
        // writes to it. Keep it ahead of that subscription so ChangeLevel never runs against a
        // null field.
        ParameterLevelShare = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterLevelShare);

        ParameterParameterShareBonus = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterParameterShareBonus);

        ParameterOffADS = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterOffADS);

        ParameterSardenesForPoucher= TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterSardenesForPoucher);

        ParameterSardenesForObstacles = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterSardenesForObstacles);

        ParameterPerkHelp= TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterPerkHelp);

        ParameterPerkDivert= TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterPerkDivert);

        ParameterPerkBlizzard= TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterPerkBlizzard);

        ParameterPerkHit= TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterPerkHit);

        ParameterPerkKey= TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterPerkKey);

        ParameterVictimBear= TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterVictimBear);

        ParameterVictimFox= TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterVictimFox);

        ParameterPerkTarget1 = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterPerkTarget1);

        ParameterPerkTarget2 = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterPerkTarget2);

        ParameterPerkEnviroment1 = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterPerkEnviroment1);

        ParameterPerkEnviroment2 = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterPerkEnviroment2);

        ParameterLevel = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterLevel);

        // From here on, each change of the level parameter updates ParameterLevelShare through
        // ChangeLevel.
        ParameterLevel.OnChange += ChangeLevel;
        
        ParameterLives = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterLives);

        ParameterTotalSardins = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterTotalSardins);

        ParameterTotalSardins.OnChange += ChangeTotalSardins;

        ParameterFirstGame = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterFirstGame);

        ParameterTutorialFreeze = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterTutorialFreeze);

        ParameterTutorialDivert = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterTutorialDivert);

        ParameterTutorialSkyNemesis = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterTutorialSkyNemesis);

        ParameterTutorialLiberation = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterTutorialLiberation); 

        ParameterTutorialWatchOut = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterTutorialWatchOut);

        ParameterTutorialGreenPeace = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterTutorialGreenPeace);

        ParameterTutorialSave = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterTutorialSave);

        ParameterTutorialPanicAnimals = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterTutorialPanicAnimals);

        ParameterTutorialSmashDownTheIce = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterTutorialSmashDownTheIce); 

        ParameterBestLevel = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterBestLevel);

        ParameterCountVictimLast = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterCountVictimLast);

        ParameterCountVictimStart = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterCountVictimStart);



        ParameterSystemVolumeSound = TemplateRoot.Instance.FindTemplate<TemplateParameter>(URLParameterSystemVolumeSound);

        // Only later changes reach AudioController through this handler. Nothing in this method
        // copies the current volume value to the audio controller at startup.
        ParameterSystemVolumeSound.OnChange += ParameterVolumeSoundChanged;
    }

    /// <summary>
    /// Looks up the command templates only, so OnDestroy has nothing to undo for them. Field and
    /// key names do not line up one to one. CommandFreeze through CommandGreenPeace and
    /// CommandTutorialSaveShow come from the URLComandTutorial keys, and CommandShowDialogLoose and
    /// CommandShowDialogWin come from URLCommandLoose and URLCommandWin.
    /// </summary>
    private void InitCommand()
    {
        CommandHideMenuMain = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandHideMenuMain);

        CommandDialogThanksShare = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandDialogThanksShare);

        CommandСheckNewGameShow = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandСheckNewGameShow);

        CommandTimerAdvertizer = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandTimerAdvertizer);

        // CommandShowPanelClient resolves the key Command.ShowPanelClient. CommandPanelClientShow
        // further down is a separate template.
        CommandShowPanelClient = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandShowPanelClient);

        CommandHidePanelClient = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandHidePanelClient);

        CommandShowDialogGeneral = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandShowDialogGeneral);

        CommandHideDialogGeneral = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandHideDialogGeneral);

        CommandShowMarket = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandShowMarket);

        CommandShowHud = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandShowHud);

        CommandButtonBuySardinesJunior = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandButtonBuySardinesJunior);

        CommandButtonBuySardinesMidle = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandButtonBuySardinesMidle);

        CommandButtonBuySardinesExpert = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandButtonBuySardinesExpert);

        // CommandPanelClientShow resolves Command.Panel.Client.Show, a different key and template
        // from CommandShowPanelClient above.
        CommandPanelClientShow = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandPanelClientShow);

        CommandDialogСheckSlots = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandDialogСheckSlots);

        CommandShowDialogLoose = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandLoose);

        CommandShowDialogWin = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandWin);

        CommandShowGamePlay = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandGamePlay);

        CommandShowDialogLives = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandDialogLives);

        CommandMainMenuOn = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandMainMenuOn);

        CommandFreeze = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLComandTutorialFreeze);

        CommandDivert = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLComandTutorialDivert);

        CommandSkyNemesis = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLComandTutorialSkyNemesis);

        CommandLiberation = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLComandTutorialLiberation);

        CommandWatchOut = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLComandTutorialWatchOut);

        CommandGreenPeace = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLComandTutorialGreenPeace);

        CommandTutorialSaveShow = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLComandTutorialSave);

        CommandTutorialPanicAnimalsShow = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandTutorialPanicAnimalsShow);

        CommandTutorialSmashDownTheIce = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandTutorialSmashDownTheIce);

        CommandDialogCheck = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLComandDialogCheck);

        CommandDialogManey1 = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLComandDialogManey1);

        CommandDialogManey2 = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLComandDialogManey2);

        CommandDialogManey3 = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLComandDialogManey3);

        CommandNumber = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandNumber);

        CommandHideDialog = TemplateRoot.Instance.FindTemplate<TemplateCommand>(URLCommandHideDialog);
    }

    /// <summary>
    /// Each notifier is looked up and then given its handler on the next statement, so a null
    /// lookup fails at startup rather than later, when the notification fires. The handlers are
    /// private methods of this class that forward to other singletons.
    /// </summary>
    private void InitNotifiers()
	{
        // The three milestone notifiers all lead to MarketSoldForAnalytics.Instance.SaveResult.
        // Their handlers differ only in the fixed label.
        NotifySold1000Sardines = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifySold1000Sardines);

        NotifySold1000Sardines.OnNotify += SoldSardines1000;

        NotifySold10000Sardines = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifySold10000Sardines);

        NotifySold10000Sardines.OnNotify += SoldSardines10000;

        NotifySold100000Sardines = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifySold100000Sardines);

        NotifySold100000Sardines.OnNotify += SoldSardines100000;



        NotifierButtonFeedback = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierButtonFeedback);

        NotifierButtonFeedback.OnNotify += ButtonFeedback;



        NotifierButtonSubscribe = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierButtonSubscribe);

        NotifierButtonSubscribe.OnNotify += ButtonSubscribe;



        NotifierButtonShare = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierButtonShare);

        NotifierButtonShare.OnNotify += ButtonShare;




        // The SaveCrash key triggers GUIController.FastLoader, so on the controller side look for
        // FastLoader, not SaveCrash.
        NotifierSaveCrash = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierSaveCrash);

        NotifierSaveCrash.OnNotify += SaveCrash;

        NotifierUpLives = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierUpLives);

        NotifierUpLives.OnNotify += UpLives;



        // This is a notifier, not a parameter OnChange hook. Its handler calls
        // GUIController.NotifireChangeTimerShare.
        NotifierChangeParameterTimerShare = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierChangeParameterTimerShare);

        NotifierChangeParameterTimerShare.OnNotify += ChangeParameterTimerShare;



        NotifierShowDialogThenksShare = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierShowDialogThenksShare);

        NotifierShowDialogThenksShare.OnNotify += ShowDialogThenksShare;



        // Two separate keys reach two different GUIController methods. NewGameOn calls NewGameOn,
        // and Gameplay.NewGame calls ButtonNewGame.
        NotifierNewGameOn = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierNewGameOn);

        NotifierNewGameOn.OnNotify += NewGameOn;



        GameplayNewGame = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierGameplayNewGame);

        GameplayNewGame.OnNotify += ButtonNewGame;



        NotifierButtonMoreSardines = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierButtonMoreSardines);

        NotifierButtonMoreSardines.OnNotify += ButtonMoreSardines;



        // CheckPause goes through GUIController.CheckPause, while PauseOn and PauseOff below call
        // Timer directly.
        NotifierCheckPause = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierCheckPause);

        NotifierCheckPause.OnNotify += CheckPause;



        NotifierButtonMarketBack = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierButtonMarketBack);

        NotifierButtonMarketBack.OnNotify += ButtonMarketBack;



        NotifierButtonHome = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierButtonHome);

        NotifierButtonHome.OnNotify += ButtonHome;



        NotifierButtonBackGeneral = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierButtonBackGeneral);

        NotifierButtonBackGeneral.OnNotify += ButtonBackGeneral;



        Notifier3DCameraOff = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifier3DCameraOff);

        Notifier3DCameraOff.OnNotify += Camera3DOff;



        Notifier3DCameraOn = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifier3DCameraOn);

        Notifier3DCameraOn.OnNotify += Camera3DOn;



        // Gameplay.Continue reaches GUIController.ButtonContinueMenu. The loss-screen continue
        // further down uses its own key and method.
        ButtonContinue = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierContinue);

        ButtonContinue.OnNotify += Continue;



        // The field ButtonMarketPlay resolves the key Gameplay.Play and forwards to
        // GUIController.ButtonPlay.
        ButtonMarketPlay = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierPlay);

        ButtonMarketPlay.OnNotify += ButtonPlay;



        ButtonExitGame = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierExitGame);

        ButtonExitGame.OnNotify += ExitGame;



        // Gameplay.Loose.Continue leads to ButtonLoose, which calls
        // GUIController.ButtonCountinueLoose.
        ButtonLooseContinue = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierLooseContinue);

        ButtonLooseContinue.OnNotify += ButtonLoose;



        ButtonWinNextLevel = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierWinNexLevel);

        ButtonWinNextLevel.OnNotify += NextLevel;



        // DialogCheckBuy is looked up here, but its Buy handler is attached only after both pause
        // notifiers are wired. If one of those lookups yields null and throws, DialogCheckBuy
        // stays resolved but has no handler.
        DialogCheckBuy = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifireBuy);



        NotifirePauseOff = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifirePauseOff);

        NotifirePauseOff.OnNotify += PauseOff;



        NotifirePauseOn = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifirePauseOn);

        NotifirePauseOn.OnNotify += PauseOn;



        // Routes the buy confirmation from the check dialog to CheckBuyController.Instance.Buy.
        DialogCheckBuy.OnNotify += Buy;



        // A ButtonGeneral notification drives two controllers in sequence, as shown in the
        // ButtonGeneral handler.
        NotifareButtonGeneral = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierButtonGeneral);

        NotifareButtonGeneral.OnNotify += ButtonGeneral;



        NotifareShowMenuMarket = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierShowMenuMarket);

        NotifareShowMenuMarket.OnNotify += ShowMenuMarket;



        // The last notifier wired. Its handler calls GUIController.ButtonTutorailSave.
        NotifierButtonTutorialSave = TemplateRoot.Instance.FindTemplate<TemplateNotifier>(URLNotifierButtonTutorialSave);

        NotifierButtonTutorialSave.OnNotify += ButtonTutorialSave;
	}

	/// <summary>
	/// Removes each handler that InitNotifiers and InitParameters attached, 30 notifier handlers
	/// and 3 parameter handlers. Every removal is guarded by a null check, so this also runs when
	/// Init never ran or stopped partway. Commands and music are not touched because nothing was
	/// attached to them. A new subscription added in Init needs a matching removal here. Otherwise
	/// the template keeps a delegate to this destroyed component and still calls it.
	/// </summary>
	void OnDestroy()
	{
      if (NotifySold1000Sardines != null)

            NotifySold1000Sardines.OnNotify -= SoldSardines1000;

         if (NotifySold10000Sardines != null)

            NotifySold10000Sardines.OnNotify -= SoldSardines10000;

         if (NotifySold100000Sardines != null)

            NotifySold100000Sardines.OnNotify -= SoldSardines100000;

        if (NotifierButtonFeedback != null)

            NotifierButtonFeedback.OnNotify -= ButtonFeedback;

        if (NotifierButtonSubscribe != null)

            NotifierButtonSubscribe.OnNotify -= ButtonSubscribe;

        if (NotifierButtonShare != null)

            NotifierButtonShare.OnNotify -= ButtonShare;

        
        
        if (NotifierUpLives != null)

			NotifierUpLives.OnNotify -= UpLives;

		if (NotifierChangeParameterTimerShare != null)

			NotifierChangeParameterTimerShare.OnNotify -= ChangeParameterTimerShare;

        

        if (NotifierShowDialogThenksShare != null)

            NotifierShowDialogThenksShare.OnNotify -= ShowDialogThenksShare;



		if (NotifierNewGameOn != null)
		
			NotifierNewGameOn.OnNotify -= NewGameOn;



		if (GameplayNewGame != null)
		
			GameplayNewGame.OnNotify -= ButtonNewGame;
		


		if (NotifierButtonTutorialSave != null)

			NotifierButtonTutorialSave.OnNotify -= ButtonTutorialSave;



		if (NotifierButtonMoreSardines != null)

			NotifierButtonMoreSardines.OnNotify -= ButtonMoreSardines;



		if (NotifierCheckPause != null)

			NotifierCheckPause.OnNotify -= CheckPause;

		

        
        if (NotifierButtonMarketBack != null)

			NotifierButtonMarketBack.OnNotify -= ButtonMarketBack;


        if (NotifierButtonHome != null)

            NotifierButtonHome.OnNotify -= ButtonHome;



        if (NotifierButtonBackGeneral != null)

			NotifierButtonBackGeneral.OnNotify -= ButtonBackGeneral;



		if (Notifier3DCameraOff != null)

			Notifier3DCameraOff.OnNotify -= Camera3DOff;



		if (Notifier3DCameraOn != null)

			Notifier3DCameraOn.OnNotify -= Camera3DOn;



		if (ButtonMarketPlay != null)

			ButtonMarketPlay.OnNotify -= ButtonPlay;



        if (ButtonExitGame != null)

            ButtonExitGame.OnNotify -= ExitGame;



		if (ButtonLooseContinue != null)

			ButtonLooseContinue.OnNotify -= ButtonLoose;



		if (ButtonWinNextLevel != null)

			ButtonWinNextLevel.OnNotify -= NextLevel;



		if (ButtonContinue != null)

			ButtonContinue.OnNotify -= Continue;



		if (DialogCheckBuy != null)

			DialogCheckBuy.OnNotify -= Buy;



		if (NotifirePauseOff != null)

			NotifirePauseOff.OnNotify -= PauseOff;



		if (NotifirePauseOn != null)

			NotifirePauseOn.OnNotify -= PauseOn;



		if (NotifareButtonGeneral != null)

			NotifareButtonGeneral.OnNotify -= ButtonGeneral;



		if (NotifareShowMenuMarket != null)

			NotifareShowMenuMarket.OnNotify -= ShowMenuMarket;
		
		
		
		// The three parameter OnChange handlers are removed here. The order of removals relative
		// to the notifiers does not matter.
		if (ParameterSystemVolumeSound != null)
			
			ParameterSystemVolumeSound.OnChange -= ParameterVolumeSoundChanged;
		
		
		
		if(ParameterLevel != null)
			
			ParameterLevel.OnChange -= ChangeLevel;
		
		
		
		if(ParameterTotalSardins != null)
			
			ParameterTotalSardins.OnChange -= ChangeTotalSardins;
		

		
		// SaveCrash is removed last, out of the order it was added in Init. Each removal is
		// independent of the others.
		if(NotifierSaveCrash != null)
			
			NotifierSaveCrash.OnNotify -= SaveCrash;
	}

    /// <summary>
    /// Writes one analytics record with three strings: the current level from GUIController, a
    /// fixed label for this milestone, and the total sardine count from ScoresController. For
    /// example, at level 7 with a total of 1250 it passes "7", "Sold_Sardines_1000" and "1250". The
    /// values are read from the controllers when the notification fires.
    /// </summary>
    void SoldSardines1000(IParameter parameter)
    {
        MarketSoldForAnalytics.Instance.SaveResult(GUIController.Instance.GetLevel().ToString(), "Sold_Sardines_1000", ScoresController.Instance.GetTotalSardins().ToString());

    }

    /// <summary>
    /// Same record as SoldSardines1000, but with the label Sold_Sardines_10000.
    /// </summary>
    void SoldSardines10000(IParameter parameter)
    {
        MarketSoldForAnalytics.Instance.SaveResult(GUIController.Instance.GetLevel().ToString(), "Sold_Sardines_10000", ScoresController.Instance.GetTotalSardins().ToString());

    }

    /// <summary>
    /// Same record as SoldSardines1000, but with the label Sold_Sardines_100000.
    /// </summary>
    void SoldSardines100000(IParameter parameter)
    {
        MarketSoldForAnalytics.Instance.SaveResult(GUIController.Instance.GetLevel().ToString(), "Sold_Sardines_100000", ScoresController.Instance.GetTotalSardins().ToString());

    }



    /// <summary>
    /// The Button.Share notification is passed straight to GUIController.ButtonShare.
    /// </summary>
    void ButtonShare(IParameter parameter)
    {
        GUIController.Instance.ButtonShare();
    }

    /// <summary>
    /// The Button.Feedback notification is passed straight to GUIController.ButtonFeedback.
    /// </summary>
    void ButtonFeedback(IParameter parameter)
    {
        GUIController.Instance.ButtonFeedback();
    }

    /// <summary>
    /// The Button.Subscribe notification is passed straight to GUIController.ButtonSubscribe.
    /// </summary>
    void ButtonSubscribe(IParameter parameter)
    {
        GUIController.Instance.ButtonSubscribe();
    }

    /// <summary>
    /// The SaveCrash notification starts GUIController.FastLoader.
    /// </summary>
    void SaveCrash(IParameter parameter)
	{
		GUIController.Instance.FastLoader();
	}

    /// <summary>
    /// UpLives calls the controller method UpLive, which is singular.
    /// </summary>
    void UpLives(IParameter parameter)
    {
        GUIController.Instance.UpLive();
    }

    /// <summary>
    /// Forwards the timer-share notification to GUIController.NotifireChangeTimerShare.
    /// </summary>
    void ChangeParameterTimerShare(IParameter parameter)
    {
        GUIController.Instance.NotifireChangeTimerShare();
    }

    /// <summary>
    /// Forwards to GUIController.ShowDialogThenksShare. The command key Command.DialogThanksShare
    /// is a separate template.
    /// </summary>
    void ShowDialogThenksShare(IParameter parameter)
    {
        GUIController.Instance.ShowDialogThenksShare();
    }

	void ChangeTotalSardins(IParameter parameter)
	{
	}

	/// <summary>
	/// Reached from the NewGameOn key. It is distinct from ButtonNewGame, which the
	/// Gameplay.NewGame key triggers.
	/// </summary>
	void NewGameOn(IParameter parameter)
	{
		GUIController.Instance.NewGameOn ();
	}



	/// <summary>
	/// Reached from the Gameplay.NewGame key and forwards to GUIController.ButtonNewGame.
	/// </summary>
	void ButtonNewGame(IParameter parameter)
	{
		GUIController.Instance.ButtonNewGame ();	
	}



	/// <summary>
	/// The controller method is named ButtonTutorailSave, which is the name to search for.
	/// </summary>
	void ButtonTutorialSave(IParameter parameter)
	{
		GUIController.Instance.ButtonTutorailSave ();
	}



	/// <summary>
	/// Forwards the more-sardines button to GUIController.ButtonMoreSardines.
	/// </summary>
	void ButtonMoreSardines(IParameter parameter)
	{
		GUIController.Instance.ButtonMoreSardines ();
	}



	/// <summary>
	/// The pause decision is left to GUIController here, unlike PauseOn and PauseOff.
	/// </summary>
	void CheckPause(IParameter parameter)
	{
		GUIController.Instance.CheckPause ();
	}

		

	/// <summary>
	/// Forwards the market back button to GUIController.ButtonMarketBack.
	/// </summary>
	void ButtonMarketBack(IParameter parameter)
	{
		GUIController.Instance.ButtonMarketBack ();
	}



    /// <summary>
    /// The Gameplay.ButtonHome key reaches GUIController.ButtonHome.
    /// </summary>
    void ButtonHome(IParameter parameter)
    {
        GUIController.Instance.ButtonHome();
    }



	/// <summary>
	/// Forwards the general back button to GUIController.ButtonBackGeneral.
	/// </summary>
	void ButtonBackGeneral(IParameter parameter)
	{
		GUIController.Instance.ButtonBackGeneral ();
	}

	/// <summary>
	/// Mirrors the level into ParameterLevelShare as the level plus one: an integer level of 4
	/// makes ParameterLevelShare 5. It reads ParameterLevel through the field rather than through
	/// the passed parameter. It depends on InitParameters having resolved ParameterLevelShare
	/// first.
	/// </summary>
	void ChangeLevel(IParameter parameter)
	{
		ParameterLevelShare.Value = ParameterLevel.ValueAsInteger + 1;
	}



    /// <summary>
    /// Copies the stored volume as a float into AudioController.Instance.SystemVolume. It reads the
    /// field ParameterSystemVolumeSound, so it always takes that parameter's current value.
    /// </summary>
    void ParameterVolumeSoundChanged(IParameter parameter)
    {
        AudioController.Instance.SystemVolume = ParameterSystemVolumeSound.ValueAsFloat;
    }


    void ShowMenuMarket(IParameter parameter)
    {

    }

	/// <summary>
	/// Disables the Inspector-assigned 3D camera. It needs Camera3D to be set.
	/// </summary>
	void Camera3DOff(IParameter parameter)
	{
		Camera3D.enabled = false;
	}



	/// <summary>
	/// Re-enables the same 3D camera that Camera3DOff disables.
	/// </summary>
	void Camera3DOn(IParameter parameter)
	{
		Camera3D.enabled = true;
	}



	/// <summary>
	/// ControllerButtonExitAndHome is told first and GUIController second. Any change that makes
	/// one rely on the other's state has to keep this order.
	/// </summary>
	void ButtonGeneral(IParameter parameter)
    {
		ControllerButtonExitAndHome.Instance.OnClickButtonGeneral ();

		GUIController.Instance.ButtonGeneral ();
    }



    /// <summary>
    /// Resumes the Timer singleton directly, without going through GUIController.
    /// </summary>
    void PauseOff(IParameter parameter)
    {
        Timer.Instance.SetPause(false);
    }



    /// <summary>
    /// Pauses the Timer singleton directly. CheckPause is the path that goes through GUIController.
    /// </summary>
    void PauseOn(IParameter parameter)
    {
        Timer.Instance.SetPause(true);
    }



    /// <summary>
    /// Reached only from DialogCheckBuy, whose handler is attached late in InitNotifiers.
    /// </summary>
    void Buy(IParameter parameter)
    {
        CheckBuyController.Instance.Buy();
    }


    /// <summary>
    /// Reached from the Gameplay.Play key through the field ButtonMarketPlay.
    /// </summary>
    void ButtonPlay(IParameter parameter)
    {
        GUIController.Instance.ButtonPlay();
    }



    /// <summary>
    /// Forwards Gameplay.ExitGame to GUIController.ExitGame.
    /// </summary>
    void ExitGame(IParameter parameter)
    {
        GUIController.Instance.ExitGame();
    }



    /// <summary>
    /// The controller method is named ButtonCountinueLoose.
    /// </summary>
    void ButtonLoose(IParameter parameter)
    {
        GUIController.Instance.ButtonCountinueLoose();
    }



    /// <summary>
    /// Reached from the Gameplay.Win.NextLevel key and forwards to GUIController.NextLevel.
    /// </summary>
    void NextLevel(IParameter parameter)
    {
        GUIController.Instance.NextLevel();
    }

    /// <summary>
    /// The Gameplay.Continue key ends here, in GUIController.ButtonContinueMenu.
    /// </summary>
    void Continue(IParameter parameter)
    {
        GUIController.Instance.ButtonContinueMenu();
    }
}
