/*
 * Exercises the template layer that builds the interface from XML. Templates are found by name,
 * commands and expressions run against an owner template, parameters persist to PlayerPrefs and
 * bind to NGUI widgets, and timers, the rate prompt, scores, the top list and the media templates
 * are covered too. Run executes one expression on an owner, Cmd runs a named command, Node finds a
 * widget under the root, and Tree grafts a small XML tree under TemplateRoot.
 * StartWithLivesTimerDue and StartWithRateOffered restart from chosen prefs to check what a start
 * replays or prompts.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The template interface: tree, commands, expressions, parameters, timers, rate, scores, top list, media templates.</summary>
public class TemplateTests
{
    static IParameter P(string name) { return Scenes.Parameter(name); }
    static void Cmd(string name) { Scenes.Template<TemplateCommand>(name).Execute(); }
    /// <summary>
    /// The search starts at the root template's transform, so a node anywhere in the built
    /// interface can be found by name.
    /// </summary>
    static T Node<T>(string name) where T : Component { return InterfaceNodes.Find(TemplateRoot.Instance.transform, name).GetComponent<T>(); }

    /// <summary>An expression as an attribute holds it, run once on its owner template.</summary>
    static void Run(string expression, string owner = "Menu.Main")
    {
        // Names in the expression resolve from the owner template, so a different owner can reach
        // different local templates.
        Expression.Create(Scenes.Template<TemplateBase>(owner), expression).Execute();
    }

    /// <summary>A small template tree of the test's own under the root template, with bindable nodes carrying UIButtons.</summary>
    static TemplateGroup Tree(string xml, params string[] nodes)
    {
        GameObject go = new GameObject("Test");
        // One child object carrying a UIButton is created per name, so that XML elements with
        // bind='name' have something to attach to.
        foreach (string node in nodes) new GameObject(node).AddComponent<UIButton>().transform.parent = go.transform;
        TemplateGroup tree = go.AddComponent<TemplateGroup>();
        // The tree is registered with the root before it is built, so that templates inside it can
        // be found by name afterwards.
        TemplateRoot.Instance.AddTemplate(tree);
        UTXmlParser parser = new UTXmlParser();
        // The markup is wrapped in one <Test> element to give the parser a single root.
        parser.Load("<Test>" + xml + "</Test>");
        // Build, setup and start run in that order, as the scene's own templates go through them.
        // A tree that is used before it is started has not finished starting.
        tree.BuildChildren(parser.Root);
        tree.SetupChildren();
        tree.StartChildren();
        return tree;
    }

    [Fact]
    public void TreeBindsClonesAndCreatesNodesAndFindsTemplates()
    {
        Scenes.MainMenu();
        Transform ui = TemplateRoot.Instance.transform;
        TemplateBase main = Scenes.Template<TemplateMenu>("Menu.Main");
        Assert.Same(ui, main.transform.parent);
        Assert.Same(main.transform, Scenes.Template<TemplateButton>("Button.Continue").transform.parent);
        TemplateTop top = Scenes.Template<TemplateTop>("Menu.Top");
        Assert.NotNull(top.GetComponent<TemplateSize>());
        // The "Item" node is kept inactive, while the top list's item template still has its
        // "Name" child.
        Assert.False(InterfaceNodes.Find(ui, "Item").activeSelf);
        Assert.NotNull(InterfaceNodes.Find(Scenes.Template<TemplateItem>("Top.Item").transform, "Name"));
        // FindTemplate ignores case: "MENU.MAIN" finds Menu.Main.
        Assert.Same(main, TemplateRoot.Instance.FindTemplate("MENU.MAIN"));
        TemplateButton apply = Scenes.Template<TemplateButton>("Button.Options.Apply");
        // From Apply, the options menu's own Sound parameter is found before any other one, and it
        // holds 1.
        TemplateParameter local = apply.ResolveTemplate<TemplateParameter>("Parameter.System.Volume.Sound");
        Assert.Same(Scenes.Template<TemplateOptions>("Menu.Options"), local.Parent);
        Assert.Equal(1f, local.Value);
        // Resolving this lower-case name from Apply finds nothing, unlike FindTemplate above.
        Assert.Null(apply.ResolveTemplate("parameter.gameplay.level"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ButtonsHonourEnableAndDelay()
    {
        Scenes.MainMenu();
        TemplateGroup tree = Tree("<Button name='Off' enable='false'/>" +
            "<Button bind='Slow' onpress='Math(Parameter.BestLevel++)' delay='00:00:01'/>", "Slow");
        Assert.Equal(2, tree.Children.Count);
        Assert.False(tree.Children[0].gameObject.activeSelf);
        UIButton slow = tree.Children[1].GetComponent<UIButton>();
        Scenes.Press(slow.gameObject);
        Assert.Equal(1, P("Parameter.BestLevel").Value);
        Assert.False(slow.isEnabled);
        Engine.Run(1.1f);
        Assert.True(slow.isEnabled);
    }

    [Fact]
    public void NavigationShowsOneMenuStacksDialogsAndTogglesPanelsBackgroundsAndAnimations()
    {
        Scenes.MainMenu();
        UILabel label = Node<UILabel>("Label.Check");
        Scenes.Press("Button.Menu.General");
        Cmd("Command.Dialog.Check.Show");
        // The dialog raises the label to depth 1040. "No" closes it, puts the label back at 0, and
        // leaves the General dialog underneath it showing.
        Assert.Equal(1040, label.depth);
        Scenes.Press("Button.Check.No");
        Engine.Run(0.1f);
        Assert.False(Scenes.Shown("Dialog.Check"));
        Assert.True(Scenes.Shown("Dialog.General"));
        Assert.Equal(0, label.depth);

        Scenes.Press("Button.Top");
        Cmd("Command.GamePlay");
        Engine.Run(0.1f);
        // Only one menu shows at a time: GamePlay becomes current and Top is hidden.
        Assert.Same(Scenes.Template<TemplateMenu>("Menu.GamePlay"), ExpressionCommandShowMenu.CurrentMenu);
        Assert.False(Scenes.Shown("Menu.Top"));
        Run("HideMenu(AnimMenuHide)");
        Engine.Run(0.1f);
        Assert.False(Scenes.Shown("Menu.GamePlay"));
        Run("ShowMenu(Menu.Main,AnimMenuShow)");
        Cmd("Command.HideMenuMain");
        Assert.False(Scenes.Shown("Menu.Main"));
        // Hiding the main menu through the command also clears the current menu.
        Assert.Null(ExpressionCommandShowMenu.CurrentMenu);

        Cmd("Command.ShowPanelClient");
        Run("HidePanel(Panel.Client,AnimMenuHide)");
        Engine.Run(0.1f);
        Assert.False(Scenes.Shown("Panel.Client"));
        // TogglePanel shows a hidden panel and hides a shown one.
        Run("TogglePanel(Panel.Client,AnimMenuShow)");
        Engine.Run(0.1f);
        Assert.True(Scenes.Shown("Panel.Client"));
        Run("TogglePanel(Panel.Client,AnimMenuShow)");
        Engine.Run(0.1f);
        Assert.False(Scenes.Shown("Panel.Client"));

        UIPanel background = Node<UIPanel>("Background");
        // Without an animation, the background's alpha changes at once. With one, the background
        // is deactivated when the animation ends.
        Run("HideBackground(Background)");
        Assert.Equal(0f, background.alpha);
        Run("ShowBackground(Background)");
        Assert.Equal(1f, background.alpha);
        Run("HideBackground(Background,AnimMenuHide)");
        Engine.Run(0.1f);
        Assert.False(background.gameObject.activeSelf);
        TemplateBackground other = new GameObject("Background.Other").AddComponent<TemplateBackground>();
        UIPanel otherPanel = other.gameObject.AddComponent<UIPanel>();
        // A background built by hand needs OnSetup and AddTemplate before expressions can find it
        // by name. Showing and hiding it leaves the first background alone.
        other.OnSetup(null);
        TemplateRoot.Instance.AddTemplate(other);
        Run("HideBackground(Background.Other)");
        Assert.Equal(0f, otherPanel.alpha);
        Run("ShowBackground(Background.Other)");
        Assert.Equal(1f, otherPanel.alpha);
        Assert.False(background.gameObject.activeSelf);

        Run("PlayAnimation(AnimMenuShow)", "Menu.Top");
        Assert.Equal("AnimMenuShow", Scenes.Template<TemplateBase>("Menu.Top").GetComponent<Animation>().clip.name);
        Animation countdown = Scenes.Template<TemplateBase>("Countdown").GetComponent<Animation>();
        Run("ToggleAnimation(Countdown,AnimMenuHide)");
        // Each ToggleAnimation flips the clip's speed, here from 1 to -1.
        Assert.Equal(1f, countdown["AnimMenuHide"].speed);
        Run("ToggleAnimation(Countdown,AnimMenuHide)");
        Assert.Equal(-1f, countdown["AnimMenuHide"].speed);
    }

    [Fact]
    public void StateCommandsSetComputeNotifyRouteTimeLoadAndQuit()
    {
        Scenes.MainMenu();
        IParameter best = P("Parameter.BestLevel"), days = P("Parameter.LivedDays");
        Run("SetParameter('Parameter.BestLevel','7')");
        Assert.Equal(7, best.Value);
        // Starting from 7, the compound operators give 8, 7, 10, 6, 30 and then 7, because 30/4
        // keeps only the whole 7.
        foreach (var (operation, result) in new[] { ("++", 8), ("--", 7), ("+=3", 10), ("-=4", 6), ("*=5", 30), ("/=4", 7) })
        {
            Run("Math(Parameter.BestLevel" + operation + ")");
            Assert.Equal(result, best.Value);
        }
        // With BestLevel at 7 and 2 as the operand, LivedDays becomes 9, 5, 14 and 3, where 7/2 is
        // cut to 3.
        foreach (var (operation, result) in new[] { ("+", 9), ("-", 5), ("*", 14), ("/", 3) })
        {
            Run("Math(Parameter.LivedDays=Parameter.BestLevel" + operation + "2)");
            Assert.Equal(result, days.Value);
        }
        // The float sound volume of 1 halves to 0.5.
        Run("Math(Parameter.System.Volume.Sound*=0.5)");
        Assert.Equal(0.5f, P("Parameter.System.Volume.Sound").Value);

        IParameter received = null;
        Scenes.Template<TemplateNotifier>("ShowMenuMarket").OnNotify += p => received = p;
        Run("Notify(ShowMenuMarket)");
        // Without a parameter, Notify hands listeners one whose value is the empty string. With
        // one, it passes that parameter.
        Assert.Equal("", received.Value);
        Run("Notify(ShowMenuMarket,Parameter.BestLevel)");
        Assert.Equal(7, received.Value);

        Scenes.Press("Button.Menu.General");
        // Opening the General menu sets the back route to "menu". RouteSet replaces it with "game"
        // in PlayerPrefs, and RouteRun follows it to the gameplay menu.
        Assert.Equal("menu", PlayerPrefs.GetString("Route.Route.Back"));
        Run("RouteSet(Route.Back,game)");
        Run("RouteRun(Route.Back)");
        Assert.Equal("game", PlayerPrefs.GetString("Route.Route.Back"));
        Assert.True(Scenes.Shown("Menu.GamePlay"));

        Cmd("Command.Timer.Advertizer");
        Assert.Equal("False", PlayerPrefs.GetString("Timer.Timer.Advertizer.Advertizer.Banner"));
        // The timer starts 20 minutes in the past with a 10-minute period and has two actions.
        // After the two runs below, BestLevel is 8, the stored next action is Down, and the next
        // time lies more than nine minutes ahead.
        Tree("<Timer name='Timer.Test' storage='Storage' start='-00:20:00' period='00:10:00'>" +
            "<TimerAction name='Up' action='Math(Parameter.BestLevel++)'/><TimerAction name='Down' action='Math(Parameter.BestLevel--)'/></Timer>");
        Run("TimerRun(Timer.Test)");
        Run("TimerRun(Timer.Test)");
        Assert.Equal(8, best.Value);
        Assert.Equal("Down", PlayerPrefs.GetString("Timer.Timer.Test.Action"));
        Assert.True(Scenes.Template<TemplateTimer>("Timer.Test").Time > DateTime.UtcNow.AddMinutes(9));

        // Quit waits its argument in seconds: it has not quit at 0.5 seconds but has by 1.1.
        Run("Quit(1.0)");
        Engine.Run(0.5f);
        Assert.False(Application.QuitCalled);
        Engine.Run(0.6f);
        Assert.True(Application.QuitCalled);
        // Load switches the scene, and the History controller exists one frame later.
        Run("Load(History)");
        Engine.Frame();
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<HistoryController>());
    }

    [Fact]
    public void OptionsApplyCommitsTheTappedSlidersAndMuteAndCancelRestoresThem()
    {
        Scenes.MainMenu();
        IParameter sound = P("Parameter.System.Volume.Sound");
        UISlider slider = Node<UISlider>("Slider.Sound");
        Program.Play("Button.Menu.General");
        Program.Play("Button.General.Options");
        // 30% along the music slider, which runs from 400 440 to 880 440.
        Program.Play("544 440");
        // Muting sets the local sound volume to 0, and Apply commits 0.3 music and 0 sound to
        // PlayerPrefs.
        Program.Play("Toggle.Mute");
        Program.Play("Button.Options.Apply");
        Assert.True(Scenes.Shown("Menu.Main"));
        Assert.Equal(0.3f, P("Parameter.System.Volume.Music").ValueAsFloat, 3);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Parameter.System.Volume.Music", 0f), 3);
        Assert.Equal(0f, PlayerPrefs.GetFloat("Parameter.System.Volume.Sound", 1f));

        Scenes.Press("Button.Menu.General");
        Scenes.Press("Button.General.Options");
        // Cancel discards the slider moved to 0.9: sound stays 0 and the slider goes back to 0.
        slider.value = 0.9f;
        Scenes.Press("Button.Options.Cancel");
        Assert.False(Scenes.Shown("Menu.Options"));
        Assert.Equal(0f, sound.Value);
        Assert.Equal(0f, slider.value);
    }

    [Fact]
    public void ParametersKeepTheirTypesStoreUnderTheirNamesAndBindLabelsSlidersAndToggles()
    {
        Scenes.MainMenu();
        IParameter level = P("Parameter.Gameplay.Level"), lives = P("Parameter.Gameplay.Lives");
        // Each parameter keeps the type of its value, here bool and float.
        Assert.IsType<bool>(P("Parameter.FirstGame").Value);
        Assert.IsType<float>(lives.Value);
        int changes = 0;
        level.OnChange += p => changes++;
        level.Value = 7;
        // Setting the same value again does not raise OnChange, so it fires once for two sets.
        level.Value = 7;
        Assert.Equal(1, changes);
        Assert.Equal(7, PlayerPrefs.GetInt("Parameter.Gameplay.Level", 0));
        // Braced names are replaced by parameter values when read. BestLevel is 0 here.
        ParameterLiteral literal = new ParameterLiteral { Value = "Level {Parameter.Gameplay.Level} of {Parameter.BestLevel}" };
        Assert.Equal("Level 7 of 0", literal.Value);

        // Setting the label template writes both the label text and the bound sardine parameter.
        Scenes.Template<TemplateLabel>("Label.Sardines").Value = 55;
        Assert.Equal("55", Node<UILabel>("Label.Sardines").text);
        Assert.Equal(55, P("Parameter.Gameplay.TotalSardins").Value);
        UISlider slider = Node<UISlider>("Slider.Lives");
        // The slider binding works both ways: parameter to slider and slider to parameter.
        lives.Value = 0.25f;
        Assert.Equal(0.25f, slider.value);
        slider.value = 0.5f;
        Assert.Equal(0.5f, lives.Value);

        IParameter local = Scenes.Template<TemplateOptions>("Menu.Options").GetChildTemplate<TemplateParameter>("Parameter.System.Volume.Sound");
        UIToggle mute = Node<UIToggle>("Toggle.Mute");
        Assert.False(mute.value);
        // Checking mute zeroes the local volume. Setting a nonzero volume unchecks mute and plays
        // the tap sound.
        mute.value = true;
        Assert.Equal(0f, local.Value);
        AudioSource tap = GameObject.Find("NGUITools.PlaySound").GetComponent<AudioSource>();
        tap.Stop();
        local.Value = 0.7f;
        Assert.False(mute.value);
        Assert.True(tap.isPlaying);
    }

    [Fact]
    public void ParametersClampToTheirBoundsAndAStoredValueWinsAtTheNextStart()
    {
        Scenes.MainMenu();
        IParameter lives = P("Parameter.Gameplay.Lives");
        lives.Value = 1.5f;
        // Lives are kept between 0 and 1.
        Assert.Equal(1f, lives.Value);
        lives.Value = -2f;
        Assert.Equal(0f, lives.Value);
        // The initial 9 is kept even though the maximum is 5.7, because the bounds apply when a
        // value is set. This integer parameter then gives 5 for 6 and 0 for -1.
        IParameter count = (IParameter)Tree("<Parameter name='Count' value='9' min='0.5' max='5.7'/>").Children[0];
        Assert.Equal(9, count.Value);
        count.Value = 6;
        Assert.Equal(5, count.Value);
        count.Value = -1;
        Assert.Equal(0, count.Value);

        P("Parameter.Gameplay.Level").Value = 4;
        P("Parameter.VictimFox").Value = true;
        Run("RouteSet(Route.Back,game)");
        Application.Quit();
        // The restart keeps the saved prefs folder. Level 4, the fox flag, the lives clamped to 0
        // and the back route all come back from it.
        Scenes.Fresh(PlayerPrefs.Folder);
        Scenes.Screen();
        Assert.Equal(4, P("Parameter.Gameplay.Level").Value);
        Assert.Equal(true, P("Parameter.VictimFox").Value);
        Assert.Equal(0f, P("Parameter.Gameplay.Lives").Value);
        Run("RouteRun(Route.Back)");
        Assert.True(Scenes.Shown("Menu.GamePlay"));
    }

    [Fact]
    public void ExpressionsNestQuoteReadLiveParametersAndKeepUnknownNamesAsText()
    {
        Scenes.MainMenu();
        IParameter level = P("Parameter.Gameplay.Level");
        level.Value = 3;
        // Square brackets read the parameter each time the expression runs, giving 3 and then 4.
        // The quoted argument keeps its comma.
        IExpression browse = Expression.Create(Scenes.Template<TemplateBase>("Menu.Main"), "ShowBrowser('https://studio.example/[Parameter.Gameplay.Level], now')");
        browse.Execute();
        level.Value = 4;
        browse.Execute();
        // A name that matches nothing is passed on as plain text.
        Run("ShowBrowser(NoSuchCommand)");
        Assert.Equal(new[] { "https://studio.example/3, now", "https://studio.example/4, now", "NoSuchCommand" }, Application.OpenedURLs);

        IParameter received = null;
        Scenes.Template<TemplateNotifier>("ShowMenuMarket").OnNotify += p => received = p;
        Run("Notify(ShowMenuMarket,[[Parameter.Gameplay.Level]])");
        Assert.Equal(4, received.Value);
        // Log only writes the expression out, so level stays 4.
        Expression.Create(Scenes.Template<TemplateBase>("Menu.Main"), "Math(Parameter.Gameplay.Level++)").Log();
        Assert.Equal(4, level.Value);
    }

    [Fact]
    public void MalformedExpressionsAreLoggedAndChangeNothing()
    {
        Scenes.MainMenu();
        Run("Math(Parameter.BestLevel+)");
        Run("Math(Parameter.BestLevel+=1,2)");
        // The parameter name is quoted in the working SetParameter call of the state test, and
        // unquoted it logs that it can't find the parameter.
        Run("SetParameter(Parameter.BestLevel,'5')");
        Run("ShowDialog(Dialog.Rate)");
        Assert.Equal(0, P("Parameter.BestLevel").Value);
        Assert.False(Scenes.Shown("Dialog.Rate"));
        foreach (string error in new[] { "ExpressionCommandMath - 'Menu.Main' expression contains errors: Parameter.BestLevel+",
            "ExpressionCommandMath - 'Menu.Main' has incorrect parameters", "ExpressionCommandSetParameter 'Menu.Main' can't find parameter",
            "ExpressionCommandShowDialog 'Menu.Main' has incorrect parameters" })
        {
            // Each malformed call logs an error beginning with its text and changes nothing.
            Assert.Contains(Debug.Messages, m => m.StartsWith("Error: " + error));
        }
    }

    /// <summary>A start whose saved lives timer fell due that long ago; returns the "UpLives" notifications it replays.</summary>
    static int StartWithLivesTimerDue(string prefs, double minutesAgo)
    {
        // A null folder starts with empty prefs. Lives start at 0, and the lives timer fell due
        // minutesAgo minutes back.
        Scenes.Fresh(prefs);
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        PlayerPrefs.SetFloat("Parameter.Gameplay.Lives", 0f);
        PlayerPrefs.SetString("Timer.Timer.Lives.Time", DateTime.UtcNow.AddMinutes(-minutesAgo).ToString(CultureInfo.InvariantCulture));
        Application.LoadLevel(ScreenScene.Name);
        Engine.Frame();
        int ups = 0;
        // The listener is attached between the two frames, so the replays counted are the ones
        // that run in the second frame.
        Scenes.Template<TemplateNotifier>("UpLives").OnNotify += p => ups++;
        Engine.Frame();
        return ups;
    }

    [Fact]
    public void LivesTimerReplaysMissedPeriodsAndHeartsShowTheRefillCountdown()
    {
        // Due 22 minutes ago with a 10-minute period, it replays at −22, −12 and −2: three ups of
        // 0.25 bring lives to 0.75. The next one is 8 minutes away, shown as 07:59 or 08:00.
        Assert.Equal(3, StartWithLivesTimerDue(null, 22));
        IParameter lives = P("Parameter.Gameplay.Lives");
        Assert.Equal(0.75f, lives.Value);
        HeartManager hearts = UnityEngine.Object.FindObjectOfType<HeartManager>();
        Assert.True(hearts.TimerPanel.gameObject.activeSelf);
        Engine.Run(1.1f);
        Assert.Matches("^0(7:5[89]|8:00)$", hearts.OutputLabel.text);

        // Full lives hide the countdown panel. Dropping below full shows it again and restarts a
        // whole 10:00 period, which is saved to PlayerPrefs.
        lives.Value = 1f;
        Assert.False(hearts.TimerPanel.gameObject.activeSelf);
        lives.Value = 0.75f;
        Assert.True(hearts.TimerPanel.gameObject.activeSelf);
        Engine.Run(1.1f);
        Assert.Matches("^(09:5[89]|10:00)$", hearts.OutputLabel.text);
        Assert.Equal(Scenes.Template<TemplateTimer>("Timer.Lives").Time.ToString(CultureInfo.InvariantCulture), PlayerPrefs.GetString("Timer.Timer.Lives.Time"));
    }

    [Fact]
    public void TimerReplaysAtMost33PeriodsAndADeactivatedActionStaysOffAfterARestart()
    {
        // 1000 minutes would be 100 periods, but only 33 are replayed, and lives stop at 1.
        Assert.Equal(33, StartWithLivesTimerDue(null, 1000));
        Assert.Equal(1f, P("Parameter.Gameplay.Lives").Value);
        Run("TimerDeactivate(Timer.Lives,Lives.Up)");
        Application.Quit();
        // The deactivated Up action stays off after the restart, so 25 minutes overdue replays
        // nothing and logs that no action is active.
        Assert.Equal(0, StartWithLivesTimerDue(PlayerPrefs.Folder, 25));
        Assert.Contains("TemplateTimer.RunNextAction - there is no active actions: Timer.Lives", Debug.Messages);
    }

    const string RateKey = "PLACEHOLDERPRODUCTID.rate.";

    /// <summary>A start whose rate prompt was last offered in that year (none when 0), after its first check is due.</summary>
    static TemplateRate StartWithRateOffered(int year, bool rated)
    {
        Scenes.Fresh();
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        PlayerPrefs.SetString(RateKey + "israted", rated.ToString());
        // The year is stored with month 1 and day 1, so any earlier year is a full span ago.
        if (year > 0) foreach (string part in new[] { "year", "month", "day" }) PlayerPrefs.SetInt(RateKey + "update." + part, part == "year" ? year : 1);
        Scenes.Screen();
        // The first check runs between 2.8 and 3 seconds after the start.
        Engine.Run(2.8f);
        Assert.False(Scenes.Shown("Dialog.Rate"));
        Engine.Run(0.2f);
        return Scenes.Template<TemplateRate>("Services.Rate");
    }

    [Fact]
    public void RatePromptsOnceTheSpanHasPassedAndStoresTheRatedFlag()
    {
        TemplateRate rate = StartWithRateOffered(DateTime.Now.Year - 1, false);
        Assert.True(Scenes.Shown("Dialog.Rate"));
        // Showing the prompt stores the rated flag and this year as the last offer, and OnRate
        // stays scheduled.
        Assert.Equal("True", PlayerPrefs.GetString(RateKey + "israted"));
        Assert.Equal(DateTime.Now.Year, PlayerPrefs.GetInt(RateKey + "update.year", 0));
        Assert.True(rate.IsInvoking("OnRate"));
    }

    [Fact]
    public void RateWaitsAFullSpanFromTheFirstStartAndStopsOnceRated()
    {
        // With no date saved, today is stored and nothing is shown. Once rated, OnRate is no
        // longer scheduled.
        Assert.True(StartWithRateOffered(0, false).IsInvoking("OnRate"));
        Assert.False(Scenes.Shown("Dialog.Rate"));
        Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt(RateKey + "update.day", 0));
        Assert.False(StartWithRateOffered(DateTime.Now.Year - 1, true).IsInvoking("OnRate"));
        Assert.False(Scenes.Shown("Dialog.Rate"));
    }

    [Fact]
    public void ScoresCountTheirParametersUpWhenShown()
    {
        Scenes.MainMenu();
        P("Parameter.LivedDays").Value = 10;
        Cmd("Command.Menu.Scores.Win.Show");
        UILabel shown = Node<UILabel>("Label.LivedDays");
        Engine.Run(0.5f);
        // Counting up to 10, the label shows between 2 and 8 at half a second and exactly "10" by
        // 1.2 seconds.
        Assert.InRange(float.Parse(shown.text, CultureInfo.InvariantCulture), 2f, 8f);
        Engine.Run(0.7f);
        Assert.Equal("10", shown.text);
    }

    [Fact]
    public void TopFillsOneItemPerRowEachTimeItIsShown()
    {
        Scenes.MainMenu();
        Scenes.Press("Button.Top");
        Scenes.Press("Button.Top.Back");
        Scenes.Press("Button.Top");
        var items = Scenes.Template<TemplateTop>("Menu.Top").transform.Cast<Transform>()
            .Where(t => t.gameObject.activeSelf && t.GetComponent<TemplateItem>() != null).ToList();
        // Showing the list twice still leaves three active items, not six.
        Assert.Equal(3, items.Count);
        Assert.Equal("Player 1", InterfaceNodes.Find(items[0], "Name").GetComponent<UILabel>().text);
        Assert.Equal("10", InterfaceNodes.Find(items[2], "Score").GetComponent<UILabel>().text);
    }

    [Fact]
    public void SizeTextureSpriteResourceMusicAndSoundTemplatesWork()
    {
        Scenes.MainMenu();
        P("Parameter.System.Volume.Sound").Value = 0.4f;
        Scenes.Press("Button.Top");
        // The size template scales Top to 0.8, and the sound volume of 0.4 reaches NGUI's tap
        // sound.
        Assert.Equal(0.8f, Scenes.Template<TemplateTop>("Menu.Top").transform.localScale.y);
        Assert.Equal("Top", Node<UITexture>("Texture.Top").mainTexture.name);
        Assert.NotNull(Scenes.Template<TemplateSprite>("Sprite.Top"));
        Assert.Equal(TemplateResource.ResourceType.Animation, TemplateResource.FindResource("AnimMenuShow").Type);
        Scenes.Press("Button.Top.Back");
        Assert.Equal(0.4f, GameObject.Find("NGUITools.PlaySound").GetComponent<AudioSource>().volume);

        P("Parameter.System.Volume.Music").Value = 0.5f;
        TemplateMusic first = Scenes.Template<TemplateMusic>("Music.GP_1"), second = Scenes.Template<TemplateMusic>("Music.GP_2");
        AudioSource one = first.GetComponent<AudioSource>(), two = second.GetComponent<AudioSource>();
        first.Play();
        // The menu's music fades out first.
        Assert.True(Scenes.RunUntil(() => one.volume == 0.5f, 2f));
        second.Play();
        // Between tracks, the first fades down and the second waits silent. About 1.3 seconds
        // later the second plays at 0.5 and the first is at 0.
        Engine.Run(0.3f);
        Assert.InRange(one.volume, 0.1f, 0.4f);
        Assert.False(two.isPlaying);
        Engine.Run(1f);
        Assert.True(two.isPlaying);
        Assert.Equal(0f, one.volume);
        Assert.Equal(0.5f, two.volume, 3);
        // Stopped, then another track before the fade ends: the stopped one still fades out.
        second.Stop();
        Engine.Run(0.2f);
        first.Play();
        Engine.Run(0.5f);
        Assert.Equal(0f, two.volume);
    }

    [Fact]
    public void ResourcesLogUnknownExtensionsAndMusicVolumeMayBeANumber()
    {
        Scenes.MainMenu();
        TemplateGroup tree = Tree("<Resource name='Top.Text' file='Top.txt'/><Resource name='Odd' file='Sounds/Tap.xyz'/>" +
            "<Resource name='Bare' file='Top'/><Music name='Music.Test' audioclip='Tap' volume='0.25'/>");
        // An unknown extension and a missing one each log their own error, and the unsupported
        // resource gives no text.
        Assert.Contains("Error: ResourceTemplate - unsupported resource extension xyz of the resource Odd", Debug.Messages);
        Assert.Contains("Error: ResourceTemplate - incorrect resource extension Top of the resource Bare", Debug.Messages);
        Assert.Null(TemplateResource.FindResource("Odd").AsText);
        // The text resource parses into a table of three rows.
        Assert.Equal(3, Data.GetFromResource("Top.Text").Tables.First().Rows.Count());
        ((TemplateMusic)tree.Children[3]).Play();
        Engine.Run(0.5f);
        // A numeric volume attribute sets the track's volume directly, here 0.25.
        Assert.Equal(0.25f, tree.Children[3].GetComponent<AudioSource>().volume, 3);
    }
}
