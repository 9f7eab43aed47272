using UnityEngine;

/// <summary>
/// The scene nodes that src/Resources/Configuration.xml binds to (its `bind` attributes). Create
/// must run on the TemplateRoot's GameObject before the TemplateRoot starts: a bound node is found
/// by name under the binding template's own GameObject, so the top-level targets are children of
/// the root and the targets of nested templates are children of their parent's node.
/// </summary>
public static class InterfaceNodes
{
    /// <summary>The lives refill timer of the configuration, for HeartManager.TimerName.</summary>
    public const string LivesTimer = "Timer.Lives";

    /// <summary>Where the interface camera sees the buttons: the screen is 3.2 wide and 2 high around it.</summary>
    public static readonly Vector3 GeneralButton = new Vector3(1.5f, 0.9f, 0);
    public static readonly Vector3 PlayButton = new Vector3(1.5f, -0.9f, 0);

    public static void Create(Transform uiRoot)
    {
        // Slider bound to Parameter.Gameplay.Lives; HeartManager.HeartSlider.
        Build.Add<UISlider>("Slider.Lives", uiRoot);
        // Labels bound to Parameter.Gameplay.TotalSardins and Parameter.Gameplay.LevelShare.
        Build.Add<UILabel>("Label.Sardines", uiRoot);
        Build.Add<UILabel>("Label.Level", uiRoot);

        // Panel played by Command.Number ("Number" clip). GameStartController and its Animation
        // holding the "Number" clip (with the ShowTutorial event) belong on this node.
        Build.Node("Countdown", uiRoot);

        // Menus, dialogs and panels start hidden; the commands show them. Each holds its buttons.
        foreach (string[] window in Windows)
        {
            Window(uiRoot, window);
        }
        foreach (string dialog in CloseDialogs)
        {
            Window(uiRoot, "Dialog." + dialog, "Button." + dialog + ".Close");
        }

        // Background behind the menus: ShowBackground/HideBackground set its alpha.
        Build.Add<UIPanel>("Background", uiRoot);

        // Main menu. GUIController.NewGameOn finds it by name and plays this clip on it.
        Find(uiRoot, "Menu.Main").AddComponent<Animation>().AddClip(Resources.Load<AnimationClip>("Animations/MenuMain1Hide_NewGame"), "MenuMain1Hide_NewGame");

        // Purchase confirmation: the ButtonBuy* buttons add what they sell to its label's question (LabelDialogCheck).
        Build.Add<UILabel>("Label.Check", Find(uiRoot, "Dialog.Check").transform).text = "Buy ";

        // The win menu's copy of Parameter.LivedDays, counted up when the menu shows.
        Build.Add<UILabel>("Label.LivedDays", Find(uiRoot, "Menu.Scores.Win").transform);

        // Options menu; its sliders edit the local volume copies. Each takes touches on its collider,
        // the sliders along their width.
        Transform options = Find(uiRoot, "Menu.Options").transform;
        Build.Box(Build.Add<UISlider>("Slider.Sound", options).gameObject, new Vector3(1.2f, 0.15f, 0.1f)).transform.localPosition = new Vector3(0, 0.4f, 0);
        Build.Box(Build.Add<UISlider>("Slider.Music", options).gameObject, new Vector3(1.2f, 0.15f, 0.1f)).transform.localPosition = new Vector3(0, 0.1f, 0);
        Build.Box(Build.Add<UIToggle>("Toggle.Mute", options).gameObject, new Vector3(0.15f, 0.15f, 0.1f)).transform.localPosition = new Vector3(0, -0.2f, 0);

        // Top list (TemplateTop fills it in OnEnable); the item prototype (cloned as "Top.Item")
        // has one label per column of Top.txt; a picture and a sprite.
        Transform top = Find(uiRoot, "Menu.Top").transform;
        Build.Add<UITexture>("Texture.Top", top);
        Build.Add<UISprite>("Sprite.Top", top);
        GameObject item = Build.Node("Item", top);
        Build.Add<UILabel>("Name", item.transform);
        Build.Add<UILabel>("Score", item.transform);
    }

