using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads the first and runs frames until Application.Quit or the
/// seconds given on the command line.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 10f;
        Engine.Run(seconds);
        return 0;
    }
}
