using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: registers the scenes by the names the game loads, loads the first and runs frames in
/// real time until Application.Quit or the seconds given on the command line. Each line typed is a
/// tap: an empty line at the middle of the screen, "x y" at that screen point.
/// </summary>
public static class Program
{
    /// <summary>Seconds that reach the main menu on a second start, with a tap on the story picture.</summary>
    const float DefaultSeconds = 30f;

    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : DefaultSeconds;
        PlayerPrefs.Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "IceFloeRescue");
        var taps = new ConcurrentQueue<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) taps.Enqueue(line);
        }) { IsBackground = true }.Start();

        Console.WriteLine("Each line typed taps the screen: an empty line in the middle, \"x y\" at that point.");
        Start();
        Stopwatch clock = Stopwatch.StartNew();
        bool touching = false;
        string scene = null;
        int frames = (int)Math.Round(seconds / Engine.FrameTime);
        for (int frame = 0; frame < frames && !Application.QuitCalled; frame++)
        {
            string tap;
            if (touching)
            {
                Input.ReleaseTouch();
                touching = false;
            }
            else if (taps.TryDequeue(out tap))
            {
                Input.SetTouch(Point(tap));
                touching = true;
            }
            Engine.Frame();
            if (Application.loadedLevelName != scene)
            {
                scene = Application.loadedLevelName;
                Console.WriteLine("Scene " + scene);
            }
            int wait = (int)((frame + 1) * Engine.FrameTime * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }
        Application.Quit();
        return 0;
    }

    static Vector2 Point(string tap)
    {
        string[] xy = tap.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        return xy.Length == 2
            ? new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture))
            : new Vector2(Screen.width / 2f, Screen.height / 2f);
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
