using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The bots and the round: hunters, victims, waves, the rescue helicopter, sardines, lives, the win
/// and loss of a level and the level that follows. Every level is started as the player starts it,
/// the engine's random numbers seeded, so it plays the same way every run.
/// </summary>
public class BotTests
{
    const string Sardines = "Parameter.Gameplay.TotalSardins";
    int mFled, mCaught;

    /// <summary>Saved settings with the first game played and the tutorials seen, then Play in the main menu.</summary>
    static void Play(int seed, int level, params object[] saved)
    {
        Scenes.Fresh();
        UnityEngine.Random.InitState(seed);
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        foreach (string seen in Scenes.TutorialFlags) PlayerPrefs.SetString("Parameter." + seen, "False");
        PlayerPrefs.SetInt("Parameter.Gameplay.Level", level);
        for (int i = 0; i + 1 < saved.Length; i += 2)
        {
            if (saved[i + 1] is int) PlayerPrefs.SetInt((string)saved[i], (int)saved[i + 1]);
            else if (saved[i + 1] is float) PlayerPrefs.SetFloat((string)saved[i], (float)saved[i + 1]);
            else PlayerPrefs.SetString((string)saved[i], saved[i + 1].ToString());
        }
        Scenes.Screen();
        PressPlay();
        Engine.Run(1f);
    }

    static void PressPlay() { Scenes.Press("Button.Continue"); Scenes.Press("Button.Market.Play"); }

    static int Value(string parameter) { return Scenes.Parameter(parameter).ValueAsInteger; }

    static float Lives { get { return Scenes.Parameter("Parameter.Gameplay.Lives").ValueAsFloat; } }

    static List<BotHunter> Hunters { get { return BotHunter.GetHunters(); } }

    static List<BotVictim> Victims { get { return BotVictim.GetVictims(); } }

    static GameStatus Status { get { return LevelGenerator.Instance.StatusGame; } }

    static WaveGenerator Waves { get { return WaveGenerator.Instance; } }

