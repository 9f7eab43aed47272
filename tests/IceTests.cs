using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The ice through the player's touches: breaking, dragging, cut-off regions sinking, re-forming, cages and
/// traps on broken ice, obstacles collapsing, and touches refused while paused, outside the game or on the
/// interface. Levels are random; the tests seed them and pick nodes clear of the bots.
/// </summary>
public class IceTests
{
    static NodeFront N(int i, int j) { return SurfaceGenerator.Instance.NodesMapFront[i, j]; }

    /// <summary>From the main menu of a start whose saved settings have the first game played and the tutorials seen, Play.</summary>
    static void Play(int seed)
    {
        Scenes.Fresh();
        Random.InitState(seed);
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        foreach (string flag in Scenes.TutorialFlags) PlayerPrefs.SetString("Parameter." + flag, "False");
        Scenes.Screen();
        Scenes.Press("Button.Continue");
        Scenes.Press("Button.Market.Play");
        Engine.Run(1.1f);
    }

    static bool Free(NodeFront n)
    {
        return n.IsNormalState() && BotVictim.GetVictims().Cast<Component>().Concat(BotHunter.GetHunters())
            .All(b => Vector3.Distance(b.transform.position, n.transform.position) > 2f);
    }

    /// <summary>A tap on the node, then a frame more: a touch right after a release is not a new press.</summary>
    static void Tap(NodeFront node)
    {
        Scenes.Tap(Scenes.OnScreen(node.transform.position));
        Engine.Frame();
    }

    /// <summary>A finger put on the first node and moved over the others, a frame on each, then lifted for two frames.</summary>
    static void Drag(params NodeFront[] nodes)
    {
        foreach (NodeFront n in nodes)
        {
            Input.SetTouch(Scenes.OnScreen(n.transform.position));
            Engine.Frame();
        }
        Input.ReleaseTouch();
        Engine.Run(0.04f);
    }

    [Fact]
    public void DragBreaksEveryNodeOnTheLine()
    {
        Play(2);
        SurfaceGenerator s = SurfaceGenerator.Instance;
        // A shallow segment, then a steep one: the lines as Bresenham's walk lays them, ends included.
        int[][] line = { new[] { 0, 0 }, new[] { 1, 0 }, new[] { 2, 1 }, new[] { 3, 1 }, new[] { 3, 2 }, new[] { 4, 3 }, new[] { 4, 4 } };
        int[][] off = { new[] { 1, 1 }, new[] { 2, 0 }, new[] { 4, 2 }, new[] { 3, 3 } };
        NodeIndex b = null;
        Assert.True(Scenes.RunUntil(() => (b = (from i in Enumerable.Range(1, s.NodesCountX - 6) from j in Enumerable.Range(1, s.NodesCountZ - 6)
            where line.Concat(off).All(p => Free(N(i + p[0], j + p[1]))) select new NodeIndex(i, j)).FirstOrDefault()) != null, 20f));
        Drag(N(b.i, b.j), N(b.i + 3, b.j + 1), N(b.i + 4, b.j + 4));
        Assert.All(line, p => Assert.Equal(NodeStates.Destroing, N(b.i + p[0], b.j + p[1]).mNodeState));
        Assert.All(off, p => Assert.True(N(b.i + p[0], b.j + p[1]).IsNormalState()));
        Assert.Empty(Engine.Exceptions);
    }

    static NodeFront FreeNode()
    {
        return SurfaceGenerator.Instance.NodesMapFront.Cast<NodeFront>().First(n => Free(n) && n.Index.i > 0 && n.Index.j > 0
            && n.Index.i < SurfaceGenerator.Instance.NodesCountX - 1 && n.Index.j < SurfaceGenerator.Instance.NodesCountZ - 1);
    }

