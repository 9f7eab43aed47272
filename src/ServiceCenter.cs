/*
 * Routes achievements, scores and leaderboard screens through Unity's Social API after Start makes
 * Google Play Games the active platform. Each reporting or display method first checks that the
 * local user is signed in, and only logs when not; report results arrive in callbacks that just
 * log success or failure.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using System.Runtime.InteropServices;
using System;

public class ServiceCenter : MonoBehaviour 
{
    [DllImport("__Internal")]
    private static extern void _ReportAchievement(string achievementID, float progress);
	
    private void Start()
    {
        GooglePlayGames.PlayGamesPlatform.Activate();
    }
    
    #region Public members
    /// <summary>
    /// Passes the callback straight to Social.localUser, which reports whether sign-in worked; the
    /// other methods act only after it has succeeded.
    /// </summary>
    public void Authenticate(Action<bool> callback)
    {
        Social.localUser.Authenticate(callback);
    }

    public bool IsAuthenticated
    {
        get
        {
            return Social.localUser.authenticated;
        }
    }
    #endregion

    #region Public methods
    /// <summary>
    /// The request is sent only when signed in, and its outcome is logged from the callback rather
    /// than returned.
    /// </summary>
    public void ReportAchievement(string achievementId, double progress)
    {
        if(IsAuthenticated)
        {
            Social.ReportProgress(achievementId, progress, delegate(bool success) 
            {
                if(success)
                {
                    Debug.Log("ServiceCenter.ReportAchievement: succeeded");
                }
                else
                {
                    Debug.Log("ServiceCenter.ReportAchievement: failed");
                }
            });
        }
        else
        {
            Debug.Log("ServiceCenter.ReportAchievement: failed - user not authenticated");
        }
    }

    public void ReportScore(string leaderboardId, long score)
    {
        if (IsAuthenticated)
        {
            Social.ReportScore(score, leaderboardId, delegate (bool success)
            {
                if (success)
                {
                    Debug.Log("ServiceCenter.ReportScore: succeeded");
                }
                else
                {
                    Debug.Log("ServiceCenter.ReportScore: failed");
                }
            });
        }
        else
        {
            Debug.Log("ServiceCenter.ReportScore: failed - user not authenticated");
        }
    }

    public void ShowAllLeaderboards()
    {
        if(IsAuthenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Debug.Log("ServiceCenter.ShowAllLeaderboards: failed - user not authenticated");
        }
    }

    /// <summary>
    /// The cast requires Social.Active to be the Play Games platform activated in Start; with any
    /// other active platform it throws.
    /// </summary>
    public void ShowLeaderboard(string leaderboardId)
    {
        if(Social.localUser.authenticated)
        {
             ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboardId);  
        }
        else
        {
            Debug.Log("ServiceCenter.ShowLeaderboard: failed - user not authenticated");
        }
    }

    public void ShowAllAchievements()
    {
        if(IsAuthenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Debug.Log("ServiceCenter.ShowAllAchievements: failed - user not authenticated");
        }
    }

    public void ResetAllAchievements()
    {
        if(IsAuthenticated)
        {
            // Calls the Game Center platform class directly, whatever platform Social.Active is.
            UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ResetAllAchievements(delegate (bool success)
            {
                if(success)
                {
                    Debug.Log("ServiceCenter.ResetAllAchievements: succeeded");
                }
                else
                {
                    Debug.Log("ServiceCenter.ResetAllAchievements: failed");
                }
            });
        }
        else
        {
            Debug.Log("ServiceCenter.ResetAllAchievements: failed - user not authenticated");
        }
    }

    /// <summary>
    /// With no signed-in user this does nothing and logs nothing.
    /// </summary>
    public void SignOut()
    {
        if(IsAuthenticated)
        {
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
        }
    }
    #endregion
}
