// Stand-in for the maker's app helper SDK (TORREREN_AppHelper / GOS_AppHelper), not the real SDK:
// every member the scripts call, written from its callers. Nothing here touches the network or a
// real store: analytics and ads print a line, the store answers unpaid, sign-in signs in a local
// player, rankings live in a file in persistentDataPath, the app config comes from stubs/AppConfig/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Purchasing;

public class TORREREN_AppHelper
{
    public enum PurchaseResult { Success, OK = Success, Cancel, Failed, SignatureInvalid, NotInitialized, Complete, Completed = Complete }

    const string LocalNickname = "Player";
    const string RankingFile = "ranking.json";

    static TORREREN_AppHelper instance;

    public static TORREREN_AppHelper Instance
    {
        get { if (instance == null) instance = new TORREREN_AppHelper(); return instance; }
    }

    /// <summary>Drops the helper so each test starts from a fresh one (called by EngineHost.Reset).</summary>
    internal static void ResetStandIn() { instance = null; }

    protected TORREREN_AppHelper() { }

    /// <summary>Only a test's own call turns this on: the store then answers a buy as paid.</summary>
    internal bool storePaysForTest;

    readonly Dictionary<int, DateTime> pushSchedule = new Dictionary<int, DateTime>();
    bool signedIn;

    /// <summary>The local pushes scheduled: id -> when it is due.</summary>
    internal IReadOnlyDictionary<int, DateTime> PushSchedule { get { return pushSchedule; } }

    static void Print(string line) { EngineHost.Print(line); }

    // ---- start-up ----
    public void InitHelper(string appId, Action callback) { if (callback != null) callback(); }
    public void FB_Init() { }
    public void FA_Init() { }
    public void Init_AdMobInterstitialAds(string unitId1, string unitId2) { }
    public void Init_AdMobRewardAds(string unitId1, string unitId2) { }
    public void Add_AdsTestDeviceIDs(string deviceId) { }
    public void Init_LocalPushUse() { }

    // ---- analytics ----
    public void AppsFlyer_SendInfo(string devKey, string appId, string bundleId) { Print("[analytics] AppsFlyer install info: " + bundleId); }
    public void FA_LogEvent(string eventName) { LogEvent("FA", eventName, null); }
    public void FA_LogEvent(string eventName, string parameterName, string parameterValue) { LogEvent("FA", eventName, parameterName + "=" + parameterValue); }
    public void FA_LogEvent(string eventName, string parameterName, int parameterValue) { LogEvent("FA", eventName, parameterName + "=" + parameterValue.ToString(CultureInfo.InvariantCulture)); }
    public void FB_LogEvent(string eventName) { LogEvent("FB", eventName, null); }
    public void FB_LogEvent(string eventName, string parameterName, string parameterValue) { LogEvent("FB", eventName, parameterName + "=" + parameterValue); }
    public void FB_LogEvent(string eventName, string parameterName, int parameterValue) { LogEvent("FB", eventName, parameterName + "=" + parameterValue.ToString(CultureInfo.InvariantCulture)); }

    static void LogEvent(string service, string eventName, string parameter)
    {
        Print("[analytics] " + service + " " + eventName + (parameter == null ? "" : " (" + parameter + ")"));
    }

    // ---- ads ----
    public bool isVideoAdsAble { get { return true; } }
    public bool isViewInterAdsAble { get { return true; } }

    public void ShowRewardedAds(Action<bool> callback)
    {
        Print("[ads] rewarded ad watched");
        if (callback != null) callback(true);
    }

    public void ShowInterAds() { Print("[ads] interstitial shown"); }

    // ---- more games ----
    public bool isShowMoreGame { get { return false; } }
    public void Close_MoreGame() { }

    // ---- sign-in and achievements ----
    public bool isLoginGPGS_AGC { get { return signedIn; } }
    public string TORREREN_Nickname { get { return LocalNickname; } }
    public string GOS_Nickname { get { return LocalNickname; } }

    public void Init_GPGS_AGC(Action<bool> callback)
    {
        signedIn = true;
        Print("[signin] signed in as " + LocalNickname);
        if (callback != null) callback(true);
    }

    public void GPGS_AGC_ShowAchievementUI() { Print("[achievement] achievements list shown"); }
    public void GPGS_AGC_ShowLeaderboardUI(string leaderboardId) { Print("[rank] leaderboard shown"); }

    public void GPGS_AGC_UnlockAchievement(Achievement.ACHI_ID id, float percent)
    {
        Print("[achievement] " + id + " unlocked");
    }

    // ---- store (billing) ----
    public void IAP_Init(Dictionary<string, bool> products, Action<PurchaseResult, Product> checkUnfinished)
    {
        if (checkUnfinished != null) checkUnfinished(PurchaseResult.Failed, null);   // nothing left unfinished
    }

    public void IAP_BuyProductID(string productId, Action<PurchaseResult, Product> callback)
    {
        if (storePaysForTest)
        {
            Print("[store] " + productId + ": paid");
            if (callback != null) callback(PurchaseResult.Success, new Product(productId, "{\"Store\":\"StandIn\"}"));
            return;
        }
        Print("[store] " + productId + ": not paid");
        if (callback != null) callback(PurchaseResult.Failed, new Product(productId, ""));
    }

