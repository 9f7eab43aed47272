/*
 * Covers how the game starts. This includes the intro scene chain driven by simulated time and a
 * tap, and a new install's defaults and first-game level. It also covers the main menu reached
 * from saved settings, level generation with pooled bots and border faults, and typed lines played
 * through Program.Play. Each fact resets with Scenes.Fresh or Scenes.MainMenu and then reads state
 * from singletons such as LevelGenerator, SurfaceGenerator, Timer and the pool managers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The start: the intro scenes, the first game of a new install, the main menu, level loads.</summary>
public class StartTests
{
    [Fact]
    public void IntroChainReachesTheGameAfterAPressOnTheStory()
    {
        Scenes.Fresh();
        Application.LoadLevel(IntroScenes.First);
        // Prehistory is loaded by 5 seconds and History by 8. History then stays put for 5 more
        // seconds, because it waits for a press.
        Engine.Run(5f);
        Assert.Equal("Prehistory", Application.loadedLevelName);
        Engine.Run(3f);
        Assert.Equal("History", Application.loadedLevelName);
        Engine.Run(5f);
        Assert.Equal("History", Application.loadedLevelName);

        // A tap at the screen centre moves on: LoadImage is loaded within 1.5 seconds and the main
        // scene 2.5 seconds after that.
        Scenes.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        Engine.Run(1.5f);
        Assert.Equal("LoadImage", Application.loadedLevelName);
        Engine.Run(2.5f);
        Assert.Equal(ScreenScene.Name, Application.loadedLevelName);
    }

    [Fact]
    public void FirstInstallPlaysTheFirstGameLevel()
    {
        Scenes.Fresh();
        // With no saved prefs this is a new install. It starts with 5000 sardines at level 0 and
        // runs the unpaused first game with its helicopter, and the first-game flag is then
        // cleared.
        Scenes.Screen();

        Assert.Equal(5000, Scenes.Parameter("Parameter.Gameplay.TotalSardins").Value);
        Assert.Equal(0, Scenes.Parameter("Parameter.Gameplay.Level").Value);
        Assert.Equal(false, Scenes.Parameter("Parameter.FirstGame").Value);
        Assert.Equal(GameStatus.Start, LevelGenerator.Instance.StatusGame);
        Assert.False(Timer.Instance.Pause);
        Assert.NotNull(Object.FindObjectOfType<HelicopterFirstGame>());
        Assert.True(Scenes.Shown("Panel.Client"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SavedSettingsOpenTheMainMenu()
    {
        Scenes.MainMenu();

        Assert.Equal("Menu.Main", ExpressionCommandShowMenu.CurrentMenu.name);
        Assert.True(Scenes.Shown("Menu.Main"));
        // Reaching the menu from saved settings leaves the game timer paused, and no first-game
        // helicopter is spawned.
        Assert.True(Timer.Instance.Pause);
        Assert.Null(Object.FindObjectOfType<HelicopterFirstGame>());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LevelLoadBuildsTheIceAndTheBotsFromThePoolsAndReusesThem()
    {
        Scenes.MainMenu();
        Scenes.Parameter("Parameter.Gameplay.Level").Value = 3;
        Scenes.Press("Button.Continue");
        Scenes.Press("Button.Market.Play");

        SurfaceGenerator surface = SurfaceGenerator.Instance;
        Assert.Equal(surface.NodesCountX, surface.NodesMapFront.GetLength(0));
        Assert.Equal(surface.NodesCountZ, surface.NodesMapFront.GetLength(1));
        // Level 3's grid has between 170 and 190 nodes, at least one obstacle, and at least one
        // destroyed node.
        Assert.InRange(surface.NodesCountX * surface.NodesCountZ, 170, 190);
        Assert.Contains(surface.NodesMapFront.Cast<NodeFront>(), n => n.mNodeState == NodeStates.Obstacle);
        Assert.Contains(surface.NodesMapFront.Cast<NodeFront>(), n => n.IsDestroyed);
        // The side faults (two to four here) are spread over the four borders, one on each at most.
        int[] borders = new[] { 0, surface.NodesCountX - 1 }.Select(i => Enumerable.Range(0, surface.NodesCountZ).Count(j => surface.NodesMapFront[i, j].IsDestroyed))
            .Concat(new[] { 0, surface.NodesCountZ - 1 }.Select(j => Enumerable.Range(0, surface.NodesCountX).Count(i => surface.NodesMapFront[i, j].IsDestroyed))).ToArray();
        Assert.All(borders, n => Assert.InRange(n, 0, 1));
        // The level has four edges, four victims and four or five hunters, and the camera sits in
        // front of the grid's start on z.
        Assert.Equal(4, Object.FindObjectsOfType<EdgeGeneric>().Length);
        Assert.Equal(4, BotVictim.GetVictims().Count);
        Assert.InRange(BotHunter.GetHunters().Count, 4, 5);
        Assert.True(Camera.main.transform.position.z < surface.NodesStartPosition.z);

        // Loading the same level again draws from the pools. The pooled total stays the same and
        // the victim count is still four.
        int pooled = PoolManagerVictim.Instance.Pools.Sum(p => p.Objects.Count);
        LevelGenerator.Instance.LoadLevel(3);
        Engine.Run(0.1f);
        Assert.Equal(pooled, PoolManagerVictim.Instance.Pools.Sum(p => p.Objects.Count));
        Assert.Equal(4, BotVictim.GetVictims().Count);

        // Tiles twice as large: positions still map to their nodes, obstacles stand on their tiles, and past the last column is off the grid.
        foreach (GameObject prefab in surface.NodesFrontPrefabsDark.Concat(surface.NodesFrontPrefabsLight)) prefab.GetComponent<BoxCollider>().size = new Vector3(2, 1, 2);
        LevelGenerator.Instance.LoadLevel(3);
        Assert.Equal(2, surface.NodeSize);
        // Each node's position maps back to its own index, which round-trips through
        // GetNodeIndexByPosition.
        Assert.All(surface.NodesMapFront.Cast<NodeFront>(), n => Assert.Equal(n.Index, surface.GetNodeIndexByPosition(n.transform.position)));
        Assert.All(Object.FindObjectsOfType<Obstacle>().Where(o => o.gameObject.activeSelf), o =>
            Assert.Equal(NodeStates.Obstacle, surface.NodesMapFront[surface.GetNodeIndexByPosition(o.transform.position).i, surface.GetNodeIndexByPosition(o.transform.position).j].mNodeState));
        // One node size past the last column on row 0 lies off the grid, so the lookup returns
        // null.
        Assert.Null(surface.GetNodeIndexByPosition(surface.NodesMapFront[surface.NodesCountX - 1, 0].transform.position + new Vector3(surface.NodeSize, 0, 0)));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TypedLinesTapButtonsThroughTheEventCameraAndBreakTheIce()
    {
        Scenes.Fresh();
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        PlayerPrefs.SetInt("Parameter.Gameplay.TotalSardins", 1000);
        Scenes.Screen();
        Program.Play("Button.Continue");
        Assert.True(Scenes.Shown("Menu.Market"));
        // Offline, the more-sardines button is off and takes no tap.
        Assert.True(Scenes.RunUntil(() => !ControllerButtonMoreSardines.Instance.ButtonFlag, 10f));
        Assert.Null(Display.Button("Button.MoreSardines"));
        // The purchase dialog covers the shop: the second perk's button beneath it is not pressed.
        Program.Play("ButtonBuyDivert");
        Program.Play("ButtonBuyBlizzard");
        Program.Play("Button.Check.Yes");
        Assert.Equal(1, Scenes.Parameter("Parameter.Perk.Divert").Value);
        Assert.Equal(0, Scenes.Parameter("Parameter.Perk.Blizzard").Value);

        Program.Play("Button.Market.Play");
        Assert.True(Scenes.RunUntil(() => Scenes.Shown("Dialog.Tutorial.PanicAnimals"), 8f));
        Program.Play("Button.Tutorial.PanicAnimals.Close");
        Assert.False(Timer.Instance.Pause);
        SurfaceGenerator surface = SurfaceGenerator.Instance;
        // The node picked is normal, empty, and more than 2 units from every victim and hunter.
        // That way the typed tap lands on the ice and not on a bot.
        NodeFront node = surface.NodesMapFront.Cast<NodeFront>().First(n => n.IsNormalState() && n.GetInsideObjetsCount() == 0
            && BotVictim.GetVictims().Cast<Component>().Concat(BotHunter.GetHunters()).All(b => Vector3.Distance(b.transform.position, n.transform.position) > 2f));
        // An "ice i j" line taps the node at that grid index, which starts breaking it.
        Program.Play("ice " + node.Index.i + " " + node.Index.j);
        Assert.Equal(NodeStates.Destroing, node.mNodeState);
        Assert.Empty(Engine.Exceptions);
    }
}
