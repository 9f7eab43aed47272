// Stand-in for the GoogleAnalytics plug-in: nothing is sent; the settings and every logged event
// are kept in memory and each event is written with Debug.Log.
using System.Collections.Generic;
using UnityEngine;

public static class GoogleAnalytics
{
    public static string Account { get; private set; }

    /// <summary>Every event logged, in order.</summary>
    public static readonly List<(string Category, string Action, int Value)> Events = new List<(string Category, string Action, int Value)>();

    public static void Settings(string account, string url, string option1, string option2)
    {
        Account = account;
    }

    public static void LogEvent(string category, string action, int value)
    {
        Events.Add((category, action, value));
        Debug.Log(string.Format("GoogleAnalytics.LogEvent: {0} / {1} / {2}", category, action, value));
    }
}