    /// <summary>Each window, then the buttons the configuration binds in it.</summary>
    static readonly string[][] Windows =
    {
        new[] { "Panel.Client", "Button.Game.General" },
        new[] { "Menu.Main", "Button.Continue", "Button.NewGame", "Button.Menu.General", "Button.Top", "Button.Leaderboard", "Button.Achievements" },
        new[] { "Menu.GamePlay" },
        new[] { "Menu.Market", "Button.Market.Play", "Button.Market.Back", "Button.Market.Left", "Button.Market.Right", "Button.MoreSardines",
            "Button.Share", "Button.Subscribe", "Button.Feedback" },
        new[] { "Menu.Scores.Win", "Button.Win.NextLevel" },
        new[] { "Menu.Scores.Loose", "Button.Loose.Continue" },
        new[] { "Menu.Options", "Button.Options.Apply", "Button.Options.Cancel" },
        new[] { "Menu.Top", "Button.Top.Back" },
        new[] { "Dialog.General", "Button.General.Back", "Button.General.Options", "Button.Home", "Button.Exit" },
        new[] { "Dialog.Check", "Button.Check.Yes", "Button.Check.No" },
        new[] { "Dialog.CheckNewGame", "Button.CheckNewGame.Yes", "Button.CheckNewGame.No" },
        new[] { "Dialog.Rate", "Button.Rate.Rate", "Button.Rate.Later" },
    };

    /// <summary>The dialogs with a close button alone.</summary>
    static readonly string[] CloseDialogs =
    {
        "CheckMoney1", "CheckMoney2", "CheckMoney3", "CheckSlots", "CheckLives", "ThanksShare", "Tutorial.Save", "Tutorial.PanicAnimals",
        "Tutorial.SmashDownTheIce", "Tutorial.Freeze", "Tutorial.Divert", "Tutorial.SkyNemesis", "Tutorial.Liberation", "Tutorial.WatchOut",
        "Tutorial.GreenPeace",
    };

    /// <summary>
    /// A hidden window with its buttons in a row across its lower half; the general buttons sit in the
    /// top right corner and the play button in the bottom right one. A dialog covers the screen in
    /// front of the menus, so a touch beside its buttons reaches nothing beneath it.
    /// </summary>
    static void Window(Transform uiRoot, params string[] nameAndButtons)
    {
        GameObject window = Build.Node(nameAndButtons[0], uiRoot);
        bool dialog = window.name.StartsWith("Dialog.");
        if (dialog)
        {
            GameObject cover = Build.Node("Cover", window.transform);
            cover.transform.localPosition = new Vector3(0, 0, -1f);
            Build.Box(cover, new Vector3(3.2f, 2f, 0.1f));
        }
        int row = 0;
        for (int i = 1; i < nameAndButtons.Length; i++)
        {
            string button = nameAndButtons[i];
            GameObject go = Build.Node(button, window.transform);
            Build.Box(go, new Vector3(0.3f, 0.15f, 0.1f));
            if (button.EndsWith(".General"))
            {
                go.transform.localPosition = GeneralButton;
            }
            else if (button == "Button.Market.Play")
            {
                go.transform.localPosition = PlayButton;
            }
            else
            {
                go.transform.localPosition = new Vector3(-1.2f + 0.4f * row++, dialog ? -0.4f : -0.6f, dialog ? -2f : 0);
            }
        }
        window.SetActive(false);
    }

    public static UISlider LivesSlider(Transform uiRoot)
    {
        return Find(uiRoot, "Slider.Lives").GetComponent<UISlider>();
    }

    public static UILabel CheckLabel(Transform uiRoot)
    {
        return Find(uiRoot, "Label.Check").GetComponent<UILabel>();
    }

    public static GameObject Countdown(Transform uiRoot)
    {
        return Find(uiRoot, "Countdown");
    }

    /// <summary>The first node of that name under the root, inactive ones included.</summary>
    public static GameObject Find(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name) return child.gameObject;
            GameObject found = Find(child, name);
            if (found != null) return found;
        }
        return null;
    }
}
