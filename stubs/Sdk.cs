// Stand-ins for the ad, in-app purchase and analytics SDK side (DDJni, DGSta, Platform.UnityMessenger,
// SaNativeDlg) and for the imported namespaces DG.Tweening and Demo, which nothing uses.
// Ads are ready only when a setting says so; a shown ad raises the messenger's event; a purchase
// always answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

// A namespace exists in an assembly only through a type: one empty placeholder each.
namespace DG.Tweening { static class Placeholder { } }
namespace Demo { static class Placeholder { } }

namespace Platform
{
    public static class UnityMessenger
    {
        public static event Action<bool> eventRewardedVideoResult;
        public static event Action<string> eventInterstitialDismissed;
        internal static void RaiseRewardedVideoResult(bool result) { if (eventRewardedVideoResult != null) eventRewardedVideoResult(result); }
        internal static void RaiseInterstitialDismissed(string type) { if (eventInterstitialDismissed != null) eventInterstitialDismissed(type); }
        static UnityMessenger() { Engine.Cleared += () => { eventRewardedVideoResult = null; eventInterstitialDismissed = null; }; }
    }
}

public enum DGStaAdType { Rewardedvideo, Interstitial }

public static class DDJni
{
    // Settings of the stand-in, all off until a host or test sets them.
    public static bool videoReady, interstitialReady, iapSupported, iphoneX;
    /// <summary>The result a shown rewarded video reports.</summary>
    public static bool videoResult = true;
    /// <summary>What was shown, asked for or alerted, in order.</summary>
    public static List<string> calls = new List<string>();

    static DDJni() { Engine.Cleared += Clear; }
    static void Clear() { videoReady = interstitialReady = iapSupported = iphoneX = false; videoResult = true; calls.Clear(); }

    public static bool IsVideoOnlyReady() { return videoReady; }
    public static bool IsInterstritialOnlyReady() { return interstitialReady; }
    public static bool IsIAPSupported() { return iapSupported; }
    public static bool IsIphoneX() { return iphoneX; }

    public static void ShowVideoOnly(string token)
    {
        if (!videoReady) return;
        calls.Add("video " + token);
        Platform.UnityMessenger.RaiseRewardedVideoResult(videoResult);
    }

    public static void ShowInterstritialOnly(string token)
    {
        if (!interstitialReady) return;
        calls.Add("interstitial " + token);
        Platform.UnityMessenger.RaiseInterstitialDismissed(token);
    }

    public static void ShowInterstritial(string token, string adPosId) { ShowInterstritialOnly(token); }

    /// <summary>No store here: every purchase stays unpaid and grants nothing.</summary>
    public static void Startpurchase(string sku) { calls.Add("purchase " + sku + " unpaid"); }

    public static void ShowSystemAlert(string title, string message, string button)
    {
        calls.Add("alert " + title + ": " + message);
        Console.WriteLine("alert: " + title + ": " + message);
    }
}

public static class DGSta
{
    public static List<string> presents = new List<string>();
    static DGSta() { Engine.Cleared += () => presents.Clear(); }
    public static string GetToken(int adId, int level = 0) { return "ad" + adId + "_" + level; }
    public static void OnAdPresent(int adId, DGStaAdType type, bool shown) { presents.Add(adId + " " + type + " " + shown); }
}

public static class SaNativeDlg
{
    public static bool nativeAdReady;
    static SaNativeDlg() { Engine.Cleared += () => nativeAdReady = false; }
    public static bool HasNativeAd(bool load) { return nativeAdReady; }
}
