using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: registers the scenes by the names the game loads, loads the first and runs frames in
/// real time until Application.Quit, until its input ends, or for the seconds given on the command
/// line. Each line typed is one of the player's actions (Help).
/// </summary>
public static class Program
{
    public const string Help = "Type a line and Enter: nothing taps the middle of the screen, \"x y\" taps that point, a button's name taps it,\n"
        + "\"ice C R\" taps the ice node in column C, row R, \"ice C R C2 R2\" drags to the second one, \"back\" presses the back key,\n"
        + "\"leave\" sends the game to the background and back, \"?\" shows what is on the screen.";

    static volatile bool sInputEnded;

    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : float.PositiveInfinity;
        PlayerPrefs.Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "IceFloeRescue");
        // The ad network at the connection check's address: online while a web server answers there.
        NativeXCore.Url = ScreenScene.LocalServer;
        var lines = new ConcurrentQueue<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Enqueue(line);
            sInputEnded = true;
        }) { IsBackground = true }.Start();
        // Ctrl-C ends the run as the end of the input does, so the game saves its settings on quitting.
        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            sInputEnded = true;
        };

        Console.WriteLine(Help);
        Start();
        Stopwatch clock = Stopwatch.StartNew();
        string scene = null;
        while (!Application.QuitCalled && Time.time < seconds)
        {
            string line;
            if (lines.TryDequeue(out line))
            {
                Play(line);
            }
            else if (sInputEnded && lines.IsEmpty)
            {
                break;
            }
            Engine.Frame();
            if (Application.loadedLevelName != scene)
            {
                scene = Application.loadedLevelName;
                Console.WriteLine("Scene " + scene);
            }
            int wait = (int)(Time.time * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }
        Application.Quit();
        return 0;
    }

    /// <summary>One typed line, run through the scene's input: taps and drags last a few frames.</summary>
    public static void Play(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        Vector2? point = null;
        if (words.Length == 0)
        {
            point = new Vector2(Screen.width / 2f, Screen.height / 2f);
        }
        else if (words.Length == 2 && float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
        {
            point = new Vector2(x, y);
        }
        else if (words[0] == "?" && words.Length == 1)
        {
            Console.Write(Display.Text());
            return;
        }
        else if (words[0] == "back" && words.Length == 1)
        {
            Input.PressKey(KeyCode.Escape);
            Engine.Frame();
            return;
        }
        else if (words[0] == "leave" && words.Length == 1)
        {
            Engine.Broadcast("OnApplicationPause", true);
            Engine.Frame();
            Engine.Broadcast("OnApplicationPause", false);
            return;
        }
        else if (words[0] == "ice" && (words.Length == 3 || words.Length == 5))
        {
            Ice(words);
            return;
        }
        else
        {
            point = Display.Button(line.Trim());
        }
        if (point == null)
        {
            Console.WriteLine("Nothing to tap for \"" + line + "\". " + Help);
            return;
        }
        Input.SetTouch(point.Value);
        Engine.Frame();
        Lift();
    }

    /// <summary>The finger lifted for two frames: a touch right after a release is no new press.</summary>
    static void Lift()
    {
        Input.ReleaseTouch();
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>A tap on an ice node, or a finger put on the first and drawn to the second over a few frames.</summary>
    static void Ice(string[] words)
    {
        int[] n = new int[4];
        bool valid = true;
        for (int i = 1; i < words.Length; i++) valid &= int.TryParse(words[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out n[i - 1]);
        Vector2? from = valid ? Display.Ice(n[0], n[1]) : null;
        Vector2? to = words.Length == 5 && valid ? Display.Ice(n[2], n[3]) : from;
        if (from == null || to == null)
        {
            Console.WriteLine("No ice node at \"" + string.Join(" ", words) + "\" (\"?\" shows the ice during a level).");
            return;
        }
        const int Steps = 5;
        for (int step = 0; step <= (words.Length == 5 ? Steps : 0); step++)
        {
            float t = step / (float)Steps;
            Input.SetTouch(new Vector2(from.Value.x + (to.Value.x - from.Value.x) * t, from.Value.y + (to.Value.y - from.Value.y) * t));
            Engine.Frame();
        }
        Lift();
    }

    /// <summary>Registers every scene and asks for the first, as the engine does at start.</summary>
    public static void Start()
    {
        RegisterScenes();
        Application.LoadLevel(IntroScenes.First);
    }

    /// <summary>The scenes by the names the game loads them.</summary>
    public static void RegisterScenes()
    {
        Engine.RegisterScene(IntroScenes.First, IntroScenes.PreLoading);
        Engine.RegisterScene("Prehistory", IntroScenes.Prehistory);
        Engine.RegisterScene("History", IntroScenes.History);
        Engine.RegisterScene("LoadImage", IntroScenes.LoadImage);
        Engine.RegisterScene(ScreenScene.Name, ScreenScene.Create);
    }
}
