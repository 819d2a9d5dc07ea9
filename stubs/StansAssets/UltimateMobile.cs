// Stand-in for Stan's Assets Ultimate Mobile (ads, game service, sharing): lets the game's code run here; not the real Ultimate Mobile.
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Pattern;

public static class UM_AdManager
{
    public static Action OnInterstitialLoaded = delegate { };
    public static Action<int> OnInterstitialLoadFail = delegate { };
    public static Action OnInterstitialClosed = delegate { };
    public static Action OnRewardedAdLoaded = delegate { };
    public static Action<int> OnRewardedAdLoadFail = delegate { };
    public static Action OnRewardedAdOpened = delegate { };
    public static Action OnRewardedAdClosed = delegate { };
    public static Action<string, int> OnRewardedAdWatched = delegate { };

    public static void Init()
    {
        GoogleMobileAd.IsInited = true;
        AdsHost.Note("initialised");
    }

    public static void ResetInterestitialActions()
    {
        OnInterstitialLoaded = delegate { };
        OnInterstitialLoadFail = delegate { };
        OnInterstitialClosed = delegate { };
    }

    public static void StartInterstitialAd() { AdsHost.Note("interstitial started"); }
    public static void LoadInterstitialAd() { AdsHost.Interstitial.Load(); }
    public static bool IsInterstitialLoaded() { return AdsHost.Interstitial.IsLoaded; }
    public static void ShowInterstitialAd() { AdsHost.Interstitial.Show(); }

    public static void StartRewardedAd() { AdsHost.Note("rewarded video started"); }
    public static void LoadRewardedAd() { AdsHost.Rewarded.Load(); }
    public static bool IsRewardedAdLoaded() { return AdsHost.Rewarded.IsLoaded; }
    public static void ShowRewardedAd() { AdsHost.Rewarded.Show(); }

    private static GoogleMobileAdBanner Banner(int id)
    {
        GoogleMobileAdBanner banner = AdsHost.Banners.Find(b => b.id == id);
        if (banner == null) AdsHost.Note("no banner " + id);
        return banner;
    }

    public static void ShowBanner(int id) { Banner(id)?.Show(); }
    public static void HideBanner(int id) { Banner(id)?.Hide(); }
    public static void RefreshBanner(int id) { Banner(id)?.Refresh(); }
    public static void DestroyBanner(int id) { Banner(id)?.Destroy(); }

    public static bool IsBannerOnScreen(int id)
    {
        GoogleMobileAdBanner banner = AdsHost.Banners.Find(b => b.id == id);
        return banner != null && banner.IsOnScreen;
    }
}

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public class UM_Result
{
    public readonly bool IsSucceeded;

    public UM_Result(bool succeeded) { IsSucceeded = succeeded; }
}

// The game service over the Google Play sign-in stand-in: connected exactly when GooglePlayConnection is;
// achievements live in GooglePlayHost.UnlockedAchievements.
public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
    public static Action OnPlayerConnected = delegate { };
    public static Action<UM_Result> ActionAchievementsInfoLoaded = delegate { };

    static UM_GameServiceManager()
    {
        GooglePlayConnection.ActionConnectionResultReceived += result =>
        {
            if (!result.IsSuccess) return;
            OnPlayerConnected?.Invoke();
            ActionAchievementsInfoLoaded?.Invoke(new UM_Result(true));
        };
    }

    public UM_ConnectionState ConnectionSate
    {
        get
        {
            switch (GooglePlayConnection.State)
            {
                case GPConnectionState.STATE_CONNECTING: return UM_ConnectionState.CONNECTING;
                case GPConnectionState.STATE_CONNECTED: return UM_ConnectionState.CONNECTED;
                case GPConnectionState.STATE_DISCONNECTED: return UM_ConnectionState.DISCONNECTED;
                default: return UM_ConnectionState.UNDEFINED;
            }
        }
    }

    public void Connect()
    {
        GooglePlayConnection.Instance.Connect();
    }

    // Only a connected service takes an unlock; otherwise it is dropped (printed).
    public void UnlockAchievement(string id)
    {
        if (ConnectionSate != UM_ConnectionState.CONNECTED)
        {
            Debug.Log("[GameService] not connected: achievement " + id + " not sent");
            return;
        }
        if (GooglePlayHost.UnlockedAchievements.Add(id)) Debug.Log("[GameService] achievement unlocked: " + id);
    }

    public float GetAchievementProgress(string id)
    {
        return ConnectionSate == UM_ConnectionState.CONNECTED && GooglePlayHost.UnlockedAchievements.Contains(id) ? 100f : 0f;
    }
}

public static class UM_ShareUtility
{
    public static bool IsAppInstalled(string package)
    {
        // The answer comes from ShareHost.InstalledApps, which ShareHost.Reset presets to three
        // package names, rather than from the apps on the device.
        return ShareHost.InstalledApps.Contains(package);
    }

    public static void WhatsappShare(string text, Texture2D image) { Share("whatsapp", null, text, image); }
    public static void TwitterShare(string text, Texture2D image) { Share("twitter", null, text, image); }
    public static void FacebookShare(string text, Texture2D image) { Share("facebook", null, text, image); }
    public static void ShareMedia(string caption, string message, Texture2D image) { Share("native", caption, message, image); }

    private static void Share(string app, string caption, string text, Texture2D image)
    {
        // Nothing is handed to another app in this stub: each share is only appended to
        // ShareHost.Shares and logged, and the caption is logged but not stored.
        ShareHost.Shares.Add(new ShareHost.Shared { App = app, Text = text, Image = image });
        Debug.Log("[share] to " + app + ": " + (caption != null ? caption + " | " : "") + text + (image != null ? " (with image)" : ""));
    }
}

public static class ShareHost
{
    public class Shared
    {
        public string App;
        public string Text;
        public Texture2D Image;
    }

    public static readonly List<Shared> Shares = new List<Shared>();
    // Packages IsAppInstalled reports as installed.
    public static readonly HashSet<string> InstalledApps = new HashSet<string>();

    static ShareHost() { Reset(); }

    public static void Reset()
    {
        Shares.Clear();
        InstalledApps.Clear();
        InstalledApps.UnionWith(new[] { "com.whatsapp", "com.facebook.katana", "com.twitter.android" });
    }
}