    [Fact]
    public void TouchBreaksTheIceNode()
    {
        Play(3);
        NodeFront node = FreeNode();
        NodeFront[] around = NodeFront.mDirection.Select(d => N(node.Index.i + d.i, node.Index.j + d.j)).ToArray();
        NodeStates[] states = around.Select(n => n.mNodeState).ToArray();
        Tap(node);
        Assert.Equal(NodeStates.Destroing, node.mNodeState);
        Assert.True(node.IsDestroyed);
        Assert.Equal(states, around.Select(n => n.mNodeState));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NodeUnderABotHoldsUntilTheBotLeaves()
    {
        Play(4);
        BotVictim victim = BotVictim.GetVictims()[0];
        NodeIndex at = SurfaceGenerator.Instance.GetNodeIndexByPosition(victim.transform.position);
        NodeFront node = N(at.i, at.j);
        Tap(node);
        Assert.True(node.IsNormalState());
        Assert.True(Scenes.RunUntil(() => Free(node), 20f));
        Tap(node);
        Assert.True(node.IsDestroyed);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BrokenIceReformsAfterItsDelay()
    {
        Play(5);
        NodeFront node = FreeNode();
        Tap(node);
        Engine.Run(1f);
        Assert.Equal(NodeStates.Destroyed, node.mNodeState);
        Engine.Run(7.9f);
        Assert.Equal(NodeStates.Destroyed, node.mNodeState);
        Assert.True(Scenes.RunUntil(() => node.mNodeState == NodeStates.Emersion, 2.2f));
        Assert.True(Scenes.RunUntil(() => node.IsNormalState(), 1.1f));
        Assert.False(node.IsDestroyed);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FaultsReformAfterTheirOwnLongerDelay()
    {
        Play(6);
        List<NodeFront> faults = SurfaceGenerator.Instance.NodesMapFront.Cast<NodeFront>().Where(n => n.IsDestroyed).ToList();
        Assert.NotEmpty(faults);
        // Past the longest delay of ordinary broken ice (12 s from the break at the level load), faults still lie broken.
        Engine.Run(11.3f);
        Assert.All(faults, n => Assert.Equal(NodeStates.Destroyed, n.mNodeState));
        Assert.True(Scenes.RunUntil(() => faults.All(n => n.IsNormalState()), 41.5f));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>The nodes of a top corner, in corner coordinates: a along the top row from the side, b down from it.</summary>
    static NodeFront Corner(bool right, int a, int b)
    {
        SurfaceGenerator s = SurfaceGenerator.Instance;
        return N(right ? s.NodesCountX - 1 - a : a, s.NodesCountZ - 1 - b);
    }

    [Fact]
    public void CutOffRegionSinksAtTheLimitAndStaysAboveIt()
    {
        Play(7);
        Assert.Equal(6, SplitController.Instance.MaxAreaNodeCounts);
        System.Func<bool, bool> free = r => (from a in Enumerable.Range(0, 5) from b in Enumerable.Range(0, 3) select Corner(r, a, b)).All(Free);
        Assert.True(Scenes.RunUntil(() => free(false) || free(true), 20f));
        bool right = !free(false);
        NodeFront[] six = (from a in Enumerable.Range(0, 3) from b in Enumerable.Range(0, 2) select Corner(right, a, b)).ToArray();
        Drag(Corner(right, 4, 0), Corner(right, 3, 1), Corner(right, 2, 2), Corner(right, 0, 2));
        Assert.All(new[] { Corner(right, 4, 0), Corner(right, 3, 1), Corner(right, 2, 2), Corner(right, 1, 2), Corner(right, 0, 2) }, n => Assert.True(n.IsDestroyed));
        // Seven nodes cut off: more than the limit, they stay.
        Assert.All(six.Append(Corner(right, 3, 0)), n => Assert.True(n.IsNormalState()));

        Tap(Corner(right, 3, 0));
        // Six left: they sink as a whole, as one area (not single breaks).
        Assert.All(six, n => Assert.Equal(NodeStates.Destroing, n.mNodeState));
        Assert.All(six, n => Assert.False(n.IsSingle));
        Assert.True(Corner(right, 3, 0).IsSingle);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RingBrokenAroundAnObstacleCollapsesItWithItsSardinesAndBonus()
    {
        Play(9);
        SurfaceGenerator s = SurfaceGenerator.Instance;
        Obstacle obstacle = null;
        System.Func<Obstacle, NodeIndex> corner = ob => new NodeIndex(
            Mathf.RoundToInt(ob.transform.position.x - s.NodesStartPosition.x - (ob.SizeObstacleX - 1) / 2f),
            Mathf.RoundToInt(ob.transform.position.z - s.NodesStartPosition.z - (ob.SizeObstacleZ - 1) / 2f));
        System.Func<Obstacle, IEnumerable<NodeFront>> ring = ob => from a in Enumerable.Range(-1, ob.SizeObstacleX + 2)
            from b in Enumerable.Range(-1, ob.SizeObstacleZ + 2) where a < 0 || b < 0 || a == ob.SizeObstacleX || b == ob.SizeObstacleZ
            select N(corner(ob).i + a, corner(ob).j + b);
        Assert.True(Scenes.RunUntil(() => (obstacle = Object.FindObjectsOfType<Obstacle>().FirstOrDefault(ob => ob.Bonuses.All(d => d.Hash != "PerkLive") && ring(ob).All(n => Free(n) || n.mNodeState == NodeStates.Destroyed))) != null, 20f));
        NodeIndex c = corner(obstacle);
        foreach (BonusData bonus in obstacle.Bonuses) bonus.Probability = 100;
        IParameter sardines = Scenes.Parameter("Parameter.Gameplay.TotalSardins");
        int before = (int)sardines.Value;

        Assert.True(Scenes.RunUntil(() => { foreach (NodeFront n in ring(obstacle).Where(n => n.IsNormalState())) Tap(n); return ring(obstacle).All(n => n.IsDestroyed); }, 5f));
        Engine.Run(0.2f);
        Assert.Equal("Fall", obstacle.GetComponent<Animator>().CurrentState);
        Assert.True(N(c.i, c.j).IsDestroyed);
        Assert.Equal(before + obstacle.CountSardinesForDestroy, sardines.Value);

        Assert.True(Scenes.RunUntil(() => !obstacle.gameObject.activeSelf, 1f));
        Bonus dropped = Object.FindObjectsOfType<Bonus>().Single();
        Assert.Contains(obstacle.Bonuses, d => dropped.name.StartsWith(d.Hash));
        Assert.Equal(obstacle.transform.position.x, dropped.transform.position.x);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CageOnSinkingIceLeavesATrapThatFollowsTheIce()
    {
        Play(3);
        Cage cage = null;
        Assert.True(Scenes.RunUntil(() => (cage = Object.FindObjectOfType<Cage>()) != null, 60f));
        Assert.Equal(GameStatus.Start, LevelGenerator.Instance.StatusGame);
        NodeIndex at = SurfaceGenerator.Instance.GetNodeIndexByPosition(cage.transform.position);
        NodeFront node = N(at.i, at.j);
        Engine.Run(0.3f);
        // Its own node holds under the cage; cut off by its broken neighbours, it sinks with it.
        Tap(node);
        Assert.True(node.IsNormalState());
        NodeFront[] around = NodeFront.mDirection.Select(d => at + d).Where(NodeFront.IsNodeValid).Select(i => N(i.i, i.j)).ToArray();
        Assert.True(Scenes.RunUntil(() => { foreach (NodeFront n in around.Where(n => n.IsNormalState())) Tap(n); return node.IsDestroyed; }, 10f));
        Assert.Equal(CageStates.Sink, cage.mState);
        Assert.Equal("CellSinks", cage.GetComponent<Animator>().CurrentState);

        Assert.True(Scenes.RunUntil(() => !cage.gameObject.activeSelf, 1.1f));
        Trap trap = Object.FindObjectsOfType<Trap>().Single(t => t.Node == node);
        Assert.StartsWith(cage.HashIceBlock, trap.name);
        Engine.Run(0.5f);
        Assert.Equal(TrapStates.Move, trap.State);
        Assert.Equal(1f, trap.GetComponentInChildren<Animator>().speed);
        Assert.True(Scenes.RunUntil(() => node.IsNormalState(), 12f));
        Engine.Run(3f);
        Assert.Equal(TrapStates.Stop, trap.State);
        Assert.Equal(0f, trap.GetComponentInChildren<Animator>().speed);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TouchesAreRefusedWhilePausedOutsideTheGameAndOnTheInterface()
    {
        Scenes.MainMenu();
        System.Func<int> broken = () => SurfaceGenerator.Instance.NodesMapFront.Cast<NodeFront>().Count(n => n.IsDestroyed);
        int before = broken();
        Scenes.Tap(new Vector2(Screen.width / 2f, Screen.height / 3f));
        Assert.Equal(before, broken());

        Scenes.Press("Button.Continue");
        Scenes.Press("Button.Market.Play");
        // For a second after Play its blocking collider takes the touch: the ice under it is not touched.
        Camera camera2D = GameObject.Find("Camera").GetComponent<Camera>();
        Vector3 block = camera2D.WorldToScreenPoint(BlockButtons.Instance.ColliderButtonPlay.transform.position);
        before = broken();
        Scenes.Tap(new Vector2(block.x, block.y));
        Assert.Equal(before, broken());
        Assert.Equal("ColliderButtonPlay", InputController.ActiveObjects.Single().name);

        // The first tutorial pauses the game; closing it resumes.
        Assert.True(Scenes.RunUntil(() => Timer.Instance.Pause, 8f));
        Assert.True(Scenes.Shown("Dialog.Tutorial.PanicAnimals"));
        NodeFront node = FreeNode();
        Tap(node);
        Assert.True(node.IsNormalState());
        Scenes.Press("Button.Tutorial.PanicAnimals.Close");
        Assert.False(Timer.Instance.Pause);
        Tap(node);
        Assert.True(node.IsDestroyed);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TouchAfterTheLossIsRefused()
    {
        Play(1);
        Assert.True(Scenes.RunUntil(() => LevelGenerator.Instance.StatusGame == GameStatus.Loose, 120f));
        Assert.False(Timer.Instance.Pause);
        NodeFront node = FreeNode();
        Tap(node);
        Assert.True(node.IsNormalState());
        Assert.Empty(Engine.Exceptions);
    }
}

