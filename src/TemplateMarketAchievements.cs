/*
 * Buffers achievement progress and forwards it to the ServiceCenter of the TemplateMarket found at
 * setup. OnStart loads the name-to-id map from this template's own TemplateField children. Report
 * stores the latest value per name and calls Save at once. Save sends every buffered entry but
 * clears the buffer only while authenticated, so values sent before login are sent again by the
 * next Save, for example from Show.
 */
using System.Collections.Generic; 
using System.Linq;
using UnityEngine; 

public class TemplateMarketAchievements : TemplateBase
{ 
    private TemplateMarket mMarket;

    /// <summary>
    /// Every name given to Report must be a key here, because Save looks each one up by indexer.
    /// </summary>
    private Dictionary<string, TemplateMarket.Identity> mIdentities = new Dictionary<string, TemplateMarket.Identity>();
    private Dictionary<string, float> mProgress = new Dictionary<string, float>();

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        mMarket = TemplateRoot.Instance.FindTemplate<TemplateMarket>();
    }

    public override void OnStart()
    {
        mIdentities = TemplateMarket.CollectIdentities(this);
        foreach (var pair in mIdentities)
        { 
            Debug.LogFormat("TemplateMarketLeaderboard.OnStart: {0},{1},{2}", pair.Key, pair.Value.PlayMarket, pair.Value.GameCenter);
        }
    }

    /// <summary>
    /// Pending progress is saved before the achievements screen opens, either now or after a
    /// successful login.
    /// </summary>
    public void Show()
    {
        if (mMarket.ServiceCenter.IsAuthenticated)
        {
            Save();
            mMarket.ServiceCenter.ShowAllAchievements();
        }
        else
        {
            mMarket.ServiceCenter.Authenticate((success) =>
            {
                if (success)
                {
                    Save();
                    mMarket.ServiceCenter.ShowAllAchievements();
                }
                else
                {
                    Debug.Log("TemplateMarketAchievements.Show - Authentication is failed");
                }
            });
        }

        // Logged on every call, even while the login is still pending.
        Debug.Log("TemplateMarketAchievements.Show");
    }

    public void Report(string name, float progress)
    {
        // A newer report for the same name replaces the older value.
        mProgress[name] = progress;

        Save();
    }

    public void Save()
    {
        if (!mProgress.Any()) return;

        foreach (var pair in mProgress)
        {
            // Sent even when not authenticated; the entry then stays buffered.
            mMarket.ServiceCenter.ReportAchievement(mIdentities[pair.Key].PlayMarket, pair.Value);
            Debug.LogFormat("TemplateMarketAchievements.Save: {0},{1},{2},{3}", pair.Key, mIdentities[pair.Key].PlayMarket, mIdentities[pair.Key].GameCenter, pair.Value);
        }

        if (mMarket.ServiceCenter.IsAuthenticated)
        {
            mProgress.Clear();
        }
    }
}
