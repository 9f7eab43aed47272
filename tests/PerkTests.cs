/*
 * Drives the game through saved perk counters, scene loads, screen touches and button presses,
 * then checks perk slots, what each perk does, obstacle bonuses, the sardine shop and share
 * rewards. Saved starts a new program and writes perk counters. Playing and Market build on Saved,
 * set a few saved flags, load the scene and either start play or open the market. Collapse uses
 * Ring to pick an obstacle and break the ice around it until it drops a bonus. Every fact ends by
 * requiring Engine.Exceptions to be empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Perk slots and the perks (the slow-down with its blizzard: GameFlowTests), obstacle bonuses, saved perks, the sardine shop, share bonuses.</summary>
public class PerkTests
{
    /// <summary>A new start whose saved perks (Parameter.Perk.* names, one each time named) refill the slots.</summary>
    static void Saved(params string[] perks)
    {
        // Fresh points PlayerPrefs at a new folder, so counters written before this call would be
        // left behind in the old one.
        Scenes.Fresh();
        // The counter is read and then written back one higher, so repeated names add up:
        // Saved("Help", "Help") raises Parameter.Perk.Help by two.
        foreach (string perk in perks) PlayerPrefs.SetInt("Parameter.Perk." + perk, PlayerPrefs.GetInt("Parameter.Perk." + perk) + 1);
    }

    // The first game of a new install plays at once (its tutorials seen).
    static void Playing(params string[] perks)
    {
        Saved(perks);
        // Both tutorial flags are saved as "False", which marks them as seen, so play starts
        // without those two tutorials.
        PlayerPrefs.SetString("Parameter.Panel.PanicAnimals", "False");
        PlayerPrefs.SetString("Parameter.Dialog.WatchOut", "False");
        Scenes.Screen();
        Engine.Run(1f);
    }

    // The market opened from the main menu, with sardines to spend.
    static void Market(int sardines, params string[] perks)
    {
        Saved(perks);
        // With FirstGame saved as "True", the scene opens on the main menu rather than in play.
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        Scenes.Screen();
        // The sardine count is written to the live parameter only after the scene has loaded, not
        // saved beforehand.
        Scenes.Parameter("Parameter.Gameplay.TotalSardins").Value = sardines;
        // Continue on the main menu is what opens the market.
        Scenes.Press("Button.Continue");
        Engine.Run(1f);
    }

    /// <summary>
    /// The value comes back boxed, so the expected literal in Assert.Equal must have the stored
    /// type (int, float or bool), or the comparison fails.
    /// </summary>
    static object Value(string parameter) { return Scenes.Parameter(parameter).Value; }

    /// <summary>One use counted, and the saved perk gone.</summary>
    static void Used(string perk)
    {
        // The use counter and the saved count are separate keys, so one saved perk used once gives
        // 1 and 0.
        Assert.Equal(1, Value("Parameter.UsedThePerks" + perk));
        Assert.Equal(0, Value("Parameter.Perk." + perk));
    }

    /// <summary>
    /// FirstOrDefault yields null when no slot has the hash. Slot hashes differ from saved names:
    /// Help fills Rescue, Divert fills Phone, Key fills Exemption, and Hit fills
    /// HelicopterDropDown.
    /// </summary>
    static PerkSlot Slot(string hash) { return Object.FindObjectsOfType<PerkSlot>().FirstOrDefault(s => s.PerkHash == hash); }

    /// <summary>
    /// Single throws unless exactly one manager matches; true picks the Target-type manager and
    /// false picks the other one.
    /// </summary>
    static PerkManager Manager(bool target) { return Object.FindObjectsOfType<PerkManager>().Single(m => (m.TypeOfManager == ManagerType.Target) == target); }

    /// <summary>A touch, then the frames the input needs before it takes the next one.</summary>
    static void Touch(Vector2 point) { Scenes.Tap(point); Engine.Run(0.1f); }

    /// <summary>A touch on an interface object (a slot, a shop button) seen by the UI camera "Camera".</summary>
    static void TouchUi(GameObject go)
    {
        // Interface objects are projected through the camera named "Camera", while world objects
        // go through Camera.main in Scenes.OnScreen.
        Vector3 p = GameObject.Find("Camera").GetComponent<Camera>().WorldToScreenPoint(go.transform.position);
        Touch(new Vector2(p.x, p.y));
    }

    static void TouchWorld(Component c) { Touch(Scenes.OnScreen(c.transform.position)); }

    static void Click(string button) { TouchUi(GameObject.Find(button)); }

    /// <summary>
    /// First throws if no audio has the hash; the check is whether its source is playing right now.
    /// </summary>
    static bool Sounding(string hash) { return AudioController.Instance.Audios.First(a => a.Hash == hash).Source.isPlaying; }

    /// <summary>The ice around an obstacle: the rows below and above it, the columns left and right of it.</summary>
    static List<NodeFront> Ring(Obstacle o)
    {
        SurfaceGenerator s = SurfaceGenerator.Instance;
        // This gives the obstacle's first column, treating one node as one world unit. For
        // example, SizeObstacleX 3, x 10 and start x 2 give 10 - 1 - 2 = 7, so columns 7 to 9 hold
        // the obstacle.
        int i = Mathf.RoundToInt(o.transform.position.x - (o.SizeObstacleX - 1) / 2f - s.NodesStartPosition.x);
        int j = Mathf.RoundToInt(o.transform.position.z - (o.SizeObstacleZ - 1) / 2f - s.NodesStartPosition.z);
        var ring = new List<NodeFront>();
        // For each column of the obstacle, the ring takes the node just below it (j - 1) and the
        // node just above it (j + SizeObstacleZ).
        for (int a = 0; a < o.SizeObstacleX; a++) ring.AddRange(new[] { s.NodesMapFront[i + a, j - 1], s.NodesMapFront[i + a, j + o.SizeObstacleZ] });
        // For each row, the ring takes the node to the left and the node to the right. Corners are
        // left out, so the ring holds 2 × (SizeX + SizeZ) nodes.
        for (int b = 0; b < o.SizeObstacleZ; b++) ring.AddRange(new[] { s.NodesMapFront[i - 1, j + b], s.NodesMapFront[i + o.SizeObstacleX, j + b] });
        return ring;
    }

    /// <summary>Breaks by touch the ice around an obstacle until it collapses and rolls the bonuses given.</summary>
    static Bonus Collapse(params BonusData[] bonuses)
    {
        // Only an obstacle whose ring is all whole or already broken ice is chosen, since those
        // are the nodes a touch can break.
        Obstacle obstacle = Object.FindObjectsOfType<Obstacle>().First(o => Ring(o).All(n => n.IsNormalState() || n.IsDestroyed));
        // The obstacle's bonus list is replaced, so the roll on collapse uses only the given data;
        // callers pass Probability 100.
        obstacle.Bonuses = bonuses;
        Assert.True(Scenes.RunUntil(() =>
        {
            // Each pass touches every ring node that is still whole, and each Touch runs 0.1 game
            // seconds, until the obstacle deactivates or 5 seconds pass.
            foreach (NodeFront n in Ring(obstacle).Where(n => n.IsNormalState())) Touch(Scenes.OnScreen(n.transform.position));
            return !obstacle.gameObject.activeSelf;
        }, 5f));
        // Single requires the collapse to have left exactly one bonus in the scene.
        return Object.FindObjectsOfType<Bonus>().Single();
    }

    [Fact]
    public void ManagersLayOutSlotsFollowTheGameAndTheMarketAndRefillFromSavedPerks()
    {
        // This saves Help twice, Divert once and Key three times, yet no Exemption slot is laid
        // out (checked below).
        Saved("Help", "Help", "Divert", "Key", "Key", "Key");
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        Scenes.Screen();

        PerkManager target = Manager(true), environment = Manager(false);
        // Slots are listed with the target manager's first and then the environment manager's,
        // which sets the order of the expected arrays.
        PerkSlot[] slots = target.Slots.Cast<GameObject>().Concat(environment.Slots.Cast<GameObject>()).Select(s => s.GetComponent<PerkSlot>()).ToArray();
        Assert.Equal(new[] { "Rescue", "Rescue", "", "Phone" }, slots.Select(s => s.PerkHash));
        // Only the first two slots are full target-type slots; the third target slot is empty and
        // Phone belongs to the environment side.
        Assert.Equal(new[] { true, true, false, false }, slots.Select(s => s.IsTargetType && s.State == PerkSlotState.Full));
        Assert.All(slots, s => Assert.Same(s.mPerkManager.transform, s.transform.parent));
        Assert.Null(Slot("Exemption"));

        Scenes.Press("Button.Continue");
        Engine.Run(2f);
        Assert.Equal(PerkManagerState.Stay, target.State);
        float scale = target.transform.localScale.x;
        Scenes.Press("Button.Market.Back");
        Engine.Run(2f);
        Assert.Equal(PerkManagerState.Hide, environment.State);
        // Hidden means the environment manager sits past the right screen edge, in world space.
        Assert.True(environment.transform.position.x > target.Camera2D.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x);

        Scenes.Press("Button.Continue");
        Scenes.Press("Button.Market.Play");
        Engine.Run(2f);
        Assert.Equal(PerkManagerState.Stay, environment.State);
        // In play, the target grid is scaled down from its size in the market.
        Assert.True(target.transform.localScale.x < scale);
        // The scaled grid's slots stand at the screen's edge.
        Assert.Equal(target.Camera2D.ScreenToWorldPoint(Vector3.zero).x, target.transform.position.x - target.transform.localScale.x / 2, 2);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PhoneFromItsSlotPutsTheCatchingHuntersOnTheCall()
    {
        Playing("Divert");
        // The phone needs a hunter in a catching state, so the run waits up to 40 seconds for one.
        Assert.True(Scenes.RunUntil(() => BotHunter.GetHunters(BotHunter.GetCatchStates()).Count > 0, 40f));
        BotHunter hunter = BotHunter.GetHunters(BotHunter.GetCatchStates())[0];

        // Phone takes effect from the slot touch alone, with no second touch in the world.
        TouchUi(Slot("Phone").gameObject);

        Assert.Equal(HunterStates.TelephoneConversation, hunter.mState);
        Used("Divert");
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>Breaks the ice under the bot, if it is whole.</summary>
    static void BreakUnder(Component bot)
    {
        NodeIndex under = SurfaceGenerator.Instance.GetNodeIndexByPosition(bot.transform.position);
        NodeFront node = SurfaceGenerator.Instance.NodesMapFront[under.i, under.j];
        // Only whole ice is broken, so calling this on an already broken node does nothing.
        if (node.IsNormalState()) node.DestroyArea();
    }

    /// <summary>The victim farthest from the hunters fell through the ice and left a trap.</summary>
    static Trap FallenVictim()
    {
        // Ordering by the negated distance to the nearest hunter puts the victim with the farthest
        // nearest hunter first. For example, nearest distances of 3 and 8 give keys -3 and -8, so
        // the 8 victim wins.
        BreakUnder(BotVictim.GetVictims().OrderBy(v => -BotHunter.GetHunters().Min(h => Vector3.Distance(h.transform.position, v.transform.position))).First());
        Assert.True(Scenes.RunUntil(() => Object.FindObjectOfType<Trap>() != null, 3f));
        return Object.FindObjectOfType<Trap>();
    }

    [Fact]
    public void RescueArmedFromItsSlotSendsTheHelicopterToTheTouchedTrap()
    {
        Playing("Help");
        Trap trap = FallenVictim();
        PerkSlot slot = Slot("Rescue");

        TouchUi(slot.gameObject);
        // The first touch only arms the slot; the perk is spent on the following world touch.
        Assert.Equal(PerkSlotState.Active, slot.State);
        TouchWorld(trap);

        RescueHelicopterController helicopter = Object.FindObjectOfType<RescueHelicopterController>();
        Assert.Same(trap.gameObject, helicopter.VictimTargetTrap);
        Assert.Equal(PerkSlotState.Empty, slot.State);
        Used("Help");
        // With no free tile left to mark when it reaches the trap, it flies off all the same.
        foreach (NodeFront node in SurfaceGenerator.Instance.NodesMapFront) node.IsObstacle = true;
        // Every node is marked as an obstacle before the helicopter arrives.
        Assert.True(Scenes.RunUntil(() => !helicopter.gameObject.activeSelf, 20f));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RescueArmedOnAPoachersTrapSendsNoHelicopterAndTheLevelStillEnds()
    {
        Playing("Help");
        Assert.True(Scenes.RunUntil(() => BotHunter.GetHunters().Any(h => h.mState == HunterStates.Normal), 20f));
        // Breaking the ice under a hunter in the Normal state leaves a TrapPoacher instead of a
        // Trap.
        BreakUnder(BotHunter.GetHunters().First(h => h.mState == HunterStates.Normal));
        Assert.True(Scenes.RunUntil(() => Object.FindObjectOfType<TrapPoacher>() != null, 3f));

        TouchUi(Slot("Rescue").gameObject);
        TouchWorld(Object.FindObjectOfType<TrapPoacher>());
        Assert.Null(Object.FindObjectOfType<RescueHelicopterController>());

        Assert.True(Scenes.RunUntil(() =>
        {
            // Each pass breaks the ice under every victim until the game status leaves Start or 30
            // seconds pass.
            foreach (BotVictim victim in BotVictim.GetVictims()) BreakUnder(victim);
            return LevelGenerator.Instance.StatusGame != GameStatus.Start;
        }, 30f));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ExemptionArmedFromItsSlotFreesTheTouchedCage()
    {
        Playing("Key");
        BotVictim victim = BotVictim.GetVictims()[0];
        // Catch cages the victim, which gives the Exemption slot a cage to touch.
        victim.Catch();
        Cage cage = Object.FindObjectOfType<Cage>();
        // Sardines are stored as an int, so the boxed value is cast back to int.
        int sardines = (int)Value("Parameter.Gameplay.TotalSardins");

        TouchUi(Slot("Exemption").gameObject);
        TouchWorld(cage);

        Assert.False(cage.gameObject.activeSelf);
        Assert.Equal(3, BotVictim.GetVictims().Count);
        // Freeing the cage adds exactly the victim's ForfeitBonus to the sardine total.
        Assert.Equal(sardines + victim.ForfeitBonus, Value("Parameter.Gameplay.TotalSardins"));
        Used("Key");
        Engine.Run(1f);
        // A second after use, no perk is active any more.
        Assert.False(Perks.Instance.IsPerksActive);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HelicopterDropDownFallsOnThePressedNodeBreaksItsSquareAndShakesTheCamera()
    {
        Playing("Hit");
        SurfaceGenerator s = SurfaceGenerator.Instance;
        List<NodeFront> Square(NodeFront n) =>
            Enumerable.Range(0, 9).Select(k => s.NodesMapFront[n.Index.i + k % 3 - 1, n.Index.j + k / 3 - 1]).ToList();
        // Border nodes are skipped so the 3×3 square stays inside the map's bounds.
        NodeFront node = s.NodesMapFront.Cast<NodeFront>().First(n => n.Index.i > 0 && n.Index.j > 0 && n.Index.i < s.NodesCountX - 1
            && n.Index.j < s.NodesCountZ - 1 && Square(n).All(m => m.IsNormalState()));

        TouchUi(Slot("HelicopterDropDown").gameObject);
        Assert.True(Perks.Instance.IsPerksActive);
        TouchWorld(node);
        Used("Hit");

        // The camera shake is detected as a nonzero z rotation; the square is checked a moment
        // later.
        Assert.True(Scenes.RunUntil(() => Camera.main.transform.eulerAngles.z != 0f, 2f));
        Engine.Run(0.1f);
        Assert.All(Square(node), m => Assert.True(m.IsDestroyed));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TouchedBonusFliesToAFreeSlotOfItsManagerAndIsSaved()
    {
        Playing();
        // A "BonusExemption" bonus is counted under Parameter.Perk.Key, the same saved name that
        // fills the Exemption slot.
        Bonus bonus = Collapse(new BonusData { Hash = "BonusExemption", Probability = 100 });
        Engine.Run(1f);

        TouchWorld(bonus);
        // The perk is saved at the touch, before the bonus finishes flying to its slot.
        Assert.Equal(1, Value("Parameter.Perk.Key"));
        Engine.Run(1f);

        Assert.False(bonus.gameObject.activeSelf);
        Assert.Equal(PerkSlotState.Full, Slot("Exemption").State);
        Assert.Same(Manager(true), Slot("Exemption").mPerkManager);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TouchedHeartFliesToTheLives()
    {
        Playing();
        Scenes.Parameter("Parameter.Gameplay.Lives").Value = 0.5f;
        Bonus heart = Collapse(new BonusData { Hash = "PerkLive", Probability = 100 });

        TouchWorld(heart);
        Engine.Run(1f);

        Assert.False(heart.gameObject.activeSelf);
        // Starting from 0.5 lives, the heart brings them to 0.75, so one heart is worth 0.25.
        Assert.Equal(0.75f, Value("Parameter.Gameplay.Lives"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShopPerkIsConfirmedPaidAndPutInAFreeSlot()
    {
        Market(1000);
        Assert.Equal("300", ControllerPricesInTheStore.Instance.LabelDivert.text);

        Click("ButtonBuyDivert");
        Assert.True(Scenes.Shown("Dialog.Check"));
        Assert.Equal("Buy Divert for 300 sardines?", ControllerPricesInTheStore.Instance.ButtonDivert.LabelDialogCheck.text);
        Scenes.Press("Button.Check.Yes");

        // Starting from 1000, one Divert at 300 leaves 700.
        Assert.Equal(700, Value("Parameter.Gameplay.TotalSardins"));
        Assert.Equal(PerkSlotState.Full, Slot("Phone").State);
        // A bought Phone lands in the environment manager, not the target one.
        Assert.Same(Manager(false), Slot("Phone").mPerkManager);
        Assert.Equal(1, Value("Parameter.Perk.Divert"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShopLifeBearFoxAndNoAdsAreDeliveredAndTheMarketScrolls()
    {
        Market(40000);
        Scenes.Parameter("Parameter.Gameplay.Lives").Value = 0.5f;
        foreach (string button in new[] { "ButtonBuyLive", "ButtonBuyBear", "ButtonBayArcticFox", "ButtonBuyOffADS" })
        {
            Click(button);
            Scenes.Press("Button.Check.Yes");
        }

        // The four buys cost 200 (life), 3000 (bear), 2000 (fox) and 15000 (no ads), in button
        // order, leaving 19800.
        Assert.Equal(40000 - 200 - 3000 - 2000 - 15000, Value("Parameter.Gameplay.TotalSardins"));
        Assert.Equal(0.75f, Value("Parameter.Gameplay.Lives"));
        Assert.Equal(true, Value("Parameter.VictimBear"));
        Assert.Equal(true, Value("Parameter.VictimFox"));
        Assert.Equal(true, Value("Parameter.OffADS"));
        Assert.False(Scenes.Template<TemplateTimerAction>("Advertizer.Banner").IsActive);
        MarketContainerScrollController market = MarketContainerScrollController.Instance;
        Assert.Equal(0, market.Grid.cellCount);

        Scenes.Press("Button.Market.Right");
        Scenes.Press("Button.Market.Right");
        Scenes.Press("Button.Market.Left");
        // Two presses right and one press left leave the scroll position at 2.4.
        Assert.Equal(2.4f, market.View.GetComponent<UIScrollView>().scrollPosition, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShareSubscribeAndFeedbackAddTheirSardinesAndSetTheThanks()
    {
        Market(0);
        Assert.Equal("Share: +500", BonusPriceController.Instance.LabelsPriceShare.text);

        Scenes.Press("Button.Share");
        Assert.Equal(500, Value("Parameter.Gameplay.TotalSardins"));
        Assert.Equal("500", BonusPriceController.Instance.LabelsPriceDialogTanks.text);
        Assert.True(Scenes.Shown("Dialog.ThanksShare"));
        Scenes.Press("Button.Subscribe");
        Scenes.Press("Button.Feedback");
        // Subscribe and Feedback together add 4000 to the 500 from sharing, and the thanks label
        // then reads 2000.
        Assert.Equal(4500, Value("Parameter.Gameplay.TotalSardins"));
        Assert.Equal("2000", BonusPriceController.Instance.LabelsPriceDialogTanks.text);
        Assert.Empty(Engine.Exceptions);
    }

    // Branches

    [Fact]
    public void TooFewSardinesShowTheMoneyDialogOfThePricesTier()
    {
        Market(100);
        Click("ButtonBuyDivert");
        // With only 100 sardines, each price tier opens its own money dialog: Divert opens the
        // first, Bear the second, OffADS the third.
        Assert.True(Scenes.Shown("Dialog.CheckMoney1"));
        Click("Button.CheckMoney1.Close");
        Click("ButtonBuyBear");
        Assert.True(Scenes.Shown("Dialog.CheckMoney2"));
        Click("Button.CheckMoney2.Close");
        Click("ButtonBuyOffADS");
        Assert.True(Scenes.Shown("Dialog.CheckMoney3"));

        // A short purse never reaches the confirm dialog, and no sardines are taken.
        Assert.False(Scenes.Shown("Dialog.Check"));
        Assert.Equal(100, Value("Parameter.Gameplay.TotalSardins"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NoFreeSlotOrFullLivesRefuseTheBuyAndTheBonus()
    {
        // Divert and Blizzard are saved, so the buttons below meet slots that are already taken.
        Market(1000, "Divert", "Blizzard");
        Click("ButtonBuyBlizzard");
        Assert.True(Scenes.Shown("Dialog.CheckSlots"));
        Assert.True(Sounding("ButtonClick3"));
        Scenes.Press("Button.CheckSlots.Close");
        // A life is refused through the same slots dialog here, with the lives left as the new
        // start set them.
        Click("ButtonBuyLive");
        Assert.True(Scenes.Shown("Dialog.CheckSlots"));
        Assert.False(Scenes.Shown("Dialog.Check"));
        Assert.Equal(1000, Value("Parameter.Gameplay.TotalSardins"));

        // Playing starts a new program with two Help saved, which fills both Rescue slots, so the
        // touched Rescue bonus has nowhere to go.
        Playing("Help", "Help");
        Bonus bonus = Collapse(new BonusData { Hash = "BonusRescue", Probability = 100 });
        Engine.Run(1.1f);
        TouchWorld(bonus);
        Assert.True(Sounding("ButtonClick3"));
        // The refused bonus does not start flying, and the saved Help count stays at 2.
        Assert.False(bonus.IsObtaining);
        Assert.Equal(2, Value("Parameter.Perk.Help"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ADisarmedSlotKeepsItsPerkAndSlotsAreDeadOutsidePlay()
    {
        Playing("Help");
        Trap trap = FallenVictim();
        PerkSlot slot = Slot("Rescue");
        TouchUi(slot.gameObject);
        // A second touch on an armed slot disarms it and returns it to Full.
        TouchUi(slot.gameObject);
        Assert.Equal(PerkSlotState.Full, slot.State);
        Assert.False(Perks.Instance.IsPerksActive);

        TouchWorld(trap);
        Assert.Null(Object.FindObjectOfType<RescueHelicopterController>());
        // A disarmed Rescue spends nothing, so the trap touch launches no helicopter.
        Assert.Equal(1, Value("Parameter.Perk.Help"));

        // Market starts a new program with one Help saved; in the market, touching the slot
        // neither arms it nor counts a use.
        Market(0, "Help");
        slot = Slot("Rescue");
        TouchUi(slot.gameObject);
        Assert.Equal(PerkSlotState.Full, slot.State);
        Assert.Equal(0, Value("Parameter.UsedThePerksHelp"));
        Assert.Empty(Engine.Exceptions);
    }
}
