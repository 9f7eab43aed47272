using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The bots and the round: hunters, victims, waves, the rescue helicopter, sardines, lives, the win
/// and loss of a level and the level that follows. Every level is started as the player starts it.
/// </summary>
public class BotTests
{
    const string Sardines = "Parameter.Gameplay.TotalSardins";

    /// <summary>Saved settings with the first game played and the tutorials seen, then Play from the main menu.</summary>
    static void Play(int level, params object[] saved)
    {
        Scenes.Fresh();
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        foreach (string seen in new[] { "Panel.Save", "Panel.PanicAnimals", "Panel.SmashDownTheIce", "Dialog.WatchOut" })
        {
            PlayerPrefs.SetString("Parameter." + seen, "False");
        }
        PlayerPrefs.SetInt("Parameter.Gameplay.Level", level);
        for (int i = 0; i + 1 < saved.Length; i += 2)
        {
            string key = (string)saved[i];
            if (saved[i + 1] is int) PlayerPrefs.SetInt(key, (int)saved[i + 1]);
            else if (saved[i + 1] is float) PlayerPrefs.SetFloat(key, (float)saved[i + 1]);
            else PlayerPrefs.SetString(key, saved[i + 1].ToString());
        }
        Scenes.Screen();
        Scenes.Press("Button.Continue");
        Scenes.Press("Button.Market.Play");
        Engine.Run(1f);
    }

    static int Value(string parameter)
    {
        return Scenes.Parameter(parameter).ValueAsInteger;
    }

    /// <summary>
    /// The player's drag around the bot: a ring of broken ice round the 2×3 tiles it stands on
    /// (longer ahead of it), which cuts them off so they sink; the grid's border closes the ring.
    /// </summary>
    static void Ring(Transform bot)
    {
        SurfaceGenerator s = SurfaceGenerator.Instance;
        int l = (int)Math.Floor(bot.position.x - s.NodesStartPosition.x) - 1, b = (int)Math.Floor(bot.position.z - s.NodesStartPosition.z) - 1;
        int r = l + 3, t = b + 3;
        Vector3 f = bot.forward;
        if (Math.Abs(f.x) > Math.Abs(f.z)) { if (f.x > 0) r++; else l--; }
        else { if (f.z > 0) t++; else b--; }
        // Corners in turn; side k runs from corner k to corner k + 1 along a row or a column.
        int[,] c = { { l, b }, { r, b }, { r, t }, { l, t } };
        bool[] off = { b < 0, r >= s.NodesCountX, t >= s.NodesCountZ, l < 0 };
        int first = Array.IndexOf(off, true) + 1;
        var points = new List<Vector3>();
        for (int k = first; k < first + 4 && !off[k % 4]; k++)
        {
            if (points.Count == 0) points.Add(Node(s, c[k % 4, 0], c[k % 4, 1]));
            points.Add(Node(s, c[(k + 1) % 4, 0], c[(k + 1) % 4, 1]));
        }
        foreach (Vector3 point in points)
        {
            Input.SetTouch(Scenes.OnScreen(point));
            Engine.Frame();
        }
        Input.ReleaseTouch();
        Engine.Frame();
    }

    static Vector3 Node(SurfaceGenerator s, int i, int j)
    {
        return s.NodesMapFront[Math.Clamp(i, 0, s.NodesCountX - 1), Math.Clamp(j, 0, s.NodesCountZ - 1)].transform.position;
    }

    /// <summary>Rings bots picked from the list until one falls; the one that fell, or null.</summary>
    static T Sink<T>(Func<IEnumerable<T>> candidates, Func<T, bool> fell, float seconds = 20f) where T : Component
    {
        for (float t = 0; t < seconds && LevelGenerator.Instance.StatusGame == GameStatus.Start; t += 0.3f)
        {
            foreach (T bot in candidates().ToList())
            {
                Ring(bot.transform);
                Engine.Run(0.3f);
                if (fell(bot)) return bot;
            }
            Engine.Run(0.3f);
        }
        return null;
    }

    static BotHunter SinkHunter()
    {
        return Sink(() => BotHunter.GetHunters().Where(h => h.mState != HunterStates.Fall && h.mState != HunterStates.Catching && h.mState != HunterStates.Init),
            h => h.mState == HunterStates.Fall);
    }

    static BotVictim SinkVictim(bool alone = false)
    {
        return Sink(() => BotVictim.GetVictims().Where(v => (v.mState == VictimStates.Normal || v.mState == VictimStates.Slow)
            && (!alone || BotHunter.GetHunters().All(h => Vector3.Distance(v.transform.position, h.transform.position) > 3.5f))),
            v => v.mState == VictimStates.Fall);
    }

    static void SinkEveryVictim()
    {
        while (BotVictim.GetVictims().Count > 0)
        {
            Assert.True(Time.time < 60f);
            SinkVictim();
        }
    }

