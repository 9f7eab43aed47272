/*
 * Plays the game scene through the test host to check its flow: tutorials that appear at set
 * moments and pause the game until closed, the pause and general dialogs, and Escape and app
 * pause. It also covers sound and music volumes with crossfades, day and night by level parity,
 * the blizzard perk, and the camera's fit and rocking. Most tests begin with Start, which clears
 * saved settings, marks chosen tutorials seen and stocks perks, and Play then sets a level and
 * presses through the menu.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Tutorials, pause and resume, audio and music, day and night, the blizzard, the camera's fit and rocking.</summary>
public class GameFlowTests
{
    // Tutorials

    [Fact]
    public void CountdownEndShowsPanicAnimalsThenSmashDownTheIceEachOnceAndPausing()
    {
        Scenes.Fresh();
        Scenes.Screen();
        // The countdown ends between 5.8 and 6.1 s, when PanicAnimals shows.
        Engine.Run(5.8f);
        Assert.False(Scenes.Shown("Dialog.Tutorial.PanicAnimals"));
        Engine.Run(0.3f);
        Assert.True(Scenes.Shown("Dialog.Tutorial.PanicAnimals"));
        // Showing the tutorial saves its flag as false, the value Start uses for seen tutorials,
        // and pauses the game.
        Assert.Equal(false, Scenes.Parameter("Parameter.Panel.PanicAnimals").Value);
        Assert.True(Timer.Instance.Pause);
        // Six paused seconds do not bring the next tutorial while the first is open.
        Engine.Run(6f);
        Assert.False(Scenes.Shown("Dialog.Tutorial.SmashDownTheIce"));

        Scenes.Press("Button.Tutorial.PanicAnimals.Close");
        Assert.False(Timer.Instance.Pause);
        Assert.True(Scenes.RunUntil(() => Scenes.Shown("Dialog.Tutorial.SmashDownTheIce"), 6f));
        // The clock stood still while paused, so SmashDownTheIce comes near 11 s of game time,
        // about five seconds after PanicAnimals at about 6 s.
        Assert.InRange(Timer.Instance.time, 10.9f, 11.2f);
        Assert.Equal(false, Scenes.Parameter("Parameter.Panel.SmashDownTheIce").Value);
        Assert.True(Timer.Instance.Pause);
    }

    [Fact]
    public void FirstHunterToCatchShowsWatchOutASecondLater()
    {
        // Every tutorial but WatchOut is marked seen, so only WatchOut can show.
        Start(true, Scenes.TutorialFlags.Where(f => f != "Dialog.WatchOut").ToArray());
        Play(1);
        Assert.True(Scenes.RunUntil(() => Hunters("PreCatch"), 60f));
        float clock = Timer.Instance.time;
        Assert.True(Scenes.RunUntil(() => Scenes.Shown("Dialog.Tutorial.WatchOut"), 2f));
        // WatchOut follows a hunter's first PreCatch state by about one second of game time.
        Assert.InRange(Timer.Instance.time - clock, 0.9f, 1.1f);
        Assert.Equal(false, Scenes.Parameter("Parameter.Dialog.WatchOut").Value);
        Assert.True(Timer.Instance.Pause);
    }

    [Fact]
    public void APerksBonusComingUpShowsThatPerksTutorialOnce()
    {
        // Only PanicAnimals and WatchOut are marked seen, leaving the perk tutorials unseen.
        Start(true, new[] { "Panel.PanicAnimals", "Dialog.WatchOut" });
        Play(1);
        string[] perks = { "SlowDown", "Phone", "HelicopterDropDown", "Exemption", "Rescue" };
        // Paired by index with perks: SlowDown brings Freeze, Phone brings Divert, and so on.
        string[] tutorials = { "Freeze", "Divert", "SkyNemesis", "Liberation", "GreenPeace" };
        for (int i = 0; i < perks.Length; i++)
        {
            string perk = perks[i], tutorial = tutorials[i];
            // Handed out as a falling obstacle hands out its bonus.
            PoolManagerBonuses.Instance.GetObjectByHash("Bonus" + perk);
            // Each tutorial shows between 2.9 and 3.1 s after its bonus is handed out.
            Engine.Run(2.9f);
            Assert.False(Scenes.Shown("Dialog.Tutorial." + tutorial));
            Engine.Run(0.2f);
            Assert.True(Scenes.Shown("Dialog.Tutorial." + tutorial));
            Assert.Equal(false, Scenes.Parameter("Parameter.Dialog." + tutorial).Value);
            Assert.True(Timer.Instance.Pause);
            Scenes.Press("Button.Tutorial." + tutorial + ".Close");
        }

        // A second SlowDown bonus brings no Freeze tutorial and no pause: each perk tutorial shows
        // once.
        PoolManagerBonuses.Instance.GetObjectByHash("BonusSlowDown");
        Engine.Run(4f);
        Assert.False(Scenes.Shown("Dialog.Tutorial.Freeze"));
        Assert.False(Timer.Instance.Pause);
    }

    [Fact]
    public void SeenTutorialsStayHiddenAndTheResetFlagMarksThemAllUnseen()
    {
        // Without the menu flag and with every tutorial seen, twelve seconds bring neither a
        // tutorial nor a pause.
        Start(false, Scenes.TutorialFlags);
        Engine.Run(12f);
        Assert.False(Timer.Instance.Pause);
        // A dialog's name is the flag's part after the dot: "Panel.PanicAnimals" gives
        // "Dialog.Tutorial.PanicAnimals".
        Assert.DoesNotContain(Scenes.TutorialFlags, f => Scenes.Shown("Dialog.Tutorial." + f.Split('.')[1]));

        Scenes.Fresh();
        foreach (string flag in Scenes.TutorialFlags) PlayerPrefs.SetString("Parameter." + flag, "False");
        // The scene with the controller's reset flag ticked.
        Engine.RegisterScene(ScreenScene.Name, () =>
        {
            ScreenScene.Create();
            UnityEngine.Object.FindObjectOfType<TutorialsController>().IsResetTutorials = true;
        });
        Scenes.Screen();
        // Though every flag was saved as seen, each reads true after the reset.
        Assert.All(Scenes.TutorialFlags, f => Assert.Equal(true, Scenes.Parameter("Parameter." + f).Value));
    }

    // Pause and resume

    [Fact]
    public void PauseButtonFreezesTheCountdownAndTheBannerAndBackResumesThem()
    {
        Scenes.Fresh();
        Scenes.Screen();
        // The countdown's Number animation, whose speed shows whether the pause reached it.
        AnimationState number = GameStartController.Instance.GetComponent<Animation>()["Number"];
        Scenes.Press("Button.Game.General");
        Assert.True(Scenes.Shown("Dialog.General"));
        Assert.True(Timer.Instance.Pause);
        Assert.Equal(0f, number.speed);
        Assert.Equal(0f, PanelNextWaveController.Instance.anim.speed);
        // Eight paused seconds bring no tutorial, which without the pause shows near 6 s.
        Engine.Run(8f);
        Assert.False(Scenes.Shown("Dialog.Tutorial.PanicAnimals"));

        Scenes.Press("Button.General.Back");
        Assert.False(Timer.Instance.Pause);
        Assert.Equal(GameStatus.Start, LevelGenerator.Instance.StatusGame);
        Assert.Equal(1f, number.speed);
        Assert.Equal(1f, PanelNextWaveController.Instance.anim.speed);
        Assert.True(Scenes.RunUntil(() => Scenes.Shown("Dialog.Tutorial.PanicAnimals"), 7f));

        Scenes.Press("Button.Tutorial.PanicAnimals.Close");
        Assert.False(Timer.Instance.Pause);
        // The PauseOn and PauseOff notifiers pause and resume the same way as the buttons.
        Scenes.Template<TemplateNotifier>("PauseOn").Notify();
        Assert.True(Timer.Instance.Pause);
        Scenes.Template<TemplateNotifier>("PauseOff").Notify();
        Assert.False(Timer.Instance.Pause);
    }

    [Fact]
    public void PauseButtonOverATutorialGivesTheWholeGameBackOnResume()
    {
        Scenes.Fresh();
        Scenes.Screen();
        Assert.True(Scenes.RunUntil(() => Scenes.Shown("Dialog.Tutorial.PanicAnimals"), 7f));
        // Pause and back over the open PanicAnimals tutorial resume the whole game, the hunters'
        // animators included, while the tutorial stays open.
        Scenes.Press("Button.Game.General");
        Scenes.Press("Button.General.Back");

        Assert.False(Timer.Instance.Pause);
        Assert.Equal(GameStatus.Start, LevelGenerator.Instance.StatusGame);
        Assert.All(BotHunter.GetHunters(), h => Assert.True(h.GetComponent<Animator>().enabled));
        Scenes.Press("Button.Tutorial.PanicAnimals.Close");
        Assert.Equal(GameStatus.Start, LevelGenerator.Instance.StatusGame);
        Assert.True(Scenes.RunUntil(() => Scenes.Shown("Dialog.Tutorial.SmashDownTheIce"), 6f));
    }

    [Fact]
    public void EscapeAndLeavingTheAppShowTheGeneralDialogOnlyDuringPlay()
    {
        Start(true, Scenes.TutorialFlags);
        // At the main menu Escape sends the app to the background, counted by AndroidJavaObject,
        // and leaving the app shows no general dialog.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(1, AndroidJavaObject.MoveTaskToBackCount);
        Engine.Broadcast("OnApplicationPause", true);
        Assert.False(Scenes.Shown("Dialog.General"));

        Play(1);
        Engine.Broadcast("OnApplicationPause", true);
        Assert.True(Scenes.Shown("Dialog.General"));
        Assert.True(Timer.Instance.Pause);
        // Coming back from the app pause saves FastLoader as "slow" in place of "fast".
        PlayerPrefs.SetString("FastLoader", "fast");
        Engine.Broadcast("OnApplicationPause", false);
        Assert.Equal("slow", PlayerPrefs.GetString("FastLoader"));

        Scenes.Press("Button.General.Back");
        // During play Escape also sends the app back and opens the general dialog with the game
        // paused.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(2, AndroidJavaObject.MoveTaskToBackCount);
        Assert.True(Scenes.Shown("Dialog.General"));
        Assert.True(Timer.Instance.Pause);
    }

    // Audio and music

    [Fact]
    public void SoundsPlayAtTheirVolumeTimesTheSoundVolumeAndAnUnknownSoundIsIgnored()
    {
        Start(true, Scenes.TutorialFlags);
        Scenes.Parameter("Parameter.System.Volume.Sound").Value = 0.5f;
        Play(1);
        AudioSource tap = GameObject.Find("NGUITools.PlaySound").GetComponent<AudioSource>();
        Assert.Equal("Tap", tap.clip.name);
        // The Tap of the Play press plays at the sound volume 0.5.
        Assert.Equal(0.5f, tap.volume);

        Engine.Run(1.1f);
        // Tapping the node farthest from the bots plays IceCrack.
        Scenes.Tap(Scenes.OnScreen(FreeNode().transform.position));
        AudioSource crack = Sound("IceCrack");
        Assert.True(crack.isPlaying);
        // 0.4 is the clip's own volume times the sound volume 0.5, which makes 0.8 for IceCrack;
        // checked to four decimals.
        Assert.Equal(0.4f, crack.volume, 4);

        // An unknown hash is ignored without an exception.
        AudioController.Instance.PlayAudio("NoSuchSound");
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MusicCrossfadesBetweenTracksAndFollowsTheMusicVolume()
    {
        Start(true, Scenes.TutorialFlags);
        AudioSource menu = Music("Music.Menu"), day = Music("Music.GP_1");
        Engine.Run(1f);
        Assert.True(menu.isPlaying);
        Assert.Equal(1f, menu.volume);

        Play(1);
        Engine.Run(0.5f);
        // Half a second into the crossfade the menu is near half volume and the day track has not
        // started.
        Assert.InRange(menu.volume, 0.3f, 0.7f);
        Assert.False(day.isPlaying);
        // The day track starts only once the menu is at zero, then rises to full within a further
        // 1.1 s.
        Engine.Run(0.6f);
        Assert.Equal(0f, menu.volume);
        Assert.True(day.isPlaying);
        Engine.Run(1.1f);
        Assert.Equal(1f, day.volume);

        // The music volume parameter scales the playing track within 0.6 s.
        Scenes.Parameter("Parameter.System.Volume.Music").Value = 0.5f;
        Engine.Run(0.6f);
        Assert.Equal(0.5f, day.volume);
        // Going home fades the day track out and the menu back in at the 0.5 music volume.
        Home();
        Engine.Run(1.2f);
        Assert.Equal(0f, day.volume);
        Assert.Equal(0.5f, menu.volume);

        // A ControlAudioSource asked for Music.Panic plays its Trevoga clip.
        ControlAudioSource control = new GameObject("ControlAudioSource").AddComponent<ControlAudioSource>();
        control.Trevoga = day.clip;
        control.Play("Music.Panic");
        Assert.Same(day.clip, control.GetComponent<AudioSource>().clip);
        Assert.True(control.GetComponent<AudioSource>().isPlaying);
    }

    // Day and night

    [Fact]
    public void PlayOnAnEvenLevelBringsTheNightWithGP2AndOnAnOddLevelTheDayWithGP1()
    {
        Start(true, Scenes.TutorialFlags);
        Light light = DayAndNightController.Instance.DirectionalLight;
        // Level 2 is even: the light darkens, reflections fall to at most 0.35 and GP_2 plays.
        Play(2);
        Engine.Run(2f);
        Assert.True(light.color.r <= 0.1f);
        Assert.True(RenderSettings.reflectionIntensity <= 0.35f);
        Assert.True(Music("Music.GP_2").volume > 0f);

        Home();
        // Level 1 is odd: full light, stronger reflections, GP_1 up and GP_2 silent.
        Play(1);
        Engine.Run(3f);
        Assert.True(light.color.r >= 1f);
        Assert.True(RenderSettings.reflectionIntensity >= 0.5f);
        Assert.True(Music("Music.GP_1").volume > 0f);
        Assert.Equal(0f, Music("Music.GP_2").volume);
    }

    // Blizzard

    [Fact]
    public void SlowDownPerkBlowsTheBlizzardAndSlowsEveryHunterForItsDurationAndHomeHidesIt()
    {
        // Two Blizzard perks are saved, so the SlowDown slot is full for two taps.
        Start(true, Scenes.TutorialFlags, "Blizzard");
        Play(1);
        Engine.Run(1.5f);
        BlizzardController blizzard = BlizzardController.Instance;
        TapSlot("SlowDown");
        Assert.True(blizzard.particleBlizzard.enableEmission && blizzard.particleSnowBlizzard.enableEmission);
        Assert.False(blizzard.particleSnow.enableEmission);
        // The blizzard blows between 3.8 and 4.1 s, with every hunter slowed during it, and then
        // the plain snow returns.
        Engine.Run(3.8f);
        Assert.True(blizzard.particleBlizzard.enableEmission);
        Assert.All(BotHunter.GetHunters(), h => Assert.Equal(HunterStates.Slow, h.mState));
        Engine.Run(0.3f);
        Assert.False(blizzard.particleBlizzard.enableEmission || blizzard.particleSnowBlizzard.enableEmission);
        Assert.True(blizzard.particleSnow.enableEmission);
        // One use is counted, and one of the two saved perks is left.
        Assert.Equal(1, Scenes.Parameter("Parameter.UsedThePerksBlizzard").Value);
        Assert.Equal(1, Scenes.Parameter("Parameter.Perk.Blizzard").Value);

        TapSlot("SlowDown");
        Assert.True(blizzard.particleBlizzard.enableEmission);
        // Home stops a blowing blizzard at once and brings back the snow.
        Home();
        Assert.False(blizzard.particleBlizzard.enableEmission);
        Assert.True(blizzard.particleSnow.enableEmission);
    }

    // Camera

    [Fact]
    public void CameraFitsEachLevelsGridToTheScreenAspect()
    {
        Start(true, Scenes.TutorialFlags);
        try
        {
            Play(1);
            // At the 1280×800 that the finally block restores, the pitch is 55°.
            Fitted(55f);
            float height = Camera.main.transform.position.y;
            Home();
            Play(6);
            Fitted(55f);
            // Level 6 raises the camera above its height for level 1 while the grid still fits.
            Assert.True(Camera.main.transform.position.y > height);
            Home();
            Screen.SetResolution(1024, 768, true);
            Play(1);
            Fitted(60f);
        }
        finally
        {
            Screen.SetResolution(1280, 800, true);
        }
    }

    [Fact]
    public void CameraRocksCountTurnsTimesOnACatch()
    {
        Start(true, Scenes.TutorialFlags);
        Play(1);
        Assert.True(Scenes.RunUntil(() => Hunters("Catch"), 60f));
        // A catch rocks the camera four times in two seconds, and the camera ends level.
        Assert.Equal(4, Turns(2f));
    }

    // Helpers

    /// <summary>The first game of a new install, or a start at the main menu; these tutorials seen, two of each perk saved.</summary>
    static void Start(bool menu, string[] seen, params string[] perks)
    {
        Scenes.Fresh();
        if (menu) PlayerPrefs.SetString("Parameter.FirstGame", "True");
        // A tutorial flag saved as "False" counts as seen, and each named perk is stocked at two
        // before the scene loads.
        foreach (string flag in seen) PlayerPrefs.SetString("Parameter." + flag, "False");
        foreach (string perk in perks) PlayerPrefs.SetInt("Parameter.Perk." + perk, 2);
        Scenes.Screen();
    }

    static void Play(int level)
    {
        // The level is set first so that Play starts on it.
        Scenes.Parameter("Parameter.Gameplay.Level").Value = level;
        Scenes.Press("Button.Continue");
        Scenes.Press("Button.Market.Play");
    }

    static void Home()
    {
        Scenes.Press("Button.Game.General");
        Scenes.Press("Button.Home");
    }

    static bool Hunters(string state) { return BotHunter.GetHunters().Any(h => h.GetComponent<Animator>().CurrentState == state); }

    static AudioSource Sound(string hash) { return AudioController.Instance.Audios.First(a => a.Hash == hash).Source; }

    static AudioSource Music(string name) { return Scenes.Template<TemplateMusic>(name).GetComponent<AudioSource>(); }

    /// <summary>A normal ice node, the farthest from the bots.</summary>
    static NodeFront FreeNode()
    {
        var bots = BotVictim.GetVictims().Cast<MonoBehaviour>().Concat(BotHunter.GetHunters()).ToList();
        // Normal nodes are ranked by the distance to their nearest bot; the first is the largest.
        return SurfaceGenerator.Instance.NodesMapFront.Cast<NodeFront>().Where(n => n.IsNormalState())
            .OrderByDescending(n => bots.Min(b => Vector3.Distance(b.transform.position, n.transform.position))).First();
    }

    static void TapSlot(string perk)
    {
        // Only a Full slot of that perk is tapped, located through the interface camera named
        // "Camera" rather than Camera.main; a frame after the tap lets it take effect.
        PerkSlot slot = UnityEngine.Object.FindObjectsOfType<PerkSlot>().First(s => s.PerkHash == perk && s.State == PerkSlotState.Full);
        Vector3 point = GameObject.Find("Camera").GetComponent<Camera>().WorldToScreenPoint(slot.transform.position);
        Scenes.Tap(new Vector2(point.x, point.y));
        Engine.Frame();
    }

    static void Fitted(float angle)
    {
        Assert.Equal(angle, Camera.main.transform.eulerAngles.x, 3);
        SurfaceGenerator surface = SurfaceGenerator.Instance;
        // Half the grid's width and depth, taking the grid as centred on the origin: 10 nodes of
        // size 1.5 give x = 7.5.
        float x = surface.NodesCountX * surface.NodeSize / 2, z = surface.NodesCountZ * surface.NodeSize / 2;
        // The near corners sit near the screen's sides, the far edge on the screen.
        Vector3 left = Camera.main.WorldToScreenPoint(new Vector3(-x, 0.5f, -z)), right = Camera.main.WorldToScreenPoint(new Vector3(x, 0.5f, z));
        Assert.InRange(left.x, 0f, 0.2f * Screen.width);
        Assert.InRange(Screen.width - right.x, 0.1f * Screen.width, 0.4f * Screen.width);
        Assert.InRange(right.y, left.y, Screen.height);
    }

    /// <summary>The changes of the camera's roll over the time; it must end level.</summary>
    static int Turns(float seconds)
    {
        int turns = 0;
        float roll = Camera.main.transform.eulerAngles.z;
        for (float t = 0; t < seconds; t += Engine.FrameTime)
        {
            Engine.Frame();
            float now = Camera.main.transform.eulerAngles.z;
            // A frame counts as a turn when the roll moves more than 1°, measured the short way,
            // so 359° to 1° counts as 2°.
            if (Math.Abs(Signed(now - roll)) > 1f) turns++;
            roll = now;
        }
        // After the time has passed, the roll must be within 0.01° of level, on either side of
        // zero.
        Assert.InRange(Math.Abs(Signed(roll)), 0f, 0.01f);
        return turns;
    }

    /// <summary>
    /// Maps any angle to [-180, 180): 350 gives (350 + 540) % 360 - 180 = 170 - 180 = -10.
    /// </summary>
    static float Signed(float degrees) { return ((degrees % 360f) + 540f) % 360f - 180f; }
}
