/*
 * Builds the "Screen" game scene in code when the scene loads: an inactive holder for prefabs, the
 * interface root with its windows and template configuration, the UI camera, the world with its
 * generators, pools and level and wave data, the game controllers, the sardine shop and the perk
 * managers. The builders share static state, so Create must keep its order. sPrefabs must be set
 * before any Prefab call. sMainCamera is set by World and read by Controllers. sButtons is reset
 * by Store and advanced by each ShopButton. The perk manager nodes made by Store are later filled
 * and switched on by PerkManagers, which finds them by name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The "Screen" scene: what the game scene and its prefabs would hold, built in code. The singletons
/// with the references and data the code reads, the interface root with the template configuration,
/// the cameras, the pools with blank placeholder prefabs (components, colliders, animators and the
/// children the code looks up) and the level and wave data. Only the animation clips whose events
/// carry game outcomes have events; the rest are blank.
/// </summary>
public static class ScreenScene
{
    /// <summary>
    /// The name Program registers Create under, so loading a level by this name builds the scene.
    /// </summary>
    public const string Name = "Screen";

    /// <summary>This machine's web server: the connection check's and the ad network's address.</summary>
    public const string LocalServer = "http://127.0.0.1/";

    /// <summary>The layer the victims' obstacle raycast looks at.</summary>
    const int ObstacleLayer = 8;

    /// <summary>
    /// The inactive parent of every placeholder prefab. Create sets it first, and Prefab reads it,
    /// so no prefab builder may run before that assignment.
    /// </summary>
    static Transform sPrefabs;
    /// <summary>
    /// World sets it, and Controllers hands it to GUIWrapper, so World has to run before
    /// Controllers.
    /// </summary>
    static Camera sMainCamera;

    /// <summary>
    /// Creates every node in one pass. The interface nodes come first because Cameras, Controllers,
    /// Store and PerkManagers look them up by name with InterfaceNodes.Find.
    /// </summary>
    public static void Create()
    {
        // Prefabs live under an inactive holder, so only their copies ever wake.
        GameObject holder = Build.Node("Prefabs");
        holder.SetActive(false);
        // Stored before any prefab is built, because every Prefab call parents its object here.
        sPrefabs = holder.transform;

        GameObject uiRoot = Interface();
        // The UI camera becomes a child of the root. It is the only Camera under it, so the
        // GetComponentInChildren lookup in PerkManagers returns this camera.
        Cameras(uiRoot);
        // Runs before Controllers, which reads the main camera this step sets.
        World();
        Controllers(uiRoot);
        // Store makes the inactive PerkManagerTarget and PerkManagerEnviroment nodes. The buy
        // buttons point at them now, and PerkManagers later gives them their managers and switches
        // them on.
        Store(uiRoot);
        // The interface stands above the ice, so the UI camera's rays (InputController casts them
        // first) meet only the interface; near enough to the origin for the perk managers' slide
        // to settle, and moved before they wake, as they place themselves from that camera.
        uiRoot.transform.position = new Vector3(0, 30f, 0);
        PerkManagers(uiRoot);
        // Last, so every other Start has run when it initialises the game.
        Build.Add<Initializator>("Initializator");
    }

    // Interface

    static GameObject Interface()
    {
        GameObject uiRoot = Build.Node("UI Root");
        // The bound nodes exist before the TemplateRoot is added, so they are already in place by
        // the time it starts and binds its configuration to them by name.
        InterfaceNodes.Create(uiRoot.transform);
        Build.Add<TemplateRoot>(uiRoot).Configuration = Resources.Load<TextAsset>("Configuration");
        return uiRoot;
    }

    static void Cameras(GameObject uiRoot)
    {
        // An orthographic size of 1 gives a view 2 units high. The camera sits at z -10 and faces
        // +z, so nearer nodes, such as a dialog's cover at z -1 or its buttons at z -2, are hit
        // before the windows at z 0.
        GameObject gui = Build.Node("Camera", uiRoot.transform);
        Camera camera2D = Build.Add<Camera>(gui);
        camera2D.orthographic = true;
        camera2D.orthographicSize = 1f;
        gui.transform.position = new Vector3(0, 0, -10);
        Build.Add<UICamera>(gui);
        // CameraActivator gets the same UI camera that PerkManagers later finds under the root.
        Build.Add<CameraActivator>(gui).camera2D = camera2D;
    }

    // The world: camera controller at the root, so pausing freezes what lies under it.

    static void World()
    {
        GameObject world = Build.Node("World");
        CameraController cameraController = Build.Add<CameraController>(world);
        cameraController.DefaultEulerAngleX = 60f;
        // One camera angle entry, with CameraAspect 1.5.
        cameraController.CameraAngles = new[] { new CameraAngle { AngleX = 55f, CameraAspect = 1.5f } };

        GameObject main = Build.Node("Main Camera");
        // The tag makes this camera Camera.main, which Display uses to turn ice nodes into screen
        // points.
        main.tag = "MainCamera";
        sMainCamera = Build.Add<Camera>(main);
        sMainCamera.fieldOfView = 60f;
        CameraCatchingController catching = Build.Add<CameraCatchingController>(main);
        catching.rote = 2f;
        catching.DelayRotate = 0.1f;
        catching.CountTurns = 4;

        Build.Add<NodesGenerator>("NodesGenerator", world.transform);
        Build.Add<EnvironmentGenerator>("EnvironmentGenerator", world.transform);
        // One dark front prefab, one light front prefab and no back prefabs. IceNode builds them
        // active, so copies made from them start active even though the holder is not.
        SurfaceGenerator surface = Build.Add<SurfaceGenerator>("SurfaceGenerator", world.transform);
        surface.NodesFrontPrefabsDark = new[] { IceNode("NodeDark") };
        surface.NodesFrontPrefabsLight = new[] { IceNode("NodeLight") };
        surface.NodesPrefabsBack = new GameObject[0];

        ObstaclesGenerator obstacles = Build.Add<ObstaclesGenerator>("ObstaclesGenerator", world.transform);
        // These hashes must match the entries of the obstacle pool built in Pools and the obstacle
        // rows in Level.
        obstacles.HashesObstacles = new[] { "Yurt", "Tree", "IceHummock" };
        Build.Add<ZoneGenerator>(obstacles.gameObject);
        // "Edge" names the edge pool's entry and the Edge rows added in Level.
        Build.Add<EdgesGenerator>("EdgesGenerator", world.transform).HashEdge = "Edge";
        Build.Add<BotsGenerator>("BotsGenerator", world.transform);
        Build.Add<BotCatchController>("BotCatchController", world.transform);
        Build.Add<WaveGenerator>("WaveGenerator", world.transform).LevelWave = Waves();

        LevelGenerator level = Build.Add<LevelGenerator>("LevelGenerator", world.transform);
        level.LevelsGenerationData = Levels();

        Build.Add<InputController>("InputController", world.transform);
        Build.Add<SplitController>("SplitController", world.transform).MaxAreaNodeCounts = 6;

        // Each pause controller gets its own node under the world, named after its type.
        foreach (System.Type pause in new[] { typeof(BotsPauseControll), typeof(HelicopterPauseController), typeof(NodePauseController),
            typeof(OtherPauseController), typeof(PerksPauseController), typeof(TutorialPauseController), typeof(WavePauseController) })
        {
            Build.Node(pause.Name, world.transform).AddComponent(pause);
        }

        Build.Add<PoolsInit>("PoolsInit", world.transform);
        // The pool managers are added after PoolsInit, as children of the world.
        Pools(world.transform);

        BlizzardController blizzard = Build.Add<BlizzardController>("Blizzard", world.transform);
        blizzard.particleBlizzard = Build.Add<ParticleSystem>("ParticleBlizzard", blizzard.transform);
        blizzard.particleSnowBlizzard = Build.Add<ParticleSystem>("ParticleSnowBlizzard", blizzard.transform);
        blizzard.particleSnow = Build.Add<ParticleSystem>("ParticleSnow", blizzard.transform);
        // Only the blizzard and snow-blizzard systems are switched off; the plain snow system
        // keeps its emission setting.
        blizzard.particleBlizzard.enableEmission = blizzard.particleSnowBlizzard.enableEmission = false;

        GameObject light = Build.Node("Directional Light", world.transform);
        Build.Add<DayAndNightController>(light).DirectionalLight = Build.Add<Light>(light);
    }

    static LevelGenerationData[] Levels()
    {
        // Three rows, with ToLevel set to 0, 5 and 1000. They differ in node count, victims,
        // hunters, obstacles per kind and faults, in that order of Level's arguments.
        return new[]
        {
            Level(0, 120, 3, 3, 1, 1),
            Level(5, 180, 4, 5, 2, 2),
            Level(1000, 240, 5, 6, 3, 3),
        };
    }

    /// <summary>
    /// Turns counts into object rows. For example, Level(0, 120, 3, 3, 1, 1) gives Victims 3 to 3,
    /// Hunter 2 to 3, FaultSide and FaultInternal 1 to 2 each, Yurt and Tree 0 to 1, and IceHummock
    /// 1 to 1.
    /// </summary>
    static LevelGenerationData Level(int toLevel, int nodes, int victims, int hunters, int obstacles, int faults)
    {
        var objects = new List<LevelObjectsData>
        {
            Count("Victims", victims, victims), Count("Hunter", hunters - 1, hunters), Count("FaultSide", faults, faults * 2),
            Count("FaultInternal", faults, faults * 2), Count("Yurt", 0, obstacles), Count("Tree", 0, obstacles), Count("IceHummock", 1, obstacles),
        };
        // Victims are not made ahead: a victim placing itself needs the surface, which pools precede.
        foreach (string hash in new[] { "Hunter", "Poacher", "Edge" }) objects.Add(Count(hash, 0, 0, 4));
        return new LevelGenerationData { ToLevel = toLevel, NodeCount = nodes, Objects = objects.ToArray() };
    }

    static LevelObjectsData Count(string hash, int min, int max, int pool = 2)
    {
        // CountPool defaults to 2, so each row above except the last three keeps a pool of two.
        return new LevelObjectsData { Hash = hash, CountMin = min, CountMax = max, CountPool = pool };
    }

    /// <summary>The waves of level 0, then those of every level from 1.</summary>
    static LevelWave[] Waves()
    {
        // The first row, MaxLevel 0, has BotsNumberK 2. The second, MaxLevel 1000, has BotsNumberK
        // 1.5. The transport names must match the wave pool's hashes: Helicopter, Paratroopers and
        // Ship.
        return new[]
        {
            new LevelWave { MaxLevel = 0, BotsNumberK = 2, Wave = new[] { Wave("Helicopter", 1, 1), Wave("Paratroopers", 1, 1) } },
            // From level 1 the first wave is a ship, which comes whatever the starting hunters.
            new LevelWave { MaxLevel = 1000, BotsNumberK = 1.5f, Wave = new[] { Wave("Ship", 2, 3, 10), Wave("Helicopter", 1, 2), Wave("Paratroopers", 1, 2) } },
        };
    }

    /// <summary>
    /// Each wave holds exactly one sub-wave of one transport. The next sub-wave comes 3 s later,
    /// the wave itself starts after 8 s, and botsBefore defaults to 1 (the ship wave passes 10).
    /// </summary>
    static Wave Wave(string transport, int min, int max, int botsBefore = 1)
    {
        return new Wave
        {
            SubWave = new[] { new SubWave { HashOfTransport = transport, MinCountBots = min, MaxCountBots = max, DelayToNextSubWave = 3f } },
            MinCountBotsBeforeNextWave = botsBefore,
            DelayBeforeThisWave = 8f,
        };
    }

    // Pools and their placeholder prefabs

    static T Pool<T>(Transform parent, params Pool[] pools) where T : PoolManager
    {
        // Each manager sits on its own node named after its type, so there is one node per pool
        // type under the world.
        T manager = Build.Add<T>(typeof(T).Name, parent);
        manager.Pools = pools;
        return manager;
    }

    static Pool Entry(string hash, params GameObject[] prefabs)
    {
        // Each pool gets its own new empty Objects list, so pools never share their pooled copies.
        return new Pool { Hash = hash, Prefabs = prefabs, Objects = new List<MonoBehaviour>() };
    }

    /// <summary>A prefab under the holder; pooled ones are inactive, as the pools activate them after Init.</summary>
    static GameObject Prefab(string name, bool active = false)
    {
        // The prefab is parented to sPrefabs. It is inactive unless asked otherwise, so even when
        // copies are made active, the prefab itself stays asleep under the holder.
        GameObject go = Build.Node(name, sPrefabs);
        go.SetActive(active);
        return go;
    }

    static void Pools(Transform world)
    {
        // The hashes tie the pools together. Victim "Penguin" names trap "TrapPenguin" and cage
        // "CagePenguin". That trap's BotHash is "Penguin", and that cage names both "Penguin" and
        // "TrapPenguin". The other animals follow the same pattern.
        Pool<PoolManagerVictim>(world,
            Entry("Penguin", Victim<BotVictimPinguin>("Penguin", "TrapPenguin", "CagePenguin")),
            Entry("Seal", Victim<BotVictimSeal>("Seal", "TrapSeal", "CageSeal")),
            Entry("Fox", Victim<BotVictimFox>("Fox", "TrapFox", "CageFox")),
            Entry("Bear", Victim<BotVictimBear>("Bear", "TrapBear", "CageBear")));
        // Hunters and poachers both name "TrapPoacher", the one trap entry built with an empty bot
        // hash.
        Pool<PoolManagerHunter>(world, Entry("Hunter", Hunter("Hunter")), Entry("Poacher", Hunter("Poacher")));
        Pool<PoolManagerTrap>(world,
            Entry("TrapPenguin", Trap<TrapPinguin>("TrapPenguin", "Penguin")), Entry("TrapSeal", Trap<TrapSeal>("TrapSeal", "Seal")),
            Entry("TrapFox", Trap<TrapFox>("TrapFox", "Fox")), Entry("TrapBear", Trap<TrapBear>("TrapBear", "Bear")),
            Entry("TrapPoacher", Trap<TrapPoacher>("TrapPoacher", "")));
        Pool<PoolManagerCage>(world,
            Entry("CagePenguin", Cage("CagePenguin", "Penguin", "TrapPenguin")), Entry("CageSeal", Cage("CageSeal", "Seal", "TrapSeal")),
            Entry("CageFox", Cage("CageFox", "Fox", "TrapFox")), Entry("CageBear", Cage("CageBear", "Bear", "TrapBear")));
        Pool<PoolManagerCell>(world, Entry("Cell", Cell()));
        // The two split prototype pools get no entries, only their managers.
        Pool<PoolManagerSplitPrototype>(world);
        Pool<PoolManagerSplitPrototypeGenerator>(world);
        // Each obstacle lists three bonus hashes from the bonus pool. The fourth argument is the
        // event name its Fall clip fires before DestroyThisObject.
        Pool<PoolManagerObstacle>(world,
            Entry("Yurt", Obstacle("Yurt", 2, 2, "DropYurt", "PerkLive", "BonusSlowDown")),
            Entry("Tree", Obstacle("Tree", 1, 1, "FailTree", "BonusPhone", "BonusRescue")),
            Entry("IceHummock", Obstacle("IceHummock", 2, 1, "FallingIceFloes", "BonusExemption", "BonusHelicopterDropDown")));
        // Each bonus names a perk hash of the perk pool ("PerkLive" names "Heart", which the perk
        // pool does not hold). SlowDown and Phone get the cast value 1, the same type PerkManagers
        // gives the environment manager; the others keep Target.
        Pool<PoolManagerBonuses>(world,
            Entry("PerkLive", Bonus("PerkLive", "Heart")), Entry("BonusSlowDown", Bonus("BonusSlowDown", "SlowDown", (ManagerType)1)),
            Entry("BonusPhone", Bonus("BonusPhone", "Phone", (ManagerType)1)), Entry("BonusRescue", Bonus("BonusRescue", "Rescue")),
            Entry("BonusExemption", Bonus("BonusExemption", "Exemption")),
            Entry("BonusHelicopterDropDown", Bonus("BonusHelicopterDropDown", "HelicopterDropDown")));
        Pool<PoolManagerEdge>(world, Entry("Edge", Edge()));
        Pool<PoolManagerWaterSplash>(world, Entry("WaterSplash", WaterSplash()));
        Pool<PoolManagerSlowdown>(world, Entry("Step_Right", Step("Step_Right")), Entry("Step_Left", Step("Step_Left")));
        Pool<PoolManagerPerk>(world,
            Entry("SlowDown", Perk<PerkSlowDown>("SlowDown")), Entry("Exemption", Perk<PerkExemption>("Exemption")),
            Entry("Phone", Perk<PerkPhone>("Phone")), Entry("Rescue", Perk<PerkRescue>("Rescue")),
            Entry("HelicopterDropDown", Perk<PerkHelicopterDropDown>("HelicopterDropDown")));
        Pool<PoolManagerSardines>(world, Entry("Sardines", Sardines()));
        Pool<PoolManagerParatrooper>(world, Entry("Paratrooper", Paratrooper()));
        // Entry names match the transports in Waves, so each wave's transport is taken from this
        // pool.
        Pool<PoolManagerWave>(world, Entry("Helicopter", WaveHelicopter()), Entry("Paratroopers", Paratroopers()), Entry("Ship", Ship()));
        Pool<PoolManagerGUICouneSardines>(world, Entry("CountAddSardines", Counter("CountAddSardines")), Entry("CountTakeSardines", Counter("CountTakeSardines")));
        // The first hash equals both the prefab's name and the Hash that RescueHelicopter gives
        // its controller.
        Pool<PoolManagerHelicopter>(world, Entry("RescueHelicopter 2", RescueHelicopter()), Entry("HelicopterDropDown", DropHelicopter()));
    }

    /// <summary>An ice tile: a unit box whose breaking, sinking and re-forming clips end in the state events.</summary>
    static GameObject IceNode(string name)
    {
        GameObject node = Prefab(name, true);
        // Broken ice turns solid, and the victims' forward ray turns them from it.
        node.layer = ObstacleLayer;
        Build.Add<NodeFront>(node);
        // A 1×1×1 box, the size of one tile.
        Build.Box(node, Vector3.one);
        Build.Add<MeshRenderer>(node);
        Build.Add<MeshRenderer>(Build.Node("HighPoly", node.transform));
        foreach (string destroying in new[] { "Destroing", "Destroing_2", "Destroing_3" })
        {
            // Three variants of the breaking state. Each lasts 1 s, fires ColliderPositionUp at
            // its start and SetDestroyedState at its end.
            Build.State(node, destroying, 1f, 0f, "ColliderPositionUp", 1f, "SetDestroyedState");
        }
        // No events here: only the breaking and re-forming clips change the node's state.
        Build.State(node, "Destroyed", 0.5f);
        // Re-forming puts the collider back at its start and returns the node to normal at 1 s.
        Build.State(node, "Emersion", 1f, 0f, "ColliderPositionDefault", 1f, "SetNormalState");
        return node;
    }

    static GameObject Victim<T>(string hash, string trap, string cage) where T : BotVictim
    {
        GameObject go = Prefab(hash);
        // At y 0.5 the radius-0.5 sphere added below has its bottom at y 0.
        go.transform.position = new Vector3(0, 0.5f, 0);
        T victim = Build.Add<T>(go);
        victim.HashIceBlock = trap;
        victim.HashCage = cage;
        victim.LifeTime = 20;
        // LifeTime is 20 and BonusLevelForSardines is 10 for every victim kind, because all four
        // share this builder.
        victim.BonusLevelForSardines = 10;
        Build.Sphere(go, 0.5f);
        Build.Add<Rigidbody>(go);
        // These states carry no events and only give the triggers a target.
        foreach (string state in new[] { "Init", "Walk", "Run", "Win" }) Build.State(go, state, 1f);
        // Sinking: the splash starts at 0.2 s and CreateTrap fires as the clip ends at 1 s.
        Build.State(go, "Death", 1f, 0.2f, "WaterSplashStart", 1f, "CreateTrap");
        return go;
    }

    static GameObject Hunter(string hash)
    {
        GameObject go = Prefab(hash);
        go.transform.position = new Vector3(0, 0.5f, 0);
        BotHunter hunter = Build.Add<BotHunter>(go);
        hunter.HashIceBlock = "TrapPoacher";
        Build.Sphere(go, 0.5f);
        Build.Add<Rigidbody>(go);
        foreach (string state in new[] { "Init", "Walk", "Slow", "PreCatch", "Catching", "Phone", "Win", "Win2" }) Build.State(go, state, 1f);
        // Catching plays its sound at 0.5 s and calls MarkInCage at the end.
        Build.State(go, "Catch", 1f, 0.5f, "CatchVictimSoundStart", 1f, "MarkInCage");
        Build.State(go, "Death", 1f, 0.2f, "WaterSplashStart", 1f, "CreateTrap");
        return go;
    }

    static GameObject Trap<T>(string hash, string bot) where T : Trap
    {
        GameObject go = Prefab(hash);
        Build.Add<T>(go).BotHash = bot;
        // Only an animal's trap has a root collider, so a rescue can pick no poacher's trap.
        if (bot != "") Build.Box(go, Vector3.one);
        GameObject model = Build.Node("Model", go.transform);
        // An entry state on the Model child replays the 2 s undulation each time the model becomes
        // active, with UndulationFloe at 1 s.
        Build.Entry(model, "Undulation", 2f, 1f, "UndulationFloe");
        Build.Add<SoundTrap>(model);
        return go;
    }

    static GameObject Cage(string hash, string bot, string trap)
    {
        GameObject go = Prefab(hash);
        go.transform.position = new Vector3(0, 0.5f, 0);
        global::Cage cage = Build.Add<global::Cage>(go);
        cage.HashBot = bot;
        cage.HashIceBlock = trap;
        Build.Box(go, Vector3.one);
        Build.Add<Rigidbody>(go);
        // The cage sinks for 1 s and calls CreateIceTrap as the clip ends.
        Build.State(go, "CellSinks", 1f, 1f, "CreateIceTrap");
        return go;
    }

    static GameObject Cell()
    {
        GameObject go = Prefab("Cell");
        Build.Add<global::Cell>(go);
        // An entry state, so it plays on each activation: DestroyCell at 0.2 s, then OffCell at 1
        // s.
        Build.Entry(go, "Open", 1f, 0.2f, "DestroyCell", 1f, "OffCell");
        return go;
    }

    /// <summary>
    /// The box takes the obstacle's footprint. Yurt is 2×2, Tree 1×1 and IceHummock 2×1, all 1
    /// high.
    /// </summary>
    static GameObject Obstacle(string hash, int sizeX, int sizeZ, string sound, params string[] bonuses)
    {
        GameObject go = Prefab(hash);
        go.layer = ObstacleLayer;
        global::Obstacle obstacle = Build.Add<global::Obstacle>(go);
        obstacle.SizeObstacleX = sizeX;
        obstacle.SizeObstacleZ = sizeZ;
        obstacle.CountSardinesForDestroy = 20;
        obstacle.Bonuses = new BonusData[bonuses.Length];
        // Every listed bonus gets Probability 50.
        for (int i = 0; i < bonuses.Length; i++) obstacle.Bonuses[i] = new BonusData { Hash = bonuses[i], Probability = 50 };
        Build.Box(go, new Vector3(sizeX, 1, sizeZ));
        Build.State(go, "Init", 0.5f);
        // The sound event fires at 0.3 s, then DestroyThisObject at the 1 s end.
        Build.State(go, "Fall", 1f, 0.3f, sound, 1f, "DestroyThisObject");
        return go;
    }

    static GameObject Bonus(string hash, string perk, ManagerType type = ManagerType.Target)
    {
        GameObject go = Prefab(hash);
        global::Bonus bonus = Build.Add<global::Bonus>(go);
        bonus.HashOfPerk = perk;
        bonus.TypeOfPerk = type;
        bonus.MeshBonus = Build.Node("Mesh", go.transform);
        bonus.ParticleSystem = Build.Node("Particles", go.transform);
        Build.Box(go, Vector3.one);
        // AppearancePerk fires halfway up at 0.5 s, and SetNormalState at 1 s.
        Build.State(go, "Emersion", 1f, 0.5f, "AppearancePerk", 1f, "SetNormalState");
        // A perk's bonus coming up shows that perk's tutorial.
        switch (perk)
        {
            // "Heart", the only perk with no case, gets no tutorial component.
            case "SlowDown": Build.Add<ShowDialogTutorialFreeze>(go); break;
            case "Phone": Build.Add<ShowDialogTutorialDivert>(go); break;
            case "HelicopterDropDown": Build.Add<ShowDialogTutorialSkyNemesis>(go); break;
            case "Exemption": Build.Add<ShowDialogTutorialLiberation>(go); break;
            case "Rescue": Build.Add<ShowDialogTutorialGreenPeace>(go); break;
        }
        return go;
    }

    static GameObject Edge()
    {
        GameObject go = Prefab("Edge");
        go.layer = ObstacleLayer;
        Build.Add<EdgeGeneric>(go);
        // The box is 1 wide, 2 high and 1 deep, on the obstacle layer so the victims' ray meets
        // it.
        Build.Box(go, new Vector3(1, 2, 1));
        go.transform.position = new Vector3(0, 0.5f, 0);
        return go;
    }

    static GameObject WaterSplash()
    {
        GameObject go = Prefab("WaterSplash");
        // LiveTime is 1 for every splash copy.
        Build.Add<global::WaterSplash>(go).LiveTime = 1f;
        return go;
    }

    static GameObject Step(string hash)
    {
        GameObject go = Prefab(hash);
        Build.Add<StepController>(go);
        // Entry state: a step lasts 3 s and calls DestroyStep at the very end.
        Build.Entry(go, "Step", 3f, 3f, "DestroyStep");
        return go;
    }

    /// <summary>CanCrashIce stays false: an armed target perk holds the ice still until its target is chosen.</summary>
    static GameObject Perk<T>(string hash) where T : PerkGeneric
    {
        GameObject go = Prefab(hash);
        // A perk prefab gets only its component, with no collider, animator or children.
        Build.Add<T>(go);
        return go;
    }

    static GameObject Sardines()
    {
        GameObject go = Prefab("Sardines");
        Build.Add<SardinesController>(go);
        // The jump lasts 1 s and ends by calling DisabledObject.
        Build.Entry(go, "Jump", 1f, 1f, "DisabledObject");
        return go;
    }

    static GameObject Counter(string hash)
    {
        GameObject go = Prefab(hash);
        // The counter writes to a TextMesh on its own object, which sits 2 units above its origin.
        Build.Add<GUICountControllerSardines>(go).text = Build.Add<TextMesh>(go);
        go.transform.position = new Vector3(0, 2f, 0);
        Build.Entry(go, "Show", 1f, 1f, "DasableObject");
        return go;
    }

    static GameObject Paratrooper()
    {
        GameObject go = Prefab("Paratrooper");
        Build.Add<global::Paratrooper>(go);
        // Paratrooper fall: CreatePoacher at 1.5 s, then DisableParatrooper at the 2 s end.
        Build.Entry(go, "Fall", 2f, 1.5f, "CreatePoacher", 2f, "DisableParatrooper");
        return go;
    }

    static GameObject Shadow(string name)
    {
        // Shadows are separate active prefabs under the holder. They are not pooled and not
        // children of their helicopter.
        return Prefab(name, true);
    }

    static GameObject WaveHelicopter()
    {
        GameObject go = Prefab("Helicopter");
        Build.Add<HelicopterController>(go).Shadow = Shadow("HelicopterShadow");
        // Movement states with no events.
        foreach (string state in new[] { "Move", "Stop" }) Build.State(go, state, 1f);
        return go;
    }

    static GameObject Paratroopers()
    {
        GameObject go = Prefab("Paratroopers");
        // Names the paratrooper pool's single hash.
        Build.Add<ParatrooperGeherator>(go).ParatrooperHash = new[] { "Paratrooper" };
        return go;
    }

    static GameObject Ship()
    {
        GameObject go = Prefab("Ship");
        ShipController ship = Build.Add<ShipController>(go);
        ship.Speed = 3f;
        ship.RotationSpeed = 2f;
        // It sails at the ice's height, so its trigger box touches the tiles and its ray, just ahead
        // of the box, meets their thin triggers.
        ship.SwimHeight = 0f;
        // Set while the prefab sits at the origin, so this is also its local position. The box is
        // 3 deep and centred, so its front face is at z 1.5 and the ray starts 0.1 ahead of it.
        Build.Node("RayStart", go.transform).transform.position = new Vector3(0, 0.025f, 1.6f);
        // A trigger box, 1.5 wide and 1 high.
        Build.Box(go, new Vector3(1.5f, 1, 3), true);
        Build.Add<Rigidbody>(go);
        // An Animator with no states.
        Build.Add<Animator>(go);
        return go;
    }

    static GameObject RescueHelicopter()
    {
        GameObject go = Prefab("RescueHelicopter 2");
        RescueHelicopterController helicopter = Build.Add<RescueHelicopterController>(go);
        helicopter.Hash = "RescueHelicopter 2";
        helicopter.Shadow = Shadow("RescueHelicopterShadow");
        // The cross is its own active prefab, referenced by the helicopter rather than placed
        // under it.
        GameObject cross = Prefab("Cross", true);
        Build.Add<CrossController>(cross);
        helicopter.Cross = cross;
        foreach (string state in new[] { "Move", "Stop" }) Build.State(go, state, 1f);
        return go;
    }

    static GameObject DropHelicopter()
    {
        GameObject go = Prefab("HelicopterDropDown");
        Build.Add<HelicopterDropDownController>(go);
        Build.Add<EllipsoidParticleEmitter>(go);
        Build.Add<Rigidbody>(go);
        // Dropping has no events.
        Build.State(go, "Dropping", 1f);
        return go;
    }

    // Controllers

    static void Controllers(GameObject uiRoot)
    {
        GameObject game = Build.Node("Game");
        // Reads the main camera that World set, so Controllers must follow World.
        Build.Add<GUIWrapper>(game).Camera3D = sMainCamera;
        AudioController audio = Build.Add<AudioController>(game);
        audio.Audios = Sounds();
        GUIController gui = Build.Add<GUIController>(game);
        gui.HelicopterForFirstGame = FirstGameHelicopter();
        Build.Add<Timer>(game);
        Build.Add<TutorialsController>(game);
        Build.Add<ResultController>(game);
        // A plain node with no components.
        Build.Add<ScoresController>(game).LabelSardinesDialogWin = Build.Node("LabelSardinesDialogWin", uiRoot.transform);
        Build.Add<AchievementsController>(game);
        Build.Add<CheckBuyController>(game);
        InternetConnection connection = Build.Add<InternetConnection>(game);
        // The same address Program gives the ad network, so the connection check and the ads
        // depend on one local web server.
        connection.TestUrl = LocalServer;
        connection.TestAddress = "127.0.0.1";
        Build.Add<TurnOffMusicForAdvertising>(game);
        Build.Add<MarketSoldForAnalytics>(game);
        Build.Add<Perks>(game);
        Build.Add<LivesPosition>("LivesPosition", uiRoot.transform);

        GameObject countdown = InterfaceNodes.Countdown(uiRoot.transform);
        Build.Add<GameStartController>(countdown);
        // The clip ends at 3 s with ShowTutorial.
        Animation number = Build.Legacy(countdown, "Number", 3f, 3f, "ShowTutorial");
        // The countdown waits to be played instead of running when its node wakes.
        number.playAutomatically = false;

        GameObject nextWave = Build.Node("PanelNextWave", uiRoot.transform);
        // NextWave (5 s) and StopNextWave (0.5 s) are two states of the one Animator kept as anim.
        Build.Add<PanelNextWaveController>(nextWave).anim = Build.State(nextWave, "NextWave", 5f);
        Build.State(nextWave, "StopNextWave", 0.5f);

        GameObject exitHome = Build.Node("ExitAndHome", uiRoot.transform);
        ControllerButtonExitAndHome buttons = Build.Add<ControllerButtonExitAndHome>(exitHome);
        // Both buttons live in Dialog.General, so they are inactive until that dialog shows.
        buttons.ButtonExit = InterfaceNodes.Find(uiRoot.transform, "Button.Exit");
        buttons.ButtonHome = InterfaceNodes.Find(uiRoot.transform, "Button.Home");

        GameObject client = Build.Node("ClientPanel", uiRoot.transform);
        ControllerPanelClient panelClient = Build.Add<ControllerPanelClient>(client);
        // PanelClient is a bare child, and the Animation added here holds no clips.
        panelClient.PanelClient = Build.Node("PanelClient", client.transform);
        panelClient.AnimationPanelClient = Build.Add<Animation>(client);

        GameObject block = Build.Node("BlockButtons", uiRoot.transform);
        BlockButtons blockButtons = Build.Add<BlockButtons>(block);
        // The in-game general button takes touches a second after the start; the play button's
        // block lies in front of it.
        blockButtons.ColliderButtonGeneral = InterfaceNodes.Find(uiRoot.transform, "Button.Game.General").GetComponent<BoxCollider>();
        blockButtons.ColliderButtonGeneral.enabled = false;
        // The same 0.3×0.15×0.1 size as a window button, placed 0.5 nearer the camera than the
        // play button so it catches touches first while enabled. It is placed before Create moves
        // the UI root, and as the root's descendant it moves with the buttons.
        blockButtons.ColliderButtonPlay = Build.Box(Build.Node("ColliderButtonPlay", block.transform), new Vector3(0.3f, 0.15f, 0.1f));
        blockButtons.ColliderButtonPlay.transform.position = InterfaceNodes.PlayButton + new Vector3(0, 0, -0.5f);
        blockButtons.ColliderButtonPlay.enabled = false;
        DelayStartGame delay = Build.Add<DelayStartGame>(block);
        delay.DelayOnCollider = 1f;
        // DelayStartGame and BlockButtons share the same general button collider.
        delay.ColliderButtonGeneral = blockButtons.ColliderButtonGeneral;

        GameObject hearts = Build.Node("Hearts", uiRoot.transform);
        HeartManager heartManager = Build.Add<HeartManager>(hearts);
        // The slider comes from InterfaceNodes, bound by the configuration to the lives parameter.
        heartManager.HeartSlider = InterfaceNodes.LivesSlider(uiRoot.transform);
        heartManager.OutputLabel = Build.Add<UILabel>("HeartTimerLabel", hearts.transform);
        heartManager.TimerPanel = Build.Add<UIPanel>("HeartTimerPanel", hearts.transform);
        // Must equal the timer name in the configuration, which is kept in
        // InterfaceNodes.LivesTimer.
        heartManager.TimerName = InterfaceNodes.LivesTimer;

        // The more-sardines controller wakes with the scene; the button it switches is the market's.
        ControllerButtonMoreSardines moreSardines = Build.Add<ControllerButtonMoreSardines>("ButtonMoreSardines", uiRoot.transform);
        GameObject more = InterfaceNodes.Find(uiRoot.transform, "Button.MoreSardines");
        // The Animator, image button and press handler all go on the market's existing
        // Button.MoreSardines node, not on the controller's node.
        moreSardines.AnimButton = Build.Add<Animator>(more);
        moreSardines.Button = Build.Add<UIImageButton>(more);
        Build.Add<ButtonMoreSardinesOnPress>(more);

        GameObject bonusPrices = Build.Node("BonusPrices", uiRoot.transform);
        BonusPriceController prices = Build.Add<BonusPriceController>(bonusPrices);
        // Its labels are the thanks dialog's and the market menu's, shown with them.
        prices.LabelsPriceDialogTanks = Build.Add<UILabel>("LabelThanks", InterfaceNodes.Find(uiRoot.transform, "Dialog.ThanksShare").transform);
        Transform market = InterfaceNodes.Find(uiRoot.transform, "Menu.Market").transform;
        // The labels start with literal "<price>" text.
        prices.LabelsPriceShare = Label("LabelPriceShare", market, "Share: +<price>");
        prices.LabelsPriceSubscribe = Label("LabelPriceSubscribe", market, "Subscribe: +<price>");
        prices.LabelsPriceFeedback = Label("LabelPriceFeedback", market, "Feedback: +<price>");
    }

    static UILabel Label(string name, Transform parent, string text)
    {
        // Sets the text after adding the label.
        UILabel label = Build.Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    static AudioGeneric[] Sounds()
    {
        // Each hash gets one AudioGeneric with a blank 1 s clip named after it, volume 0.8 and
        // single mode on.
        string[] hashes =
        {
            "AppearancePerk", "ArcticFoxHappy", "ArcticFoxRun", "ArcticFoxWalk", "AscentFloe", "BearRun", "BearWalk", "ButtonClick3", "Buy",
            "DestroyCell", "FallIceFloes", "FallTree", "FallYurt", "GrandmaAngry", "HelicopterCrush", "HelicopterFlight", "IceCrack",
            "InundationArea", "PenguinHappy", "PenguinReadyToRun", "PenguinRun", "PenguinWalk", "PerkNormalState", "PoacherAngrySound",
            "PoacherCatchByCage", "PoacherHappy", "PoacherHappy2", "PoacherRun", "PoacherSlowDown", "PoacherTakePhone", "PoacherWalk",
            "Scores", "SealHappy", "SealRun", "SealWalk", "ShipSound", "UndulationFloeTrap", "WaterSplash",
        };
        var audios = new AudioGeneric[hashes.Length];
        for (int i = 0; i < hashes.Length; i++)
        {
            audios[i] = new AudioGeneric { Hash = hashes[i], Clip = new AudioClip(hashes[i], 1f), Volume = 0.8f, IsSingleMode = true };
        }
        return audios;
    }

    static GameObject FirstGameHelicopter()
    {
        // Active and unpooled, like the shadows. Its Move state plays the flight sound at 0.1 s.
        GameObject go = Prefab("HelicopterFirstGame", true);
        Build.Add<HelicopterFirstGame>(go).Shadow = Shadow("HelicopterFirstGameShadow");
        Build.State(go, "Move", 1f, 0.1f, "HelicopterFlightAudioPlay");
        return go;
    }

    // The sardine shop

    static void Store(GameObject uiRoot)
    {
        GameObject market = Build.Node("Market", uiRoot.transform);
        // ControllerPricesInTheStore is on its own node, while its buttons and labels go under
        // Menu.Market.
        ControllerPricesInTheStore prices = Build.Add<ControllerPricesInTheStore>(market);
        // The buttons, their price labels and the scrolled view belong to the market menu, shown and hidden with it.
        GameObject menu = InterfaceNodes.Find(uiRoot.transform, "Menu.Market");
        // Reset before the first ShopButton, so the shop layout starts again at slot 0 on every
        // Create.
        sButtons = 0;
        GameObject target = Build.Node("PerkManagerTarget", uiRoot.transform);
        GameObject environment = Build.Node("PerkManagerEnviroment", uiRoot.transform);
        // The two manager nodes stay inactive until PerkManagers has added and set up their
        // PerkManager components, so those components first wake with their fields already set.
        target.SetActive(false);
        environment.SetActive(false);
        // Each price is used once more below, as the argument to its own button.
        prices.PriceDivert = 300;
        prices.PriceHit = 500;
        prices.PriceKey = 400;
        prices.PriceBlizzard = 300;
        prices.PriceHelp = 400;
        prices.PriceHeart = 200;
        prices.PriceOffAds = 15000;
        prices.PriceBear = 3000;
        prices.PriceFox = 2000;

        // Phone (Divert) and SlowDown (Blizzard) go to the environment panel, as PerksSaveController places them.
        prices.ButtonDivert = BuyPerk<ButtonBuyDivert>(menu, "ButtonBuyDivert", prices.PriceDivert, environment);
        prices.ButtonHit = BuyPerk<ButtonBuyHit>(menu, "ButtonBuyHit", prices.PriceHit, target);
        prices.ButtonKey = BuyPerk<ButtonBuyKey>(menu, "ButtonBuyKey", prices.PriceKey, target);
        prices.ButtonBlizzard = BuyPerk<ButtonBuyBlizzard>(menu, "ButtonBuyBlizzard", prices.PriceBlizzard, environment);
        prices.ButtonHelp = BuyPerk<ButtonBuyHelp>(menu, "ButtonBuyHelp", prices.PriceHelp, target);
        prices.ButtonLive = Buy<ButtonBuyLive>(menu, "ButtonBuyLive", prices.PriceHeart);
        prices.ButtonLive2 = Buy<ButtonBuyLive>(menu, "ButtonBuyLive2", prices.PriceHeart);

        // The scroll view is a child of the market menu, and the three containers under it hold
        // the last three buy buttons.
        GameObject view = Build.Node("MarketView", menu.transform);
        Build.Add<UIScrollView>(view);
        Build.Add<UIGrid>(view);
        Build.Add<MoveScrollController>(view).View = view.GetComponent<UIScrollView>();
        MarketContainerScrollController scroll = Build.Add<MarketContainerScrollController>(market);
        scroll.View = view;
        scroll.ContainerButtonOffADS = Build.Node("ContainerOffADS", view.transform);
        scroll.ContainerButtonBear = Build.Node("ContainerBear", view.transform);
        scroll.ContainerButtonPolarFox = Build.Node("ContainerPolarFox", view.transform);
        prices.ButtonOffADS = Buy<ButtonBuyOffADS>(scroll.ContainerButtonOffADS, "ButtonBuyOffADS", prices.PriceOffAds);
        prices.ButtonBear = Buy<ButtonBuyBear>(scroll.ContainerButtonBear, "ButtonBuyBear", prices.PriceBear);
        prices.ButtonFox = Buy<ButtonBayArcticFox>(scroll.ContainerButtonPolarFox, "ButtonBayArcticFox", prices.PriceFox);

        prices.LabelDivert = Build.Add<UILabel>("LabelDivert", menu.transform);
        prices.LabelHit = Build.Add<UILabel>("LabelHit", menu.transform);
        prices.LabelKey = Build.Add<UILabel>("LabelKey", menu.transform);
        prices.LabelBlizzard = Build.Add<UILabel>("LabelBlizzard", menu.transform);
        prices.LabelHelp = Build.Add<UILabel>("LabelHelp", menu.transform);
        prices.LabelHeart = Build.Add<UILabel>("LabelHeart", menu.transform);
        prices.LabelHeart2 = Build.Add<UILabel>("LabelHeart2", menu.transform);
        prices.LabelOffAds = Build.Add<UILabel>("LabelOffAds", menu.transform);
        prices.LabelBear = Build.Add<UILabel>("LabelBear", menu.transform);
        prices.LabelFox = Build.Add<UILabel>("LabelFox", menu.transform);

        foreach (string hash in new[] { "Junior", "Midle", "Expert" })
        {
            // For example, Expert takes slot 12, which ShopButton places at x 0, y 0.
            Build.Add<ButtonBuySardines>(ShopButton("ButtonBuySardines" + hash, menu)).Hash = hash;
        }
    }

    /// <summary>
    /// The count of shop buttons placed since Store reset it. ShopButton uses it as the next slot
    /// index.
    /// </summary>
    static int sButtons;

    /// <summary>A shop button with its own place on the screen: five to a row across the middle.</summary>
    static GameObject ShopButton(string name, GameObject parent)
    {
        GameObject button = Build.Node(name, parent.transform);
        // Slot n goes to column n % 5 and row n / 5. Slot 6, for example, lands at x -0.6 + 0.3 =
        // -0.3, y 0.6 - 0.3 = 0.3. This is a world position, set while the UI root is still at the
        // origin.
        button.transform.position = new Vector3(-0.6f + 0.3f * (sButtons % 5), 0.6f - 0.3f * (sButtons / 5), 0);
        sButtons++;
        Build.Box(button, new Vector3(0.2f, 0.2f, 0.1f));
        return button;
    }

    /// <summary>A buy button; the check dialog's question (its label's text) ends with what it buys and the price.</summary>
    static T Buy<T>(GameObject parent, string name, int price) where T : MonoBehaviour
    {
        GameObject button = ShopButton(name, parent);
        T buy = Build.Add<T>(button);
        // Public fields are set by name through reflection, so every T must declare IssuePurchase
        // and LabelDialogCheck (GetField returns null otherwise). The question drops both
        // prefixes: "ButtonBayArcticFox" at 2000 becomes "ArcticFox for 2000 sardines?".
        typeof(T).GetField("IssuePurchase").SetValue(buy, name.Replace("ButtonBuy", "").Replace("ButtonBay", "") + " for " + price + " sardines?");
        // The parent's root is the UI root, whether the parent is the menu or a container in the
        // scroll view, so the check label is always the one under Dialog.Check.
        typeof(T).GetField("LabelDialogCheck").SetValue(buy, InterfaceNodes.CheckLabel(parent.transform.root));
        return buy;
    }

    static T BuyPerk<T>(GameObject parent, string name, int price, GameObject manager) where T : MonoBehaviour
    {
        T buy = Buy<T>(parent, name, price);
        // A third field, MyPerkManager, is also set by name. It links the button to the target or
        // environment manager node that Store made.
        typeof(T).GetField("MyPerkManager").SetValue(buy, manager);
        return buy;
    }

    // Perk managers: the slots they lay out from the slot prefab, and the saved perks refilling them.

    static void PerkManagers(GameObject uiRoot)
    {
        // The only Camera under the UI root is the one Cameras added.
        Camera camera2D = uiRoot.GetComponentInChildren<Camera>();
        // A single active slot prefab is shared by both managers.
        GameObject slot = Prefab("Slot", true);
        PerkSlot perkSlot = Build.Add<PerkSlot>(slot);
        perkSlot.Shadow = Build.Node("Shadow", slot.transform);
        // A saved prefab holds an empty string, never null: GetEmptySlot looks for string.Empty.
        perkSlot.PerkHash = string.Empty;
        Build.Add<Animator>(slot.GetComponent<PerkSlot>().Shadow);
        Build.Add<SpriteRenderer>(slot);
        Build.Box(slot, new Vector3(1f, 1f, 0.1f));
        // Each perk hash, plus PerkWasUsed and UsePerk, gets a 0.5 s state with no events.
        foreach (string perk in new[] { "SlowDown", "Exemption", "Phone", "Rescue", "HelicopterDropDown", "PerkWasUsed", "UsePerk" })
        {
            Build.State(slot, perk, 0.5f);
        }

        GameObject target = InterfaceNodes.Find(uiRoot.transform, "PerkManagerTarget");
        GameObject environment = InterfaceNodes.Find(uiRoot.transform, "PerkManagerEnviroment");
        // The target manager sits on the left and the environment manager (type 1) on the right.
        Manager(target, camera2D, slot, ManagerType.Target, PerkManager.HorizontalPosition.Left);
        Manager(environment, camera2D, slot, (ManagerType)1, PerkManager.HorizontalPosition.Right);
        // Switched on only after Manager has filled in every field, and after Create has moved the
        // UI root.
        target.SetActive(true);
        environment.SetActive(true);

        // Given the two manager objects directly, not their PerkManager components.
        PerksSaveController saved = Build.Add<PerksSaveController>("PerksSave", uiRoot.transform);
        saved.MyPerkManagerTarget = target;
        saved.MyPerkManagerEnviroment = environment;
    }

    static void Manager(GameObject go, Camera camera2D, GameObject slot, ManagerType type, PerkManager.HorizontalPosition side)
    {
        // The manager is added to a node that is still inactive, so its fields are set before it
        // wakes.
        PerkManager manager = Build.Add<PerkManager>(go);
        manager.Camera2D = camera2D;
        manager.Slot = slot;
        manager.SlotSprite = new Sprite();
        manager.TypeOfManager = type;
        // One column of two slots, padded 0.2 apart.
        manager.SlotsCountX = 1;
        manager.SlotsCountY = 2;
        manager.SlotsPaddingX = 0.2f;
        manager.SlotsPaddingY = 0.2f;
        // In play the grid is scaled to 10% of the view, in the market to CameraAspect's 20%.
        manager.Width = 10;
        manager.Height = 10;
        manager.HorizontalPos = side;
        manager.VerticalPos = PerkManager.VerticalPosition.Middle;
        // A single aspect entry: Aspect 10, Size 20 and XMargin 0.1.
        manager.CameraAspect = new[] { new CameraAspect { Aspect = 10f, Size = 20, XMargin = 0.1f } };
    }
}
