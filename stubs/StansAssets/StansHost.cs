// Stand-in for Stan's Assets plug-ins: shared frame clock and reset for the stand-ins; not the real Stan's Assets.
using System;
using System.Collections.Generic;
using UnityEngine;

// Runs the stand-ins' "later" work on later engine frames (simulated time only).
internal static class StansClock
{
    private class Pending { public int Due; public Action Run; }

    private static readonly List<Pending> _pending = new List<Pending>();
    private static bool _hooked;

    // Runs `run` at the end of the engine frame `frames` frames from now (at least the next frame).
    public static void Later(int frames, Action run)
    {
        if (!_hooked) { Engine.FrameEnded += Tick; _hooked = true; }
        _pending.Add(new Pending { Due = Time.frameCount + Math.Max(1, frames), Run = run });
    }

    public static void Clear() { _pending.Clear(); }

    private static void Tick()
    {
        List<Pending> due = _pending.FindAll(p => Time.frameCount >= p.Due);
        foreach (Pending p in due)
        {
            _pending.Remove(p);
            try { p.Run(); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}

public static class StansAssetsHost
{
    // Frames an ad load or a sign-in takes (about 0.5 s at 60 fps).
    public const int Delay = 30;

    // Clears every stand-in's recorded and pending state (for tests, with Engine.Reset).
    public static void Reset()
    {
        StansClock.Clear();
        AndroidNativeHost.Reset();
        GooglePlayHost.Reset();
        AdsHost.Reset();
        UM_AdManager.ResetInterestitialActions();
        UM_AdManager.OnRewardedAdLoaded = UM_AdManager.OnRewardedAdOpened = UM_AdManager.OnRewardedAdClosed = delegate { };
        UM_AdManager.OnRewardedAdLoadFail = delegate { };
        UM_AdManager.OnRewardedAdWatched = delegate { };
        ShareHost.Reset();
        SA.Analytics.Google.AnalyticsHost.Reset();
    }
}
