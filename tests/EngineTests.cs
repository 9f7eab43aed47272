/*
 * Drives the game's scenes through the Engine test host to check behaviour the game relies on: a
 * delayed disable and its cancellation, and object pools that reuse inactive instances and grow.
 * It also covers a pause that freezes the game clock, the pausable call queue and the rigidbodies,
 * and the internet connection check that follows a local server going away and coming back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The engine's part as the game's own code relies on it: Invoke timing, pools, the game clock, coroutines with WWW.</summary>
public class EngineTests
{
    [Fact]
    public void DisableAfterWaitsItsTimeAndShownAfterCancelsIt()
    {
        Scenes.MainMenu();
        TemplateBase menu = Scenes.Template<TemplateBase>("Menu.Main");

        menu.DisableAfter(1f);
        // The one-second delay is checked from both sides: still active at 1.06 s, inactive by
        // 1.16 s.
        Engine.Run(1.06f);
        Assert.True(menu.gameObject.activeSelf);
        Engine.Run(0.1f);
        Assert.False(menu.gameObject.activeSelf);

        menu.ShownAfter(0.5f);
        menu.DisableAfter(1f);
        // The later ShownAfter cancels the pending DisableAfter, so two seconds on the menu is
        // still active.
        menu.ShownAfter(0.5f);
        Engine.Run(2f);
        Assert.True(menu.gameObject.activeSelf);
    }

    [Fact]
    public void PoolsHandOutFreeObjectsReuseThemAndGrowWhenAllAreInUse()
    {
        Scenes.MainMenu();
        PoolManager pool = PoolManagerCage.Instance;
        // Total instances over all pools, the base for measuring growth.
        int count = pool.Pools.Sum(p => p.Objects.Count);

        // No free CageSeal instance exists yet, so one is created: the total grows by one, and
        // again for the second request.
        Cage first = (Cage)pool.GetObjectByHash("CageSeal");
        Assert.True(first.gameObject.activeSelf);
        Assert.Equal(count + 1, pool.Pools.Sum(p => p.Objects.Count));
        Cage second = (Cage)pool.GetObjectByHash("CageSeal");
        Assert.NotSame(first, second);
        Assert.True(pool.IsObjectActiveByHash("CageSeal"));

        first.gameObject.SetActive(false);
        // Once deactivated, the first instance is free and handed out again instead of a new one,
        // so the total stays at count + 2.
        Assert.Same(first, pool.GetObjectByHash("CageSeal"));
        Assert.Equal(count + 2, pool.Pools.Sum(p => p.Objects.Count));
        Assert.Null(pool.GetObjectByHash("NoSuchHash"));
        // A pool with no prefabs and no free instance has nothing to hand out.
        pool.Pools.First(p => p.Hash == "CageSeal").Prefabs = new GameObject[0];
        Assert.Null(pool.GetObjectByHash("CageSeal"));
    }

    [Fact]
    public void PauseStopsTheGameClockThePausableQueuesAndTheBodies()
    {
        Scenes.Fresh();
        Scenes.Screen();
        int calls = 0;
        OtherPauseController.Instance.InvokeTimer(Timer.Instance.gameObject, () => calls++, 1f);
        BotHunter hunter = BotHunter.GetHunters()[0];
        Rigidbody body = hunter.GetComponent<Rigidbody>();
        // One hunter is moving and another is already kinematic, so the resume can be checked to
        // restore each body's own state.
        body.velocity = new Vector3(0, 0, 0.5f);
        Rigidbody still = BotHunter.GetHunters()[1].GetComponent<Rigidbody>();
        still.isKinematic = true;

        Timer.Instance.SetPause(true);
        float clock = Timer.Instance.time;
        Vector3 where = hunter.transform.position;
        // Three seconds of frames pass while paused: the clock, the queued call and the moving
        // hunter all stand still.
        Engine.Run(3f);
        Assert.Equal(clock, Timer.Instance.time);
        Assert.Equal(0, calls);
        Assert.Equal(where, hunter.transform.position);
        Assert.False(hunter.GetComponent<Animator>().enabled);
        Assert.True(body.isKinematic);
        Assert.Equal(GameStatus.Pause, LevelGenerator.Instance.StatusGame);

        Timer.Instance.SetPause(false);
        // Resuming gives back the saved velocity, and the body that was kinematic before the pause
        // stays kinematic.
        Assert.Equal(0.5f, body.velocity.z);
        Assert.False(body.isKinematic);
        Assert.True(still.isKinematic);
        Assert.Equal(GameStatus.Start, LevelGenerator.Instance.StatusGame);
        Engine.Run(1.1f);
        Assert.Equal(1, calls);
        Assert.True(Timer.Instance.time > clock + 1f);
    }

    [Fact]
    public void ConnectionFollowsALocalServerGoingAwayAndComingBack()
    {
        Scenes.Fresh();
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        PlayerPrefs.SetFloat("Parameter.System.Volume.Music", 0.8f);
        InternetConnection connection;
        ControllerButtonMoreSardines button;
        IParameter music;
        // Leaving the using block disposes what Scenes.Online returned; the checks after it expect
        // the connection to be lost.
        using (Scenes.Online())
        {
            connection = InternetConnection.Instance;
            button = ControllerButtonMoreSardines.Instance;
            music = Scenes.Parameter("Parameter.System.Volume.Music");
            // Online, the button is on within the second after which it would mute the music: the music stays.
            Assert.False(Scenes.RunUntil(() => music.ValueAsFloat == 0f, 1.5f));
            Assert.True(connection.IsConnection);
            Assert.True(button.ButtonFlag);
        }
        // Gone before the offers are fetched: the fetch answers after the connection check has found
        // the server gone, and loads nothing, so the button stays off.
        Assert.True(Scenes.RunUntil(() => !connection.IsConnection, connection.TimeCheckConnection));
        Assert.False(button.ButtonFlag);
        Assert.False(Scenes.RunUntil(() => button.ButtonFlag, 2 * NativeXCore.NetworkSeconds));
        Assert.Equal(0.8f, music.ValueAsFloat);

        // A server at the connection's own TestUrl brings back the connection, then the offers,
        // then the button, with the music untouched.
        using (Scenes.Server(connection.TestUrl))
        {
            Assert.True(Scenes.RunUntil(() => connection.IsConnection, 2 * connection.TimeCheckConnection));
            Assert.True(Scenes.RunUntil(() => Scenes.Template<TemplateAdvertiserInitialize>("Services.Advertiser").IsOffersReady, 2 * NativeXCore.NetworkSeconds));
            Assert.True(button.ButtonFlag);
            Assert.Equal(0.8f, music.ValueAsFloat);
        }
    }
}