    public void IAP_RestorePurchase(Action<PurchaseResult, Product> callback)
    {
        Print("[store] restore: nothing restored");
        if (callback != null) callback(PurchaseResult.Failed, null);
    }

    public void IAP_FinishPurchase(string productId) { Print("[store] " + productId + ": purchase finished"); }

    // ---- rankings (a local stand-in for the game's server) ----
    static string RankingPath { get { return Path.Combine(Application.persistentDataPath, RankingFile); } }

    static Dictionary<string, double> ReadRanking()
    {
        string path = RankingPath;
        if (!File.Exists(path)) return new Dictionary<string, double>();
        try { return JsonSerializer.Deserialize<Dictionary<string, double>>(File.ReadAllText(path)) ?? new Dictionary<string, double>(); }
        catch (JsonException) { return new Dictionary<string, double>(); }
    }

    public void Rank_BestUpdate(string score, object callback)
    {
        // The caller formats with double.ToString() (current culture); read it back the same way.
        double value;
        if (!double.TryParse(score, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
            && !double.TryParse(score, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            Print("[rank] score not understood: " + score);
            return;
        }
        Dictionary<string, double> best = ReadRanking();
        double old;
        if (best.TryGetValue(LocalNickname, out old) && old >= value)
        {
            Print("[rank] " + LocalNickname + ": " + Text(value) + " (best stays " + Text(old) + ")");
            return;
        }
        best[LocalNickname] = value;
        string folder = Path.GetDirectoryName(RankingPath);
        if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
        File.WriteAllText(RankingPath, JsonSerializer.Serialize(best));
        Print("[rank] " + LocalNickname + ": new best " + Text(value));
    }

    public void Rank_ListRealtimeByCount(int count, Action<bool, Dictionary<string, object>> callback)
    {
        List<KeyValuePair<string, double>> sorted = ReadRanking()
            .OrderByDescending(p => p.Value).ThenBy(p => p.Key, StringComparer.Ordinal).ToList();
        int myRank = 0;
        double myPoint = 0;
        List<object> top = new List<object>();
        for (int i = 0; i < sorted.Count; i++)
        {
            if (sorted[i].Key == LocalNickname) { myRank = i + 1; myPoint = sorted[i].Value; }
            if (i < count)
                top.Add(new Dictionary<string, object> { { "nickname", sorted[i].Key }, { "accPoint", sorted[i].Value }, { "rank", i + 1 } });
        }
        Dictionary<string, object> data = new Dictionary<string, object> { { "rank", myRank }, { "accPoint", myPoint }, { "top", top } };
        Print("[rank] ranking of " + sorted.Count + " player(s), " + LocalNickname + " is " + (myRank == 0 ? "unranked" : "#" + myRank));
        if (callback != null) callback(true, new Dictionary<string, object> { { "data", data } });
    }

    static string Text(double value) { return value.ToString(CultureInfo.InvariantCulture); }

    // ---- app config server (answered from stubs/AppConfig/, never the network) ----
    public void NetRequestUrl(string url, object postData, Action<bool, Dictionary<string, object>> callback)
    {
        Dictionary<string, object> answer = ReadConfig(url);
        Print("[config] " + url + (answer == null ? ": no answer" : ": answered"));
        if (callback != null) callback(answer != null, answer);
    }

    static Dictionary<string, object> ReadConfig(string url)
    {
        if (string.IsNullOrEmpty(url)) return null;
        string path = url.Split('?', '#')[0];
        string[] parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length < 2) return null;
        string folder = parts[parts.Length - 2], name = parts[parts.Length - 1];
        string file = Path.Combine(AppContext.BaseDirectory, "AppConfig", folder, name);
        if (!File.Exists(file)) return null;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                return doc.RootElement.ValueKind == JsonValueKind.Object ? (Dictionary<string, object>)ToPlain(doc.RootElement) : null;
        }
        catch (JsonException) { return null; }
    }

    static object ToPlain(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Dictionary<string, object> map = new Dictionary<string, object>();
                foreach (JsonProperty p in e.EnumerateObject()) map[p.Name] = ToPlain(p.Value);
                return map;
            case JsonValueKind.Array:
                return e.EnumerateArray().Select(ToPlain).ToList();
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number:
                long l;
                return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }

    // ---- local push ----
    public void LocalPushSend(int seconds, int id, string title, string message)
    {
        pushSchedule[id] = DateTime.Now.AddSeconds(seconds);
        Print("[push] scheduled #" + id + " in " + (seconds / 3600.0).ToString("0.##", CultureInfo.InvariantCulture) + " h: " + title);
    }

    public void LocalPushCancel(int id)
    {
        pushSchedule.Remove(id);
        Print("[push] cancelled #" + id);
    }

    public void LocalPushCalcelAll()
    {
        pushSchedule.Clear();
        Print("[push] all cancelled");
    }
}

/// <summary>The same helper under its other name.</summary>
public class GOS_AppHelper : TORREREN_AppHelper { }
