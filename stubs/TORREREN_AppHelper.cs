// Stand-in for the TORREREN app-helper SDK: analytics, ads (rewarded video, interstitial, more-game
// popup), privacy consent, sign-in with its leaderboard, and the remote config server. Only the
// members the game and the host call; it works locally and prints what a player would see.
using System;
using System.Collections.Generic;
using System.IO;
using GoogleMobileAds.Api.Mediation.Vungle;
using Newtonsoft.Json;
using UnityEngine;

public class TORREREN_AppHelper
{
    internal static TORREREN_AppHelper instance;

    // The config server's files: the URL's host and path below this folder.
    public static string ConfigFolder = "config-server";

    const string PolicyKey = "torreren.policy.agree";
    const float VideoSeconds = 3f;

    readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
    string rewardedUnit, interstitialUnit;

    public static TORREREN_AppHelper Instance => instance ??= new TORREREN_AppHelper();

    public List<string> TestDeviceIds { get; } = new List<string>();
    public VungleInterstitialMediationExtras InterstitialExtra { get; private set; }
    public VungleRewardedVideoMediationExtras RewardedExtra { get; private set; }
    public bool isVideoAdsAble { get; private set; }
    public bool isLoadedMoreGame { get; private set; }
    public string TORREREN_UserID { get; private set; }

    public void InitHelper(string appId, Action onInitialized)
    {
        Debug.Log($"AppHelper: initialized {appId}");
        onInitialized();
    }

    public void FA_Init() { }
    public void FA_LogEvent(string eventName) => Debug.Log($"Analytics: {eventName}");
    public void FA_SetUserId(string userId) => Debug.Log($"Analytics: user id {userId}");
    public void AppsFlyer_SendInfo(string devKey, string appleAppId, string packageName) { }
    public void Add_AdsTestDeviceIDs(string deviceId) => TestDeviceIds.Add(deviceId);
    public void Add_InterAdMobMediationExtra(VungleInterstitialMediationExtras extra) => InterstitialExtra = extra;
    public void Add_AdMobMediationExtra(VungleRewardedVideoMediationExtras extra) => RewardedExtra = extra;

    public void Init_AdMobRewardAds(string androidUnit, string iosUnit)
    {
        rewardedUnit = ForPlatform(androidUnit, iosUnit);
        LoadRewardedAd();
    }

    public void Init_AdMobInterstitialAds(string androidUnit, string iosUnit)
    {
        interstitialUnit = ForPlatform(androidUnit, iosUnit);
        Debug.Log($"Ads: interstitial {interstitialUnit} loaded");
    }

    // The loaded video is used up; it plays for a few seconds of game time, then the next one loads.
    public void ShowRewardedAds(Action<bool> onClosed)
    {
        isVideoAdsAble = false;
        Debug.Log($"Ads: rewarded video {rewardedUnit} playing");
        Engine.After(VideoSeconds, () =>
        {
            Debug.Log("Ads: rewarded video completed");
            onClosed(true);
            LoadRewardedAd();
        });
    }

    public void ShowInterAds() => Debug.Log($"Ads: interstitial {interstitialUnit} shown");

    public void Init_MoreGame(float refreshSeconds) => isLoadedMoreGame = true;
    public void ShowPopup_MoreGame() => Debug.Log("Ads: more-game popup shown");

    public bool IsAgree_PolicyTORREREN() => PlayerPrefs.GetInt(PolicyKey, 0) == 1;

    // The privacy panel's Agree button.
    public void AgreePolicy() => PlayerPrefs.SetInt(PolicyKey, 1);

    public void Init_GPGS_AGC(Action<bool> onLogin)
    {
        TORREREN_UserID = $"local-{Environment.UserName}";
        onLogin(true);
    }

    public void GPGS_AGC_SendLeaderboardScore(long score, string leaderboardId)
    {
        if (!bestScores.TryGetValue(leaderboardId, out long best) || score > best)
            bestScores[leaderboardId] = score;
    }

    public void GPGS_AGC_ShowLeaderboardUI(string leaderboardId)
    {
        Debug.Log(bestScores.TryGetValue(leaderboardId, out long best)
            ? $"Leaderboard {leaderboardId}: best {best}"
            : $"Leaderboard {leaderboardId}: no score");
    }

    public void NetRequestUrl(string url, Dictionary<string, string> form, Action<bool, object> onReply)
    {
        var uri = new Uri(url);
        string file = Path.Combine(ConfigFolder, uri.Host, uri.AbsolutePath.TrimStart('/'));
        bool found = File.Exists(file);
        Debug.Log($"Net: {url} {(found ? "answered" : "failed")}");
        onReply(found, found ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)) : null);
    }

    static string ForPlatform(string androidValue, string iosValue)
        => Application.platform == RuntimePlatform.Android ? androidValue : iosValue;

    void LoadRewardedAd()
    {
        isVideoAdsAble = true;
        Debug.Log($"Ads: rewarded video {rewardedUnit} loaded");
    }
}
