using UnityEngine;

/// <summary>
/// The scene nodes that src/Resources/Configuration.xml binds to (its `bind` attributes). Build
/// must run on the TemplateRoot's GameObject before the TemplateRoot starts: a bound node is found
/// by name under the binding template's own GameObject, so the top-level targets are children of
/// the root and the targets of nested templates are children of their parent's node.
/// </summary>
public static class InterfaceNodes
{
    /// <summary>The lives refill timer of the configuration, for HeartManager.TimerName.</summary>
    public const string LivesTimer = "Timer.Lives";

    public static void Build(Transform uiRoot)
    {
        // Slider bound to Parameter.Gameplay.Lives; HeartManager.HeartSlider.
        Widget<UISlider>("Slider.Lives", uiRoot);
        // Labels bound to Parameter.Gameplay.TotalSardins and Parameter.Gameplay.LevelShare.
        Widget<UILabel>("Label.Sardines", uiRoot);
        Widget<UILabel>("Label.Level", uiRoot);

        // Panel played by Command.Number ("Number" clip). GameStartController and its Animation
        // holding the "Number" clip (with the ShowTutorial event) belong on this node.
        Node("Countdown", uiRoot);

        // Menus, dialogs and panels start hidden; the commands show them.
        foreach (string window in Windows)
        {
            Node(window, uiRoot).SetActive(false);
        }

        // Background behind the menus: ShowBackground/HideBackground set its alpha.
        Widget<UIPanel>("Background", uiRoot);

        // Main menu. GUIController.NewGameOn finds it by name and plays this clip on it.
        Find(uiRoot, "Menu.Main").AddComponent<Animation>().AddClip(Resources.Load<AnimationClip>("Animations/MenuMain1Hide_NewGame"), "MenuMain1Hide_NewGame");

        // Purchase confirmation: the ButtonBuy* buttons write into its label (LabelDialogCheck).
        Widget<UILabel>("Label.Check", Find(uiRoot, "Dialog.Check").transform);

        // The general dialog's home and exit buttons, which ControllerButtonExitAndHome switches.
        Node("Button.Home", Find(uiRoot, "Dialog.General").transform);
        Node("Button.Exit", Find(uiRoot, "Dialog.General").transform);

        // Options menu, inactive until shown; its sliders edit the local volume copies.
        GameObject options = Node("Menu.Options", uiRoot);
        options.SetActive(false);
        Widget<UISlider>("Slider.Sound", options.transform);
        Widget<UISlider>("Slider.Music", options.transform);
        Widget<UIToggle>("Toggle.Mute", options.transform);

        // Top list, inactive until shown (TemplateTop fills it in OnEnable); the item prototype
        // (cloned as "Top.Item") has one label per column of Top.txt; a picture and a sprite.
        GameObject top = Node("Menu.Top", uiRoot);
        top.SetActive(false);
        Widget<UITexture>("Texture.Top", top.transform);
        Widget<UISprite>("Sprite.Top", top.transform);
        GameObject item = Node("Item", top.transform);
        Widget<UILabel>("Name", item.transform);
        Widget<UILabel>("Score", item.transform);
    }

    static readonly string[] Windows =
    {
        "Panel.Client", "Menu.Main", "Menu.GamePlay", "Menu.Market", "Menu.Scores.Win", "Menu.Scores.Loose", "Dialog.General", "Dialog.Check",
        "Dialog.CheckMoney1", "Dialog.CheckMoney2", "Dialog.CheckMoney3", "Dialog.CheckSlots", "Dialog.CheckLives", "Dialog.CheckNewGame",
        "Dialog.ThanksShare", "Dialog.Rate", "Dialog.Tutorial.Save", "Dialog.Tutorial.PanicAnimals", "Dialog.Tutorial.SmashDownTheIce",
        "Dialog.Tutorial.Freeze", "Dialog.Tutorial.Divert", "Dialog.Tutorial.SkyNemesis", "Dialog.Tutorial.Liberation",
        "Dialog.Tutorial.WatchOut", "Dialog.Tutorial.GreenPeace",
    };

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

    static GameObject Node(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    static T Widget<T>(string name, Transform parent) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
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
