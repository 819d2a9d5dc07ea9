// Stand-in for Google Mobile Ads (Stan's Assets): lets the game's code run here; not the real ad service. Loads succeed a few frames later while online; shown ads stay open until the host closes them.
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Util;

public enum GADBannerSize { SMART_BANNER }

public static class GoogleMobileAd
{
    public static Action OnInterstitialOpened = delegate { };
    public static Action OnInterstitialClosed = delegate { };
    public static Action OnRewardedVideoAdOpened = delegate { };
    public static Action OnRewardedVideoAdClosed = delegate { };

    internal static bool IsInited;

    // Null until the ad manager is initialised; the banner starts loading at once.
    public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        if (!IsInited)
        {
            AdsHost.Note("banner not created: ads not initialised");
            return null;
        }
        GoogleMobileAdBanner banner = new GoogleMobileAdBanner(IdFactory.NextId);
        AdsHost.Banners.Add(banner);
        AdsHost.Note("banner " + banner.id + " created (" + anchor + ", " + size + ")");
        banner.Load();
        return banner;
    }
}

public class GoogleMobileAdBanner
{
    public readonly int id;
    public bool ShowOnLoad = true;
    public event Action<GoogleMobileAdBanner> OnLoadedAction = delegate { };
    public event Action<GoogleMobileAdBanner> OnFailedLoadingAction = delegate { };

    private bool _visible, _loading;
    public bool IsLoaded { get; private set; }
    public bool IsDestroyed { get; private set; }
    public bool IsOnScreen { get { return _visible && IsLoaded && !IsDestroyed; } }

    internal GoogleMobileAdBanner(int id) { this.id = id; }

    public void Show()
    {
        if (IsDestroyed) return;
        _visible = true;
        AdsHost.Note("banner " + id + " shown");
    }

    internal void Hide()
    {
        if (IsDestroyed) return;
        _visible = false;
        AdsHost.Note("banner " + id + " hidden");
    }

    internal void Refresh()
    {
        if (IsDestroyed) return;
        AdsHost.Note("banner " + id + " refreshed");
        Load();
    }

    internal void Destroy()
    {
        if (IsDestroyed) return;
        IsDestroyed = true;
        AdsHost.Note("banner " + id + " destroyed");
    }

    internal void Load()
    {
        if (_loading) return;
        _loading = true;
        bool online = AdsHost.Online;
        StansClock.Later(StansAssetsHost.Delay, () =>
        {
            _loading = false;
            if (IsDestroyed) return;
            if (online && AdsHost.Online)
            {
                IsLoaded = true;
                if (ShowOnLoad) _visible = true;
                AdsHost.Note("banner " + id + " loaded");
                OnLoadedAction(this);
            }
            else
            {
                AdsHost.Note("banner " + id + " failed to load (no network)");
                OnFailedLoadingAction(this);
            }
        });
    }
}

// One full-screen ad unit (the interstitial or the rewarded video): load, show, then closed by the host.
internal class AdSlot
{
    private enum State { None, Loading, Loaded, Showing, Open }
    private State _state;
    private readonly bool _video;
    internal readonly string Name;

    internal AdSlot(bool video)
    {
        _video = video;
        Name = video ? "rewarded video" : "interstitial";
    }

    internal bool IsLoaded { get { return _state == State.Loaded; } }
    internal bool IsOpen { get { return _state == State.Open; } }
    internal void Reset() { _state = State.None; }

    internal void Load()
    {
        if (_state != State.None && _state != State.Loaded) return;
        _state = State.Loading;
        bool online = AdsHost.Online;
        StansClock.Later(StansAssetsHost.Delay, () =>
        {
            if (_state != State.Loading) return;
            if (online && AdsHost.Online)
            {
                _state = State.Loaded;
                AdsHost.Note(Name + " loaded");
                if (_video) UM_AdManager.OnRewardedAdLoaded?.Invoke(); else UM_AdManager.OnInterstitialLoaded?.Invoke();
            }
            else
            {
                _state = State.None;
                AdsHost.Note(Name + " failed to load (no network)");
                if (_video) UM_AdManager.OnRewardedAdLoadFail?.Invoke(2); else UM_AdManager.OnInterstitialLoadFail?.Invoke(2);
            }
        });
    }

    // A shown ad is used up; it opens on the next frame.
    internal void Show()
    {
        if (_state != State.Loaded)
        {
            AdsHost.Note(Name + " not shown: not loaded");
            return;
        }
        _state = State.Showing;
        StansClock.Later(1, () =>
        {
            if (_state != State.Showing) return;
            _state = State.Open;
            AdsHost.Note(Name + " opened");
            if (_video)
            {
                GoogleMobileAd.OnRewardedVideoAdOpened?.Invoke();
                UM_AdManager.OnRewardedAdOpened?.Invoke();
            }
            else GoogleMobileAd.OnInterstitialOpened?.Invoke();
        });
    }

    internal void Close(bool rewarded)
    {
        _state = State.None;
        if (rewarded)
        {
            AdsHost.Note(Name + " watched");
            // The reward is always type "reward" with amount 1; the real service passes the reward
            // type and amount set for the ad unit.
            UM_AdManager.OnRewardedAdWatched?.Invoke("reward", 1);
        }
        AdsHost.Note(Name + " closed");
        if (_video)
        {
            GoogleMobileAd.OnRewardedVideoAdClosed?.Invoke();
            UM_AdManager.OnRewardedAdClosed?.Invoke();
        }
        else
        {
            GoogleMobileAd.OnInterstitialClosed?.Invoke();
            UM_AdManager.OnInterstitialClosed?.Invoke();
        }
    }
}

public static class AdsHost
{
    internal static readonly AdSlot Interstitial = new AdSlot(false);
    internal static readonly AdSlot Rewarded = new AdSlot(true);

    // Every ad event in order ("interstitial loaded", "banner 3 shown", ...), also printed as "[Ad] ...".
    public static readonly List<string> Log = new List<string>();
    public static readonly List<GoogleMobileAdBanner> Banners = new List<GoogleMobileAdBanner>();

    /// <summary>
    /// Load success here rests only on this check, made when a load starts and again when it ends;
    /// the real service can still fail on a reachable network, for example when it has no ad to
    /// serve.
    /// </summary>
    internal static bool Online
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    internal static void Note(string text)
    {
        Log.Add(text);
        Debug.Log("[Ad] " + text);
    }

    // The open full-screen ad ("interstitial" / "rewarded video"), or null.
    public static string OpenAd
    {
        get { return Rewarded.IsOpen ? Rewarded.Name : Interstitial.IsOpen ? Interstitial.Name : null; }
    }

    // Closes the open ad without reward; false when none is open.
    public static bool Close()
    {
        AdSlot slot = Rewarded.IsOpen ? Rewarded : Interstitial.IsOpen ? Interstitial : null;
        if (slot == null)
        {
            Debug.Log("[Ad] no ad is open");
            return false;
        }
        slot.Close(false);
        return true;
    }

    // Finishes the open rewarded video: watched, then closed; false when none is open.
    public static bool Reward()
    {
        if (!Rewarded.IsOpen)
        {
            Debug.Log("[Ad] no rewarded video is open");
            return false;
        }
        Rewarded.Close(true);
        return true;
    }

    public static void Reset()
    {
        Interstitial.Reset();
        Rewarded.Reset();
        Log.Clear();
        Banners.Clear();
        GoogleMobileAd.IsInited = false;
    }
}
