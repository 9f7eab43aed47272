using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Test helpers: a fresh program (engine and game statics as at a new start, saved settings in a
/// folder of the test's), the scenes the start registers, and the player's presses and touches.
/// </summary>
public static class Scenes
{
    static Dictionary<FieldInfo, object> sInitial;

    /// <summary>The nine tutorials' flags, saved as "Parameter." + flag and "False" once seen.</summary>
    public static readonly string[] TutorialFlags =
    {
        "Dialog.Freeze", "Dialog.Divert", "Dialog.SkyNemesis", "Dialog.Liberation", "Dialog.WatchOut", "Dialog.GreenPeace",
        "Panel.Save", "Panel.PanicAnimals", "Panel.SmashDownTheIce",
    };

    /// <summary>A new start of the program; the saved settings come from the folder given, or a new one.</summary>
    public static string Fresh(string prefsFolder = null)
    {
        Engine.Reset();
        // The game's static fields as a new process has them: empty collections are made anew.
        if (sInitial == null)
        {
            sInitial = typeof(GUIWrapper).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly)
                .ToDictionary(f => f, f => f.GetValue(null));
        }
        foreach (KeyValuePair<FieldInfo, object> initial in sInitial)
        {
            ICollection collection = initial.Value as ICollection;
            initial.Key.SetValue(null, collection != null && collection.Count == 0 ? Activator.CreateInstance(collection.GetType()) : initial.Value);
        }
        // The same play every run; a test may seed again for its own scene.
        UnityEngine.Random.InitState(7);
        PlayerPrefs.Folder = prefsFolder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        Program.RegisterScenes();
        return PlayerPrefs.Folder;
    }

    /// <summary>Loads the game scene, as LoadImage does, and runs its first frames.</summary>
    public static void Screen()
    {
        Application.LoadLevel(ScreenScene.Name);
        Engine.Run(0.1f);
    }

    /// <summary>A start whose saved settings say the first game was played: the main menu opens.</summary>
    public static void MainMenu()
    {
        Fresh();
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        Screen();
    }

    /// <summary>Runs frames until the condition holds (network replies come in real time), or the game seconds pass.</summary>
    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Engine.FrameTime)
        {
            if (condition()) return true;
            Engine.Frame();
            System.Threading.Thread.Sleep(1);
        }
        return condition();
    }

    public static T Template<T>(string name) where T : TemplateBase
    {
        return TemplateRoot.Instance.FindTemplate<T>(name);
    }

    public static IParameter Parameter(string name)
    {
        return Template<TemplateParameter>(name);
    }

    /// <summary>An NGUI press on the object: OnPress(true), then OnPress(false).</summary>
    public static void Press(GameObject go)
    {
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        Engine.Frame();
    }

    /// <summary>Presses the button template of that name.</summary>
    public static void Press(string button)
    {
        Press(Template<TemplateButton>(button).gameObject);
    }

    /// <summary>A finger down on the screen point for one frame, then lifted.</summary>
    public static void Tap(Vector2 screenPoint)
    {
        Input.SetTouch(screenPoint);
        Engine.Frame();
        Input.ReleaseTouch();
        Engine.Frame();
    }

    /// <summary>The screen point of a world position seen by the main camera.</summary>
    public static Vector2 OnScreen(Vector3 world)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        return new Vector2(p.x, p.y);
    }

    public static bool Shown(string template)
    {
        TemplateBase t = Template<TemplateBase>(template);
        return t != null && t.gameObject.activeSelf;
    }

    /// <summary>A local web server answering every request at once, at a free port's url. Disposing it takes the game offline.</summary>
    public static System.Net.HttpListener Server(out string url)
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        return Server(url);
    }

    /// <summary>A local web server answering every request at once, at the url given, with the body given or none.</summary>
    public static System.Net.HttpListener Server(string url, string body = "")
    {
        // A test's frame loop holds a pool thread: the server's and the requests' work is not left
        // waiting for the pool to grow, which takes up to a second of real time, many game seconds.
        System.Threading.ThreadPool.SetMinThreads(8, 8);
        var server = new System.Net.HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        System.Threading.Tasks.Task.Run(async () =>
        {
            try { while (true) (await server.GetContextAsync()).Response.Close(System.Text.Encoding.UTF8.GetBytes(body), false); }
            catch (Exception) { }
        });
        return server;
    }

    /// <summary>Loads the game scene online from the start: its connection check and the ad network are pointed at a local server before the first frame.</summary>
    public static System.Net.HttpListener Online()
    {
        string url;
        System.Net.HttpListener server = Server(out url);
        Engine.RegisterScene(ScreenScene.Name, () => { ScreenScene.Create(); UnityEngine.Object.FindObjectOfType<InternetConnection>().TestUrl = url; NativeXCore.Url = url; });
        Screen();
        return server;
    }
}