    static bool Active<T>(string hash) where T : PoolManager
    {
        return ((PoolManager)UnityEngine.Object.FindObjectOfType<T>()).IsObjectActiveByHash(hash);
    }

    static string PopUp(string hash)
    {
        return UnityEngine.Object.FindObjectsOfType<GUICountControllerSardines>().Single(c => c.name.StartsWith(hash) && c.gameObject.activeSelf).text.text;
    }

    static T Wait<T>(Func<T> find, float seconds) where T : class
    {
        T found = null;
        Assert.True(Scenes.RunUntil(() => (found = find()) != null, seconds));
        return found;
    }

    [Fact]
    public void HuntersCatchTheVictimTheyChaseSlowOnATapAndFallThroughBrokenIce()
    {
        Play(0, Sardines, 1000);
        Assert.All(BotVictim.GetVictims(), v => Assert.True(v is BotVictimPinguin || v is BotVictimSeal));

        BotHunter tapped = Wait(() => BotHunter.GetHunters().FirstOrDefault(h => h.mState == HunterStates.Normal), 1f);
        Scenes.Tap(Scenes.OnScreen(tapped.transform.position));
        Assert.Equal(HunterStates.Slow, tapped.mState);
        Engine.Run(0.8f);
        Assert.Equal(HunterStates.Slow, tapped.mState);
        Scenes.RunUntil(() => tapped.mState != HunterStates.Slow, 0.4f);
        Assert.Equal(HunterStates.Normal, tapped.mState);

        int victims = BotVictim.GetVictims().Count;
        BotHunter catcher = Wait(() => BotHunter.GetHunters().FirstOrDefault(h => h.mState == HunterStates.PreCatch), 22f);
        Assert.True(Scenes.RunUntil(() => catcher.mState == HunterStates.Catching, 5.5f));
        Assert.True(Scenes.RunUntil(() => catcher.mState == HunterStates.Catch, 5f));
        BotVictim caught = BotVictim.GetVictims().OrderBy(v => Vector3.Distance(v.transform.position, catcher.transform.position)).First();
        Assert.True(Scenes.RunUntil(() => !caught.gameObject.activeSelf, 1.5f));
        Cage cage = UnityEngine.Object.FindObjectsOfType<Cage>().Single(c => c.gameObject.activeSelf);
        Assert.Equal(caught.transform.position.x, cage.transform.position.x);
        // Every victim lost, caged or drowned, costs its forfeit.
        int lost = victims - BotVictim.GetVictims().Count;
        Assert.Equal(victims - lost, Value("Parameter.CountVictimLast"));
        Assert.Equal(1000 - 50 * lost, Value(Sardines));
        Assert.Equal("-50", PopUp("CountTakeSardines"));

        BotHunter fallen = SinkHunter();
        Assert.NotNull(fallen);
        Assert.True(Scenes.RunUntil(() => !fallen.gameObject.activeSelf, 1.5f));
        Engine.Run(0.2f);
        // Hunters walking together sink together.
        int fell = WaveGenerator.Instance.CountBotFall;
        Assert.Equal(fell, Value("Parameter.DeathPoachers"));
        Assert.True(Active<PoolManagerTrap>("TrapPoacher"));
        Assert.Equal(1000 - 50 * (victims - BotVictim.GetVictims().Count) + 10 * fell, Value(Sardines));
        Assert.Equal("10", PopUp("CountAddSardines"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BoughtFoxAndBearJoinVictimsWanderTurnFleeATapAndFallThroughBrokenIce()
    {
        Play(0, "Parameter.VictimFox", true, "Parameter.VictimBear", true, Sardines, 1000);
        List<BotVictim> victims = BotVictim.GetVictims().ToList();
        Assert.Contains(victims, v => v is BotVictimFox);
        Assert.Contains(victims, v => v is BotVictimBear);
        Assert.Equal(victims.Count, Value("Parameter.CountVictimLast"));

        Vector3[] where = victims.Select(v => v.transform.position).ToArray();
        Engine.Run(0.5f);
        Assert.True(Scenes.RunUntil(() => victims.Any(v => v.mState == VictimStates.Slow), 5f));
        Assert.All(victims, v => Assert.NotEqual(where[victims.IndexOf(v)], v.transform.position));

        BotVictim tapped = Wait(() => victims.FirstOrDefault(v => v.mState == VictimStates.Normal || v.mState == VictimStates.Slow), 2f);
        Scenes.Tap(Scenes.OnScreen(tapped.transform.position));
        Assert.Equal(VictimStates.Run, tapped.mState);

        BotVictim fallen = SinkVictim();
        Assert.NotNull(fallen);
        Assert.True(Scenes.RunUntil(() => !fallen.gameObject.activeSelf, 1.5f));
        Engine.Run(0.2f);
        int lost = victims.Count(v => !v.gameObject.activeSelf);
        Assert.Equal(victims.Count - lost, Value("Parameter.CountVictimLast"));
        Assert.True(Active<PoolManagerTrap>(fallen.HashIceBlock));
        Assert.Equal(1000 - 50 * lost + 10 * WaveGenerator.Instance.CountBotFall, Value(Sardines));
        Assert.Equal("-50", PopUp("CountTakeSardines"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShipWaveSailsInBreaksTheIceItTouchesUnloadsAndLeaves()
    {
        Play(1);
        int standing = BotHunter.GetHunters().Count;
        int broken = SurfaceGenerator.Instance.NodesMapFront.Cast<NodeFront>().Count(n => n.IsDestroyed);
        Assert.Equal(1, WaveGenerator.Instance.MaxBotCount);
        Assert.True(Scenes.RunUntil(() => PanelNextWaveController.Instance.anim.CurrentState == "NextWave", 3.5f));
        Assert.True(Scenes.RunUntil(() => Active<PoolManagerWave>("Ship"), 5.5f));
        ShipController ship = UnityEngine.Object.FindObjectOfType<ShipController>();
        Assert.True(Scenes.RunUntil(() => ship.mState == ShipState.CreateHunter, 10f));
        Assert.True(SurfaceGenerator.Instance.NodesMapFront.Cast<NodeFront>().Count(n => n.IsDestroyed) > broken);
        Assert.True(Scenes.RunUntil(() => BotHunter.GetHunters().Count == standing + 1, 1f));
        Assert.Equal(1, WaveGenerator.Instance.CountBotWasGenerate);
        Assert.True(Scenes.RunUntil(() => !ship.gameObject.activeSelf, 30f));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RescueHelicopterTakesATrapAndBringsItsVictimBackToAMarkedTile()
    {
        Play(0, Sardines, 1000, "Parameter.Perk.Help", 2);
        BotVictim fallen = SinkVictim();
        Assert.True(Scenes.RunUntil(() => !fallen.gameObject.activeSelf, 1.5f));
        Trap trap = UnityEngine.Object.FindObjectsOfType<Trap>().First(t => t.gameObject.activeSelf && t.BotHash == fallen.HashIceBlock.Replace("Trap", ""));
        int sardines = Value(Sardines);

        PerkSlot slot = UnityEngine.Object.FindObjectsOfType<PerkSlot>().First(p => p.PerkHash == "Rescue");
        Camera gui = GameObject.Find("Camera").GetComponent<Camera>();
        Vector3 onGui = gui.WorldToScreenPoint(slot.transform.position);
        Scenes.Tap(new Vector2(onGui.x, onGui.y));
        Engine.Run(0.6f);
        Scenes.Tap(Scenes.OnScreen(trap.transform.position));
        RescueHelicopterController helicopter = UnityEngine.Object.FindObjectOfType<RescueHelicopterController>();
        Assert.NotNull(helicopter);
        int victims = BotVictim.GetVictims().Count;
        Assert.True(Scenes.RunUntil(() => !trap.gameObject.activeSelf, 5f));
        Assert.True(helicopter.gameObject.activeSelf);
        CrossController cross = UnityEngine.Object.FindObjectOfType<CrossController>();
        NodeFront marked = SurfaceGenerator.Instance.NodesMapFront[SurfaceGenerator.Instance.GetNodeIndexByPosition(cross.transform.position).i, SurfaceGenerator.Instance.GetNodeIndexByPosition(cross.transform.position).j];
        Assert.False(marked.IsDestroyed || marked.IsObstacle);
        Assert.True(Scenes.RunUntil(() => BotVictim.GetVictims().Count == victims + 1, 5f));
        BotVictim back = BotVictim.GetVictims().Last();
        Assert.Equal(fallen.GetType(), back.GetType());
        Assert.Equal(marked.transform.position.x, back.transform.position.x);
        Assert.Equal(sardines + 50, Value(Sardines));
        Assert.Equal("50", PopUp("CountAddSardines"));
        Assert.True(Scenes.RunUntil(() => !helicopter.gameObject.activeSelf, 15f));
        Assert.Null(UnityEngine.Object.FindObjectOfType<CrossController>());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LossHidesThePanelLaughsTakesAQuarterLifeAndAtNoLivesPlayIsRefused()
    {
        Play(2, "Parameter.Gameplay.Lives", 0.25f);
        SinkEveryVictim();
        Assert.True(Scenes.RunUntil(() => LevelGenerator.Instance.StatusGame == GameStatus.Loose, 0.5f));
        Assert.False(Scenes.Shown("Panel.Client"));
        Assert.True(Scenes.RunUntil(() => Scenes.Shown("Menu.Scores.Loose"), 2.1f));
        Assert.Equal(0f, Scenes.Parameter("Parameter.Gameplay.Lives").ValueAsFloat);

        Scenes.Press("Button.Loose.Continue");
        Assert.True(Scenes.Shown("Menu.Main"));
        Assert.Equal(1, Value("Parameter.Gameplay.Level"));
        Scenes.Press("Button.Continue");
        Scenes.Press("Button.Market.Play");
        Assert.True(Scenes.Shown("Dialog.CheckLives"));
        Assert.NotEqual(GameStatus.Start, LevelGenerator.Instance.StatusGame);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LossWithAFullLifeLeavesThreeQuartersAndKeepsTheLevel()
    {
        Play(2);
        SinkEveryVictim();
        Assert.True(Scenes.RunUntil(() => Scenes.Shown("Menu.Scores.Loose"), 2.5f));
        Assert.Equal(0.75f, Scenes.Parameter("Parameter.Gameplay.Lives").ValueAsFloat);
        Scenes.Press("Button.Loose.Continue");
        Assert.Equal(2, Value("Parameter.Gameplay.Level"));
        Scenes.Press("Button.Continue");
        Scenes.Press("Button.Market.Play");
        Assert.False(Scenes.Shown("Dialog.CheckLives"));
        Assert.Equal(GameStatus.Start, LevelGenerator.Instance.StatusGame);
    }

    [Fact]
    public void HomeCostsALevelDownToOneAndNewGameStartsLevelOne()
    {
        Play(3);
        Assert.Equal(4, Value("Parameter.Gameplay.LevelShare"));
        Scenes.Press("Button.Game.General");
        Scenes.Press("Button.Home");
        Assert.True(Scenes.Shown("Menu.Main"));
        Assert.Equal(2, Value("Parameter.Gameplay.Level"));
        Assert.Equal(3, Value("Parameter.Gameplay.LevelShare"));

        Scenes.Press("Button.NewGame");
        Scenes.Press("Button.CheckNewGame.Yes");
        Assert.Equal(1, Value("Parameter.Gameplay.Level"));
        Assert.Equal(GameStatus.Start, LevelGenerator.Instance.StatusGame);
        Assert.False(Timer.Instance.Pause);
        Engine.Run(1f);
        Scenes.Press("Button.Game.General");
        Scenes.Press("Button.Home");
        Assert.Equal(1, Value("Parameter.Gameplay.Level"));
        Assert.Equal(2, Value("Parameter.Gameplay.LevelShare"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FirstGameRunEndsInTheMainMenuWithTheFirstGameMarkedPlayed()
    {
        Scenes.Fresh();
        Scenes.Screen();
        // The player closes each tutorial as it comes, then sinks every victim.
        while (BotVictim.GetVictims().Count > 0)
        {
            Assert.True(Time.time < 120f);
            foreach (string tutorial in new[] { "PanicAnimals", "SmashDownTheIce", "WatchOut" })
            {
                if (Scenes.Shown("Dialog.Tutorial." + tutorial)) Scenes.Press("Button.Tutorial." + tutorial + ".Close");
            }
            SinkVictim();
        }
        Assert.True(Scenes.RunUntil(() => Scenes.Shown("Dialog.Tutorial.Save"), 2.5f));
        Assert.False(Scenes.Shown("Menu.Scores.Loose"));
        Scenes.Press("Button.Tutorial.Save.Close");
        Assert.True(Scenes.Shown("Menu.Scores.Loose"));
        Assert.Equal(0.75f, Scenes.Parameter("Parameter.Gameplay.Lives").ValueAsFloat);

        Scenes.Press("Button.Loose.Continue");
        Assert.True(Scenes.Shown("Menu.Main"));
        Assert.Equal(true, Scenes.Parameter("Parameter.FirstGame").Value);
        Assert.Equal(1, Value("Parameter.Gameplay.Level"));
        Assert.Equal(1f, Scenes.Parameter("Parameter.Gameplay.Lives").ValueAsFloat);
        Assert.Equal("True", PlayerPrefs.GetString("Parameter.FirstGame"));
    }

    // The rules the jobs rest on.

    [Fact]
    public void SardinesStayWithinZeroAndTwoBillion()
    {
        Play(0, Sardines, 20);
        BotVictim drowned = SinkVictim(true);
        Assert.True(Scenes.RunUntil(() => !drowned.gameObject.activeSelf, 1.5f));
        Assert.Equal(0, Value(Sardines));

        Play(0, Sardines, 1999999995);
        int victims = BotVictim.GetVictims().Count;
        BotHunter fallen = SinkHunter();
        Assert.True(Scenes.RunUntil(() => !fallen.gameObject.activeSelf, 1.5f));
        if (BotVictim.GetVictims().Count == victims) Assert.Equal(2000000000, Value(Sardines));
        Assert.True(Value(Sardines) <= 2000000000);
    }
}