    static string Banner { get { return PanelNextWaveController.Instance.anim.CurrentState; } }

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
        foreach (Vector3 point in points) { Input.SetTouch(Scenes.OnScreen(point)); Engine.Frame(); }
        Input.ReleaseTouch();
        Engine.Frame();
    }

    static Vector3 Node(SurfaceGenerator s, int i, int j) { return s.NodesMapFront[Math.Clamp(i, 0, s.NodesCountX - 1), Math.Clamp(j, 0, s.NodesCountZ - 1)].transform.position; }

    /// <summary>Rings bots picked from the list until one falls; the one that fell, or null.</summary>
    static T Sink<T>(Func<IEnumerable<T>> candidates, Func<T, bool> fell) where T : Component
    {
        for (float t = 0; t < 20f && Status == GameStatus.Start; t += 0.3f)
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

    /// <summary>Whether no bot of the others stands within a ring's reach.</summary>
    static bool Apart(Component bot, IEnumerable<Component> others) { return others.All(o => Vector3.Distance(o.transform.position, bot.transform.position) > 3.5f); }

    /// <summary>Sinks a hunter no victim stands near, so that no victim sinks with it.</summary>
    static BotHunter SinkHunter()
    {
        return Sink(() => Hunters.Where(h => h.mState != HunterStates.Fall && h.mState != HunterStates.Catching
            && h.mState != HunterStates.Init && Apart(h, Victims)), h => h.mState == HunterStates.Fall);
    }

    static BotVictim SinkVictim(bool alone = false)
    {
        return Sink(() => Victims.Where(v => (v.mState == VictimStates.Normal || v.mState == VictimStates.Slow)
            && (!alone || Apart(v, Hunters))), v => v.mState == VictimStates.Fall);
    }

    static void SinkEveryVictim()
    {
        for (float end = Time.time + 40f; Victims.Count > 0; SinkVictim()) Assert.True(Time.time < end);
    }

    static bool Active<T>(string hash) where T : PoolManager { return ((PoolManager)UnityEngine.Object.FindObjectOfType<T>()).IsObjectActiveByHash(hash); }

    static bool Shown(string template) { return Scenes.Shown(template); }

    static bool On(Component c) { return c.gameObject.activeSelf; }

    static T[] Find<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().Where(On).ToArray(); }

    static bool PopUp(string hash, string text) { return Find<GUICountControllerSardines>().Any(c => c.name.StartsWith(hash) && c.text.text == text); }

    /// <summary>Runs frames until the condition holds, as it must within the game seconds.</summary>
    static void Soon(Func<bool> condition, float seconds) { Assert.True(Scenes.RunUntil(condition, seconds)); }

    static T Wait<T>(Func<T> find, float seconds) where T : class
    {
        T found = null;
        Soon(() => (found = find()) != null, seconds);
        return found;
    }

    static BotHunter NewHunter(float seconds)
    {
        List<BotHunter> before = Hunters;
        return Wait(() => Hunters.Except(before).FirstOrDefault(), seconds);
    }

    /// <summary>
    /// The condition, checking on the way, in the positions the game's own checks saw (those of the
    /// frame before): a victim starts to flee only with a hunter nearer than twice its radius, and a
    /// hunter makes its catch only within its own radius of a victim.
    /// </summary>
    Func<bool> Rules(Func<bool> until)
    {
        var victimStates = new Dictionary<BotVictim, VictimStates>();
        var hunterStates = new Dictionary<BotHunter, HunterStates>();
        var at = new Dictionary<BotGeneric, Vector3>();
        Func<BotGeneric, IEnumerable<BotGeneric>, float> nearest = (bot, others) => others.Where(at.ContainsKey).Min(o => Vector3.Distance(at[bot], at[o]));
        return () =>
        {
            List<BotHunter> hunters = Hunters;
            List<BotVictim> victims = Victims;
            foreach (BotVictim v in victims.Where(v => victimStates.ContainsKey(v) && (victimStates[v] == VictimStates.Normal || victimStates[v] == VictimStates.Slow) && v.mState == VictimStates.Run))
                Assert.True(nearest(v, hunters) < 2 * v.mCollider.radius && ++mFled > 0);
            foreach (BotHunter h in hunters.Where(h => hunterStates.ContainsKey(h) && hunterStates[h] == HunterStates.Catching && h.mState == HunterStates.Catch))
                Assert.True(nearest(h, victims) <= h.GetCollider().radius && ++mCaught > 0);
            victimStates.Clear();
            hunterStates.Clear();
            at.Clear();
            foreach (BotVictim v in victims) { victimStates[v] = v.mState; at[v] = v.transform.position; }
            foreach (BotHunter h in hunters) { hunterStates[h] = h.mState; at[h] = h.transform.position; }
            return until();
        };
    }

    [Fact]
    public void HuntersCatchTheVictimTheyChaseSlowOnATapAndFallThroughBrokenIce()
    {
        Play(2, 0, Sardines, 1000);
        Assert.All(Victims, v => Assert.True(v is BotVictimPinguin || v is BotVictimSeal));
        BotHunter tapped = Wait(() => Hunters.FirstOrDefault(h => h.mState == HunterStates.Normal), 1f);
        Scenes.Tap(Scenes.OnScreen(tapped.transform.position));
        Assert.Equal(HunterStates.Slow, tapped.mState);
        Engine.Run(0.9f);
        Assert.Equal(HunterStates.Slow, tapped.mState);
        Soon(() => tapped.mState == HunterStates.Normal, 0.2f);

        int victims = Victims.Count;
        BotHunter catcher = Wait(() => Hunters.FirstOrDefault(h => h.mState == HunterStates.PreCatch), 22f);
        Assert.False(Scenes.RunUntil(Rules(() => catcher.mState != HunterStates.PreCatch), 4.9f));
        Soon(Rules(() => catcher.mState == HunterStates.Catching), 0.2f);
        Soon(Rules(() => catcher.mState == HunterStates.Catch), 5f);
        Assert.Equal(1, mCaught);
        Assert.True(mFled > 0);
        BotVictim caught = Victims.OrderBy(v => Vector3.Distance(v.transform.position, catcher.transform.position)).First();
        Soon(() => !On(caught), 1.5f);
        Assert.Equal(caught.transform.position.x, Find<Cage>().Single().transform.position.x);
        Assert.Equal(victims - 1, Value("Parameter.CountVictimLast"));
        Assert.Equal(950, Value(Sardines));
        Assert.True(PopUp("CountTakeSardines", "-50"));

        BotHunter fallen = SinkHunter();
        Soon(() => !On(fallen), 1.5f);
        Engine.Run(0.2f);
        // Hunters walking together sink together.
        Assert.Equal(Waves.CountBotFall, Value("Parameter.DeathPoachers"));
        Assert.True(Active<PoolManagerTrap>("TrapPoacher"));
        Assert.Equal(950 + 10 * Waves.CountBotFall, Value(Sardines));
        Assert.True(PopUp("CountAddSardines", "10"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BoughtFoxAndBearJoinVictimsWanderTurnFleeATapAndFallThroughBrokenIce()
    {
        Play(1, 0, "Parameter.VictimFox", true, "Parameter.VictimBear", true, Sardines, 20);
        List<BotVictim> victims = Victims;
        Assert.Contains(victims, v => v is BotVictimFox);
        Assert.Contains(victims, v => v is BotVictimBear);
        Assert.Equal(victims.Count, Value("Parameter.CountVictimLast"));
        Vector3[] where = victims.Select(v => v.transform.position).ToArray();
        Engine.Run(0.5f);
        // One meeting broken ice or the border ahead (layer 8) turns from it, slowing.
        Soon(() => victims.Any(v => v.mState == VictimStates.Slow), 5f);
        Assert.All(victims, v => Assert.NotEqual(where[victims.IndexOf(v)], v.transform.position));
        // Walking over the ice, each keeps a single obstacle check running.
        Assert.All(victims, v => Assert.True(BotsPauseControll.Instance.invokeObj.Count(e => e.GameObj == v.gameObject && e.InvokeBeviour.Method.Name == "ReflectStateProcess") <= 1));
        // Heading south-east into the east border, it turns to the south, toward the mirror of its
        // heading; with ground beneath it, it looks for a way past and walks on.
        BotVictim turned = Wait(() => victims.FirstOrDefault(v => v.mState == VictimStates.Normal), 1f);
        turned.transform.position = new Vector3(4f, turned.transform.position.y, 0f);
        turned.transform.rotation = Quaternion.Euler(0, 120f, 0);
        Soon(() => turned.mState == VictimStates.Slow, 2f);
        float z = turned.transform.forward.z;
        Engine.Run(0.1f);
        Assert.True(turned.transform.forward.z < z);
        Soon(() => turned.mState == VictimStates.Normal, 0.5f);

        BotVictim tapped = Wait(() => victims.FirstOrDefault(v => v.mState == VictimStates.Normal || v.mState == VictimStates.Slow), 2f);
        Scenes.Tap(Scenes.OnScreen(tapped.transform.position));
        Assert.Equal(VictimStates.Run, tapped.mState);

        BotVictim fallen = SinkVictim(true);
        Soon(() => !On(fallen), 1.5f);
        Engine.Run(0.2f);
        int lost = victims.Count(v => !On(v));
        Assert.Equal(victims.Count - lost, Value("Parameter.CountVictimLast"));
        Assert.True(Active<PoolManagerTrap>(fallen.HashIceBlock));
        // Its forfeit takes the sardines down to 0, and no further.
        Assert.Equal(0, Value(Sardines));
        Assert.True(PopUp("CountTakeSardines", "-50"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShipWaveSailsInBreaksTheIceItTouchesUnloadsAndLeaves()
    {
        Play(1, 1);
        int standing = Hunters.Count;
        Func<int> broken = () => SurfaceGenerator.Instance.NodesMapFront.Cast<NodeFront>().Count(n => n.IsDestroyed);
        int before = broken();
        Assert.Equal(1, Waves.MaxBotCount);
        Soon(() => Banner == "NextWave", 3.5f);
        Soon(() => Active<PoolManagerWave>("Ship"), 5.5f);
        ShipController ship = Find<ShipController>().Single();
        Soon(() => ship.mState == ShipState.CreateHunter, 10f);
        Assert.True(broken() > before);
        Soon(() => Hunters.Count == standing + 1, 1f);
        Assert.Equal(1, Waves.CountBotWasGenerate);
        Soon(() => !On(ship), 30f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AirWavesComeWhenFewBotsAreLeftAndLandHuntersBesideVictimsAndTheLastFallWins()
    {
        Play(12, 0);
        // More bots on the field than the wave allows (one) hold it back.
        Assert.False(Scenes.RunUntil(() => Banner == "NextWave", 4f));
        while (Hunters.Any(h => h.mState != HunterStates.Fall)) { Assert.True(Time.time < 60 && Status == GameStatus.Start); SinkHunter(); }
        Soon(() => Hunters.Count == 0, 1.2f);
        // No hunter left and victims standing, but bots still to land: not won.
        Assert.False(Waves.AllBotWasLanding);
        Assert.False(Scenes.RunUntil(() => Status != GameStatus.Start, 0.5f));

        // The banner, then a helicopter to a victim where it stands as the wave starts; it drops a hunter there.
        Vector3[] seen = null;
        Soon(() => Active<PoolManagerWave>("Helicopter") || (seen = Victims.Select(v => v.transform.position).ToArray()) == null, 8f);
        float wave = Time.time;
        Assert.Equal("NextWave", Banner);
        HelicopterController helicopter = Find<HelicopterController>().Single();
        BotHunter dropped = NewHunter(5f);
        Assert.Contains(seen, p => p.x == dropped.transform.position.x && p.z == dropped.transform.position.z);
        Soon(() => !On(helicopter), 6f);
        Assert.DoesNotContain(HelicopterPauseController.Instance.invokeObj, e => e.GameObj == helicopter.gameObject);

        // One bot on the field, so the next wave, another one, comes after its delay: paratroopers
        // over a victim, each landing a poacher.
        Paratrooper paratrooper = Wait(() => Find<Paratrooper>().FirstOrDefault(), 8f);
        Assert.InRange(Time.time - wave, 7.9f, 8.1f);
        BotHunter poacher = NewHunter(2f);
        Assert.StartsWith("Poacher", poacher.name);
        Assert.Equal(paratrooper.transform.position.x, poacher.transform.position.x);

        // All landed once the last falls, but the win waits till no hunter, falling ones too, is left.
        BotHunter last = null;
        while (!Waves.AllBotWasLanding) { Assert.True(Time.time < 90 && Status == GameStatus.Start); last = SinkHunter(); }
        Assert.True(On(last));
        Assert.Equal(GameStatus.Start, Status);
        Soon(() => Status == GameStatus.Win, 1.2f);
        Assert.False(On(last));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALevelOfOneWaveSendsItAgain()
    {
        Play(12, 0);
        // Its one wave comes whatever the bots on the field.
        Waves.LevelWave[0].Wave = new[] { new Wave { SubWave = Waves.LevelWave[0].Wave[0].SubWave, MinCountBotsBeforeNextWave = 10, DelayBeforeThisWave = 8f } };
        Soon(() => Waves.CountBotWasGenerate == 1, 10f);
        Assert.True(Active<PoolManagerWave>("Helicopter"));
        Soon(() => Waves.CountBotWasGenerate == 2, 10f);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WinCelebratesCountsUpTheSurvivorsSardinesAndNextLevelOpensTheMarket()
    {
        Play(7, 1, Sardines, 1000);
        // A bonus above the step of ten and not a multiple of it: the last step makes up the rest.
        foreach (BotVictim victim in Victims) victim.BonusLevelForSardines = 25;
        for (; Status == GameStatus.Start; SinkHunter()) Assert.True(Time.time < 60f);
        Assert.Equal(GameStatus.Win, Status);
        Assert.False(Shown("Panel.Client"));
        BotVictim[] standing = Find<BotVictim>();
        Soon(() => standing.All(v => v.mState == VictimStates.Win), 1.5f);
        Assert.Equal(standing.Length, Value("Parameter.RescuedAnimals"));

        int sardines = Value(Sardines);
        Soon(() => Shown("Menu.Scores.Win"), 2.1f);
        Assert.Equal(1, Value("Parameter.BestLevel"));
        Assert.Equal(1, Value("Parameter.LivedDays"));
        // The survivors' sardines count up one by one, a second apart.
        Assert.Equal(0, Value("Parameter.CountVictimLast"));
        Soon(() => Value(Sardines) == sardines + 25, 2.2f);
        Assert.Equal(1, Value("Parameter.CountVictimLast"));
        Engine.Run(0.5f);
        Assert.Equal(sardines + 25, Value(Sardines));

        Scenes.Press("Button.Win.NextLevel");
        Assert.Equal(sardines + 25 * standing.Length, Value(Sardines));
        Assert.Equal(2, Value("Parameter.Gameplay.Level"));
        Assert.Equal(2, Value("Parameter.BestLevel"));
        Assert.True(Shown("Menu.Market"));
        Assert.True(Timer.Instance.Pause);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RescueHelicopterBringsATrapsVictimBackToAMarkedTileAndTheLossWaitsForIt()
    {
        Play(24, 0, Sardines, 1000, "Parameter.Perk.Help", 2);
        while (Victims.Count > 1) SinkVictim(true);
        Engine.Run(1.5f);
        Trap trap = Find<Trap>().First(t => t.BotHash != "");
        int sardines = Value(Sardines);
        Vector3 slot = GameObject.Find("Camera").GetComponent<Camera>().WorldToScreenPoint(Find<PerkSlot>().First(p => p.PerkHash == "Rescue").transform.position);
        Scenes.Tap(new Vector2(slot.x, slot.y));
        Engine.Run(0.6f);
        Scenes.Tap(Scenes.OnScreen(trap.transform.position));
        RescueHelicopterController helicopter = Find<RescueHelicopterController>().Single();
        // The last victim sinks while it flies: the loss waits.
        Engine.Frame();
        Assert.NotNull(SinkVictim());
        Assert.Empty(Victims);
        Assert.True(On(helicopter));
        Engine.Run(0.3f);
        Assert.Equal(GameStatus.Start, Status);

        Soon(() => !On(trap), 5f);
        NodeIndex index = SurfaceGenerator.Instance.GetNodeIndexByPosition(Find<CrossController>().Single().transform.position);
        NodeFront marked = SurfaceGenerator.Instance.NodesMapFront[index.i, index.j];
        Assert.False(marked.IsDestroyed || marked.IsObstacle);
        BotVictim back = Wait(() => Victims.FirstOrDefault(), 5f);
        Assert.Equal("Trap" + trap.BotHash, back.HashIceBlock);
        Assert.Equal(marked.transform.position.x, back.transform.position.x);
        Assert.True(PopUp("CountAddSardines", "50"));
        Soon(() => !On(helicopter), 15f);
        Assert.Empty(Find<CrossController>());
        Engine.Run(1f);
        // The last one's forfeit, and the one brought back.
        Assert.Equal(sardines, Value(Sardines));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LossHidesThePanelLaughsTakesAQuarterLifeAndWithNoneLeftPlayIsRefused()
    {
        Play(1, 2, "Parameter.Gameplay.Lives", 0.5f);
        SinkEveryVictim();
        Soon(() => Status == GameStatus.Loose, 0.3f);
        Assert.False(Shown("Panel.Client"));
        Assert.Contains(AudioController.Instance.Audios, a => a.Hash.StartsWith("PoacherHappy") && a.Source.isPlaying);
        Assert.False(Scenes.RunUntil(() => Shown("Menu.Scores.Loose"), 1.6f));
        Soon(() => Shown("Menu.Scores.Loose"), 0.5f);
        Assert.Equal(0.25f, Lives);

        // With lives left, continuing keeps the level and Play starts it again.
        Scenes.Press("Button.Loose.Continue");
        Assert.True(Shown("Menu.Main"));
        Assert.Equal(2, Value("Parameter.Gameplay.Level"));
        PressPlay();
        Assert.Equal(GameStatus.Start, Status);
        Engine.Run(1f);
        SinkEveryVictim();
        Soon(() => Shown("Menu.Scores.Loose"), 2.5f);
        Assert.Equal(0f, Lives);

        // With none, it sets level 1 and Play is refused.
        Scenes.Press("Button.Loose.Continue");
        Assert.Equal(1, Value("Parameter.Gameplay.Level"));
        PressPlay();
        Assert.True(Shown("Dialog.CheckLives"));
        Assert.NotEqual(GameStatus.Start, Status);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HomeCostsALevelDownToOneAndNewGameStartsLevelOne()
    {
        Play(1, 3);
        Assert.Equal(4, Value("Parameter.Gameplay.LevelShare"));
        Scenes.Press("Button.Game.General");
        Scenes.Press("Button.Home");
        Assert.True(Shown("Menu.Main"));
        Assert.Equal(2, Value("Parameter.Gameplay.Level"));
        Assert.Equal(3, Value("Parameter.Gameplay.LevelShare"));

        Scenes.Press("Button.NewGame");
        Scenes.Press("Button.CheckNewGame.Yes");
        Assert.Equal(1, Value("Parameter.Gameplay.Level"));
        Assert.Equal(GameStatus.Start, Status);
        Assert.False(Timer.Instance.Pause);
        Engine.Run(1f);
        Scenes.Press("Button.Game.General");
        Scenes.Press("Button.Home");
        Assert.Equal(1, Value("Parameter.Gameplay.Level"));
        Assert.Equal(2, Value("Parameter.Gameplay.LevelShare"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FirstGameLossWaitsForTheSaveTutorialStopsTheMusicAndEndsInTheMainMenuWithTheFirstGameMarkedPlayed()
    {
        Scenes.Fresh();
        UnityEngine.Random.InitState(1);
        Scenes.Screen();
        // The player closes each tutorial as it comes, and sinks every victim.
        for (string[] tutorials = { "PanicAnimals", "SmashDownTheIce", "WatchOut" }; Victims.Count > 0; SinkVictim())
        {
            Assert.True(Time.time < 120f);
            foreach (string shown in tutorials.Where(t => Shown("Dialog.Tutorial." + t))) Scenes.Press("Button.Tutorial." + shown + ".Close");
        }
        Soon(() => Shown("Dialog.Tutorial.Save"), 2.5f);
        Assert.Equal(false, Scenes.Parameter("Parameter.Panel.Save").Value);
        Assert.True(Timer.Instance.Pause);
        Assert.False(Shown("Menu.Scores.Loose"));
        Assert.Equal(1f, Lives);
        Scenes.Press("Button.Tutorial.Save.Close");
        Assert.True(Shown("Menu.Scores.Loose"));
        Assert.Equal(0.75f, Lives);
        Engine.Run(1.1f);
        Assert.Equal(0f, Scenes.Template<TemplateMusic>("Music.GP_2").GetComponent<AudioSource>().volume);

        Scenes.Press("Button.Loose.Continue");
        Assert.True(Shown("Menu.Main"));
        Assert.Equal(true, Scenes.Parameter("Parameter.FirstGame").Value);
        Assert.Equal(1, Value("Parameter.Gameplay.Level"));
        Assert.Equal(1f, Lives);
    }

    // The rules the jobs rest on, those the tests above do not cross.

    [Fact]
    public void SardinesStayBelowTwoBillion()
    {
        Play(2, 0, Sardines, 1999999995);
        BotHunter fallen = SinkHunter();
        Soon(() => !On(fallen), 1.5f);
        Assert.Equal(2000000000, Value(Sardines));
    }
}
