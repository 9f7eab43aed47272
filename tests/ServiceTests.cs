/*
 * Drives the game's outside services from the user's side and checks what each service recorded:
 * OpenIAB's owned SKUs, NativeXCore's shown ads, GoogleAnalytics events, Social's reported scores
 * and progress, and the URLs and exit calls on Application and AndroidJavaObject. Each fact first
 * resets through Scenes.MainMenu or Scenes.Fresh, then sets PlayerPrefs before Scenes.Screen
 * starts the scene so that the start reads them. Engine.Run and Scenes.RunUntil advance simulated
 * time, so waits are written in NetworkSeconds and AdSeconds rather than fixed numbers.
 */
using System;
using System.Globalization;
using System.Linq;
using OnePF;
using UnityEngine;
using Xunit;

/// <summary>
/// The outside services through their stand-ins: purchases, ads, analytics, leaderboards and
/// achievements, the browser and the exit. Connectivity itself: EngineTests.ConnectionFollowsALocalServerGoingAwayAndComingBack.
/// </summary>
public class ServiceTests
{
    /// <summary>
    /// Each getter looks the template up again on every read, so it follows whichever scene the
    /// current fact has loaded rather than one cached from an earlier test.
    /// </summary>
    static IParameter Sardines { get { return Scenes.Parameter("Parameter.Gameplay.TotalSardins"); } }
    static IParameter Music { get { return Scenes.Parameter("Parameter.System.Volume.Music"); } }
    static TemplateAdvertiserInitialize Ads { get { return Scenes.Template<TemplateAdvertiserInitialize>("Services.Advertiser"); } }

    /// <summary>NGUI's click on a shop button of the market.</summary>
    static void Click(string button)
    {
        // The handler is invoked the way NGUI does it, and one Engine.Frame then lets the work it
        // starts run before the caller asserts.
        GameObject.Find(button).SendMessage("OnClick");
        Engine.Frame();
    }

    /// <summary>The main menu with the ad network answering at a local server; the connection check finds none.</summary>
    static System.Net.HttpListener MainMenuWithAdNetwork()
    {
        Scenes.Fresh();
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        string url;
        // The listener has to exist and NativeXCore.Url has to point at it before Scenes.Screen,
        // because the ad initialisation started with the scene reads that URL. The caller disposes
        // the returned server through using.
        System.Net.HttpListener server = Scenes.Server(out url);
        NativeXCore.Url = url;
        Scenes.Screen();
        return server;
    }

    /// <summary>
    /// The five achievement ids "Sociable.level.1" to "Sociable.level.5", already in the order that
    /// OrderBy gives the reported keys.
    /// </summary>
    static string[] Sociable = Enumerable.Range(1, 5).Select(i => "Sociable.level." + i).ToArray();

    static void Share(int times)
    {
        for (int i = 0; i < times; i++) Scenes.Press("Button.Share");
    }

    // Purchases

