/*
 * Buffers leaderboard scores and sends them through the ServiceCenter of the TemplateMarket found
 * at setup. OnSetup stores a default identity under an empty key, but OnStart assigns a fresh map
 * built from this template's TemplateField children, which drops that entry. The Show overloads
 * save pending scores, logging in first if needed, and then open one board or all of them. Post
 * only buffers; Save sends every score and clears the buffer only while authenticated, so unsent
 * scores are sent again later.
 */
using System.Collections.Generic; 
using System.Linq;
using UnityEngine;

public class TemplateMarketLeaderboard : TemplateBase
{
    private TemplateMarket mMarket;

    private Dictionary<string, TemplateMarket.Identity> mIdentities = new Dictionary<string, TemplateMarket.Identity>();
    private Dictionary<string, long>                    mScores     = new Dictionary<string, long>(); 

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        var identity = new TemplateMarket.Identity();

        // заполняем название товара
        var gamecenter = tag.FindAttribute("gamecenter");
        if (gamecenter != null)
        {
            identity.GameCenter = gamecenter.Value;
        }

        var playmarket = tag.FindAttribute("playmarket");
        if (playmarket != null)
        {
            identity.PlayMarket = playmarket.Value;
        }

        // The empty key holds the tag-level ids until OnStart replaces the dictionary.
        mIdentities[string.Empty] = identity;

        mMarket = TemplateRoot.Instance.FindTemplate<TemplateMarket>();
    }

    public override void OnStart()
    {
        // The assignment discards the empty-key entry created in OnSetup.
        mIdentities = TemplateMarket.CollectIdentities(this);
        foreach (var pair in mIdentities)
        { 
            Debug.LogFormat("TemplateMarketLeaderboard.OnStart: {0},{1},{2}", pair.Key, pair.Value.PlayMarket, pair.Value.GameCenter);
        }
    }

    public void Show()
    {
        if (mMarket.ServiceCenter.IsAuthenticated)
        {
            Save();
            // Opens whichever entry the dictionary enumerates first; with no fields, First throws.
            mMarket.ServiceCenter.ShowLeaderboard(mIdentities.First().Value.PlayMarket);
        }
        else
        {
            mMarket.ServiceCenter.Authenticate((success) =>
            {
                if (success)
                {
                    Save();
                    mMarket.ServiceCenter.ShowLeaderboard(mIdentities.First().Value.PlayMarket);
                }
                else
                {
                    Debug.Log("TemplateMarketLeaderboard.Show - Authentication is failed");
                }
            });
        }

        // Logged right away, before any pending login finishes.
        Debug.LogFormat("TemplateMarketLeaderboard.Show: {0},{1}", mIdentities.First().Value.PlayMarket, mIdentities.First().Value.GameCenter);
    }

    /// <summary>
    /// The name must be a key; otherwise the dictionary indexer throws KeyNotFoundException.
    /// </summary>
    public void Show(string name)
    {
        if (mMarket.ServiceCenter.IsAuthenticated)
        {
            Save();
            mMarket.ServiceCenter.ShowLeaderboard(mIdentities[name].PlayMarket);
        }
        else
        {
            mMarket.ServiceCenter.Authenticate((success) =>
            {
                if (success)
                {
                    Save();
                    mMarket.ServiceCenter.ShowLeaderboard(mIdentities[name].PlayMarket);
                }
                else
                {
                    Debug.Log("TemplateMarketLeaderboard.Show - Authentication is failed");
                }
            });
        }

        Debug.LogFormat("TemplateMarketLeaderboard.Show: {0},{1},{2}", name, mIdentities[name].PlayMarket, mIdentities[name].GameCenter);
    }

    public void ShowAll()
    {
        if (mMarket.ServiceCenter.IsAuthenticated)
        {
            Save();
            mMarket.ServiceCenter.ShowAllLeaderboards();
        }
        else
        {
            mMarket.ServiceCenter.Authenticate((success) =>
            {
                if (success)
                {
                    Save();
                    mMarket.ServiceCenter.ShowAllLeaderboards();
                }
                else
                {
                    Debug.Log("TemplateMarketLeaderboard.ShowAll - Authentication is failed");
                }
            });
        }   

        Debug.Log("TemplateMarketLeaderboard.ShowAll");
    }

    public void Post(long score)
    {
        // Targets the same first key that the parameterless Show opens.
        mScores[mIdentities.Keys.First()] = score;
    }

    public void Post(string name, long score)
    {
        // Nothing is sent here; the score waits for Save, which the Show methods call.
        mScores[name] = score;
    }

    public void Save()
    {
        if (!mScores.Any()) return;

        foreach (var pair in mScores)
        {
            // Reported even without authentication; the buffer is then kept for a retry.
            mMarket.ServiceCenter.ReportScore(mIdentities[pair.Key].PlayMarket, pair.Value);
            Debug.LogFormat("TemplateMarketLeaderboard.Save: {0},{1},{2},{3}", pair.Key, mIdentities[pair.Key].PlayMarket, mIdentities[pair.Key].GameCenter, pair.Value); 
        }

        if (mMarket.ServiceCenter.IsAuthenticated)
        {
            mScores.Clear();
        }
    }
}