    [Fact]
    public void SardinesBoughtFromTheShopAreAddedOnlyWhenTheStoreSaysPaid()
    {
        Scenes.MainMenu();
        Scenes.Press("Button.Continue");
        int sardines = Sardines.ValueAsInteger;

        // The next purchase has not been marked as paid, so the store fails it and the count stays
        // unchanged.
        Click("ButtonBuySardinesJunior");
        Assert.Contains("Payment.PurchaseFailedHandler: Purchase not paid: sardines.junior", Debug.Messages);
        Assert.Equal(sardines, Sardines.ValueAsInteger);

        // The flag covers one purchase only. The "midle" pack adds 10000, and the later "expert"
        // click adds nothing.
        OpenIAB.SucceedNextPurchase = true;
        Click("ButtonBuySardinesMidle");
        Assert.Equal(sardines + 10000, Sardines.ValueAsInteger);
        Assert.Contains(("Market", "Sold.10000.Sardines", 10000), GoogleAnalytics.Events);
        Assert.Contains(Debug.Messages, m => m.StartsWith("Payment.ConsumePurchaseSucceededHandler: Purchase(Sku=sardines.midle"));
        // The paid purchase is consumed right after the reward, so nothing stays owned.
        Assert.Empty(OpenIAB.OwnedSkus());

        Click("ButtonBuySardinesExpert");
        Assert.Equal(sardines + 10000, Sardines.ValueAsInteger);
        Assert.Equal("PLACEHOLDER-GOOGLE-PLAY-PUBLIC-KEY", OpenIAB.InitOptions.storeKeys[OpenIAB_Android.STORE_GOOGLE]);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PurchasesOwnedAtStartAreConsumedWithoutReward()
    {
        Scenes.Fresh();
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        PlayerPrefs.SetInt("Parameter.Gameplay.TotalSardins", 7);
        // A purchase still owned when the scene starts is consumed at startup. It neither credits
        // sardines (the count stays at 7) nor sends an analytics event.
        OpenIAB.AddOwnedPurchaseForTest("sardines.expert");
        Scenes.Screen();

        Assert.Empty(OpenIAB.OwnedSkus());
        Assert.Contains(Debug.Messages, m => m.StartsWith("Payment.ConsumePurchaseSucceededHandler: Purchase(Sku=sardines.expert"));
        Assert.Equal(7, Sardines.ValueAsInteger);
        Assert.Empty(GoogleAnalytics.Events);
    }

    [Fact]
    public void SignedOutPurchaseSignsInFirstAndBuysNothingWhenSignInIsRefused()
    {
        Scenes.MainMenu();
        Scenes.Press("Button.Continue");
        GooglePlayGames.PlayGamesPlatform.Activate().SignOut();
        int sardines = Sardines.ValueAsInteger;

        // While sign-in is refused, the purchase never reaches OpenIAB.purchaseProduct. Once
        // sign-in is allowed, the same click signs in first and then credits the junior pack's
        // 1000.
        Social.RefuseSignIn = true;
        OpenIAB.SucceedNextPurchase = true;
        Click("ButtonBuySardinesJunior");
        Assert.DoesNotContain(Debug.Messages, m => m.StartsWith("OpenIAB.purchaseProduct"));
        Assert.Equal(sardines, Sardines.ValueAsInteger);

        Social.RefuseSignIn = false;
        Click("ButtonBuySardinesJunior");
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(sardines + 1000, Sardines.ValueAsInteger);
    }

    // Ads

    [Fact]
    public void OnlineTheSavedMusicIsKeptAndTheBannerTimerShowsAnAdWithTheMusicMutedUntilTheNextAdLoads()
    {
        Scenes.Fresh();
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        PlayerPrefs.SetFloat("Parameter.System.Volume.Music", 0.8f);
        PlayerPrefs.SetString("Timer.Timer.Advertizer.Time", DateTime.UtcNow.AddSeconds(12).ToString(CultureInfo.InvariantCulture));
        using (Scenes.Online())
        {
            // Both waits are bounded: the connection check within its own interval, and the banner
            // within two network round trips.
            Assert.True(Scenes.RunUntil(() => InternetConnection.Instance.IsConnection, InternetConnection.Instance.TimeCheckConnection));
            Assert.True(Scenes.RunUntil(() => Ads.IsBannerReady, 2 * NativeXCore.NetworkSeconds));
            // A successful connection and banner load leave the saved 0.8 music volume in place,
            // both in the parameter and in PlayerPrefs.
            Assert.Equal(0.8f, Music.ValueAsFloat);
            Assert.Equal(0.8f, PlayerPrefs.GetFloat("Parameter.System.Volume.Music", 0f));
            Assert.Empty(NativeXCore.ShownAds);
            Assert.True(Scenes.RunUntil(() => NativeXCore.ShownAds.Any(), 12f));
            Assert.Equal(new[] { (string)NativeXAdPlacement.PLAYERGENERATED }, NativeXCore.ShownAds);
            // The music is muted while the banner ad is shown.
            Assert.Equal(0f, Music.ValueAsFloat);
            // Another fetch starting while the music is off keeps the volume to restore.
            TurnOffMusicForAdvertising.Instance.OffMusic();
            // Closed after AdSeconds, the next ad loads NetworkSeconds later.
            Engine.Run(NativeXCore.AdSeconds + NativeXCore.NetworkSeconds - 0.1f);
            // One tenth of a second before the next ad can load, the music is still off. Within
            // 0.2 seconds more the ad loads and the music returns to 0.8, not to the 0 it had when
            // the second OffMusic call ran.
            Assert.Equal(0f, Music.ValueAsFloat);
            Assert.True(Scenes.RunUntil(() => Ads.IsBannerReady, 0.2f));
            Assert.Equal(0.8f, Music.ValueAsFloat);
        }
    }

    [Fact]
    public void MoreSardinesShowsTheOfferWallTheButtonFollowsTheOffersAndOfflineTheMusicStays()
    {
        using (MainMenuWithAdNetwork())
        {
            ControllerButtonMoreSardines button = ControllerButtonMoreSardines.Instance;
            Scenes.Press("Button.Continue");
            Assert.True(Scenes.RunUntil(() => Ads.IsOffersReady, 2 * NativeXCore.NetworkSeconds));

            Scenes.Press("Button.MoreSardines");
            // Pressing More Sardines shows the store-open placement and turns the button off:
            // ButtonFlag is false, the button is disabled, its animation speed is 0, and the
            // "Market" pref is set to 1.
            Assert.Equal(new[] { (string)NativeXAdPlacement.STOREOPEN }, NativeXCore.ShownAds);
            Assert.False(button.ButtonFlag);
            Assert.False(button.Button.isEnabled);
            Assert.Equal(0f, button.AnimButton.speed);
            Assert.Equal(1, PlayerPrefs.GetInt("Market"));
            // A second press while the button is off shows no further ad.
            Scenes.Press("Button.MoreSardines");
            Assert.Single(NativeXCore.ShownAds);
            // Offline, the ad leaves the music alone.
            Engine.Run(1.5f);
            Assert.False(InternetConnection.Instance.IsConnection);
            Assert.Equal(1f, Music.ValueAsFloat);

            // Offers return once the shown ad has closed (AdSeconds) and the next fetch has
            // answered (NetworkSeconds). The button then turns back on and resumes its animation.
            Assert.True(Scenes.RunUntil(() => Ads.IsOffersReady, NativeXCore.AdSeconds + NativeXCore.NetworkSeconds + 0.1f));
            Assert.True(button.ButtonFlag);
            Assert.True(button.Button.isEnabled);
            Assert.Equal(1f, button.AnimButton.speed);
        }
    }

    [Fact]
    public void AdRewardsGivenByTheServiceAreAddedAndLogged()
    {
        using (MainMenuWithAdNetwork())
        {
            // The service answers, and the first look for rewards finds none.
            Engine.Run(NativeXCore.NetworkSeconds);
            int sardines = Sardines.ValueAsInteger;
            // The two rewards of 250 and 50.5 add exactly 300, so the half sardine is not
            // credited.
            NativeXCore.AddRewardForTest("Sardines", "1", 250);
            NativeXCore.AddRewardForTest("Sardines", "2", 50.5);
            // The next look for rewards falls between 9.5 and 10.5 seconds after the first one.
            Engine.Run(9.5f);
            Assert.Equal(sardines, Sardines.ValueAsInteger);
            Engine.Run(1f);
            Assert.Equal(sardines + 300, Sardines.ValueAsInteger);
            // One analytics event with value 0 covers the whole reward pickup, not one event per
            // reward.
            Assert.Equal(new[] { ("Advertizer", "Reward", 0) }, GoogleAnalytics.Events);
            Assert.Equal("PLACEHOLDER-ANALYTICS-ACCOUNT", GoogleAnalytics.Account);
        }
    }

    [Fact]
    public void FailedAdInitialisationIsRetriedAfterAMinute()
    {
        Scenes.Fresh();
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        // The ad network does not answer at first.
        string url;
        // The server is closed at once, so the URL refuses connections and the first ad
        // initialisation fails.
        Scenes.Server(out url).Close();
        NativeXCore.Url = url;
        Scenes.Screen();
        Engine.Run(2 * NativeXCore.NetworkSeconds);
        Scenes.Press("Button.Continue");
        Scenes.Press("Button.MoreSardines");
        Assert.Empty(NativeXCore.ShownAds);

        // The failure came back after NetworkSeconds; the retry a minute later takes two more to load the offers.
        using (Scenes.Server(url))
        {
            // Time so far is 2·NetworkSeconds plus this 59.5 + NetworkSeconds. If NetworkSeconds
            // were 1, the failure came at 1, the retry at 61, and the offers at 63, so the check
            // at 62.5 sees none and the next second sees them.
            Engine.Run(59.5f + NativeXCore.NetworkSeconds);
            Assert.False(Ads.IsOffersReady);
            Assert.True(Scenes.RunUntil(() => Ads.IsOffersReady, 1f));
            Scenes.Press("Button.MoreSardines");
            Assert.Single(NativeXCore.ShownAds);
        }
    }

    // Leaderboards and achievements

    [Fact]
    public void MenuOpensTheBoardsAndCountersReportAchievementsOnTheirThreshold()
    {
        Scenes.Fresh();
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        PlayerPrefs.SetInt("Parameter.BestLevel", 7);
        Scenes.Screen();
        Scenes.Press("Button.Leaderboard");
        // Pressing Leaderboard reports the saved best level of 7 before the board UI opens.
        Assert.Equal(7, Social.ReportedScores["leaderboard.bestlevel"]);
        Assert.Equal(1, Social.LeaderboardUIOpened);
        Scenes.Press("Button.Achievements");
        Assert.Equal(1, Social.AchievementsUIOpened);

        Scenes.Press("Button.Continue");
        // Nine shares report nothing. The tenth reports all five Sociable levels at 100 in one go.
        Share(9);
        Assert.Empty(Social.ReportedProgress);
        Share(1);
        Assert.Equal(Sociable, Social.ReportedProgress.Keys.OrderBy(k => k));
        Assert.All(Social.ReportedProgress.Values, p => Assert.Equal(100.0, p));
        Social.ReportedProgress.Clear();
        // After the reported set is cleared, an eleventh share reports nothing again.
        Share(1);
        Assert.Empty(Social.ReportedProgress);

        Social.ReportedScores.Clear();
        // The win dialog also reports the best level.
        GUIWrapper.Instance.CommandShowDialogWin.Execute();
        Assert.Equal(7, Social.ReportedScores["leaderboard.bestlevel"]);
    }

    [Fact]
    public void ReportsWhileSignedOutAreKeptUntilASignIn()
    {
        Scenes.Fresh();
        PlayerPrefs.SetString("Parameter.FirstGame", "True");
        PlayerPrefs.SetInt("Parameter.BestLevel", 4);
        Scenes.Screen();
        GooglePlayGames.PlayGamesPlatform.Activate().SignOut();
        Scenes.Press("Button.Continue");
        // Ten shares while signed out reach the threshold, but the report only logs that the user
        // is not authenticated.
        Share(10);
        Assert.Contains("ServiceCenter.ReportAchievement: failed - user not authenticated", Debug.Messages);
        Scenes.Press("Button.Market.Back");
        // With sign-in refused, both menu buttons log an authentication failure and open nothing.
        Social.RefuseSignIn = true;
        Scenes.Press("Button.Leaderboard");
        Scenes.Press("Button.Achievements");
        Assert.Contains("TemplateMarketLeaderboard.ShowAll - Authentication is failed", Debug.Messages);
        Assert.Contains("TemplateMarketAchievements.Show - Authentication is failed", Debug.Messages);
        Assert.Empty(Social.ReportedProgress);
        Assert.Empty(Social.ReportedScores);
        Assert.Equal(0, Social.LeaderboardUIOpened + Social.AchievementsUIOpened);

        // An accepted sign-in through Achievements sends the progress kept from the earlier
        // shares. The best-level score is not sent until the win dialog runs.
        Social.RefuseSignIn = false;
        Scenes.Press("Button.Achievements");
        Assert.Equal(1, Social.AchievementsUIOpened);
        Assert.Equal(Sociable, Social.ReportedProgress.Keys.OrderBy(k => k));
        Assert.Empty(Social.ReportedScores);
        GUIWrapper.Instance.CommandShowDialogWin.Execute();
        Assert.Equal(4, Social.ReportedScores["leaderboard.bestlevel"]);
    }

    // Browser and exit

    [Fact]
    public void FeedbackOpensTheStorePageOfTheUrlTemplate()
    {
        Scenes.MainMenu();
        Scenes.Press("Button.Continue");
        Scenes.Press("Button.Feedback");
        Assert.Equal(new[] { "market://details?id=PLACEHOLDER-PRODUCT-ID" }, Application.OpenedURLs);
    }

    [Fact]
    public void ExitButtonMovesTheGameToTheBack()
    {
        Scenes.MainMenu();
        Scenes.Press("Button.Menu.General");
        Scenes.Press("Button.Exit");
        // Exit moves the Android task to the back through AndroidJavaObject and does not call
        // Application.Quit.
        Assert.Equal(1, AndroidJavaObject.MoveTaskToBackCount);
        Assert.False(Application.QuitCalled);
        Assert.Empty(Engine.Exceptions);
    }
}
