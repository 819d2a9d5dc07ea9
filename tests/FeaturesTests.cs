// Daily rewards, settings, character selection, achievements, ads, analytics, share and quit, and
// the rules they rest on.
using System;
using System.Globalization;
using System.Linq;
using com.norlefen;
using SA.Analytics.Google;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class FeaturesTests
{
    /// <summary>
    /// A locked achievement is expected to read as an empty string here, an unlocked one as
    /// "Unlocked".
    /// </summary>
    static string Pref(string key) { return PlayerPrefs.GetString(key); }
    /// <summary>
    /// The key is "Achievement" plus the enum's integer value, so a member with value 3 is stored
    /// under "Achievement3".
    /// </summary>
    static string Achievement(eAchievements a) { return Pref("Achievement" + (int)a); }
    /// <summary>
    /// Matches category, action and label only, not the hit type, so an event and a timing hit with
    /// the same three strings both count; the timing check in the analytics test filters by Type
    /// itself.
    /// </summary>
    static bool Hit(string category, string action, string label) { return AnalyticsHost.Hits.Any(h => h.Category == category && h.Action == action && h.Label == label); }
    static AudioSource Music { get { return AudioManager.Instance.GetComponent<AudioSource>(); } }
    static AudioSource Sounds { get { return Camera.main.GetComponent<AudioSource>(); } }
    /// <summary>
    /// Searches the Canvas including inactive children (the true argument) and returns the Image
    /// component's enabled flag, not whether its GameObject is active; First throws if no Image has
    /// that name.
    /// </summary>
    static bool Shown(string image) { return GameObject.Find("Canvas").GetComponentsInChildren<Image>(true).First(i => i.name == image).enabled; }

    // Daily reward data as if the last claim was `daysAgo` days back on streak day `day`.
    static Action LastClaim(int daysAgo, string day)
    {
        // Returns a closure rather than writing at once, because Game.Start hands it to
        // Game.Reset, which runs it only after the prefs file is deleted and reloaded; a negative
        // daysAgo gives a future date.
        return () =>
        {
            // Written with the invariant culture so the assertions parse it back the same way on
            // any machine.
            PlayerPrefs.SetString("LastRewardedDate", DateTime.Now.AddDays(-daysAgo).ToString(CultureInfo.InvariantCulture));
            PlayerPrefs.SetString("LastRewardClaimedDay", day);
        };
    }

    // Starts, claims, closes the tutorial: the main panel up with game time running.
    static void Ready(Action prefs = null)
    {
        // Claim clicks only while the daily panel is up and then steps 3 s, and the tutorial is
        // closed only if it showed, so Ready also works when presets keep either one shut.
        Game.Start(prefs);
        Game.Claim();
        if (Game.Tutorial.activeSelf) Host.Click("TutorialClose");
    }

    // Starts the run (tap), lands the pet on an obstacle and waits for the revive offer.
    static void Die()
    {
        // The tap begins the run; DieOnObstacle turns the tower until the pet is in the Die state,
        // and the 2.5 s step gives the revive screen time to appear.
        Host.Do("tap");
        Game.DieOnObstacle();
        Engine.Step(2.5f);
        Assert.True(Game.Panel("ReviveScreen").activeSelf);
    }

    [Fact]
    public void DailyRewardShowsOnceADayAndClaimGrantsRevives()
    {
        // Fresh prefs hold no claim date, so the panel is up at launch and game time stands still
        // until the claim.
        Game.Start();
        Assert.True(Game.Daily.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Host.Click("Claim");
        Engine.Step(3);
        Assert.False(Game.Daily.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // A first claim is Day1, grants one revive and saves today as the claim date.
        Assert.Equal(1, Game.Prefs.ReviveCount);
        Assert.Equal("Day1", Game.Prefs.LastRewardClaimedDay);
        Assert.Equal(DateTime.Today, DateTime.Parse(Game.Prefs.LastRewardedDate, CultureInfo.InvariantCulture).Date);
        Assert.True(Game.Tutorial.activeSelf);

        // The same day, a new launch keeps the panel closed and the revives.
        Engine.Reset();
        Host.Start();
        Assert.False(Game.Daily.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, Game.Prefs.ReviveCount);
        Assert.False(Game.Tutorial.activeSelf);
    }

    // Rule: the streak goes on over consecutive days, restarts after a missed day, revives are
    // capped at 5, and claiming day 5 unlocks its achievement.
    [Theory]
    [InlineData(1, "Day2", "Day3", 3)]
    [InlineData(2, "Day3", "Day1", 1)]
    [InlineData(1, "Day4", "Day5", 5)]
    [InlineData(1, "Day7", "Day8", 5)]
    [InlineData(1, "Day10", "Day11", 5)]
    public void DailyRewardCountsConsecutiveDaysAndRestartsAfterAMissedDay(int daysAgo, string stored, string saved, int revives)
    {
        // Revives start at 0 and after the claim equal the new day's number capped at 5: Day2
        // yesterday gives Day3 and 3, two days back restarts at Day1 and 1, and Day7 to Day8 still
        // gives 5.
        Game.Start(LastClaim(daysAgo, stored));
        Assert.True(Game.Daily.activeSelf);
        Assert.Equal(0, Game.Prefs.ReviveCount);
        Game.Claim();
        Assert.Equal(saved, Game.Prefs.LastRewardClaimedDay);
        Assert.Equal(revives, Game.Prefs.ReviveCount);
        Assert.Equal(saved == "Day5" ? "Unlocked" : "", Achievement(eAchievements.Claim_The_Day_5_Daily_Reward));
    }

    // Rule: a stored claim date after today (the device clock set back) leaves the panel as it is,
    // without pausing the game or taking the revives.
    [Fact]
    public void DailyRewardLeavesThePanelAloneForAFutureDate()
    {
        // The saved date is three days ahead and two revives are preset; the panel stays active,
        // yet time runs at 1 and the count is untouched.
        Game.Start(() => { LastClaim(-3, "Day2")(); PlayerPrefs.SetInt("ReviveCount", 2); });
        Assert.True(Game.Daily.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(2, Game.Prefs.ReviveCount);
    }

    [Fact]
    public void SettingsSwitchSoundAndMusicAndOpenThePopUps()
    {
        Ready();
        Host.Click("Settings");
        GameObject settings = Game.Panel("SettingsPopup");
        Assert.True(settings.activeSelf);
        Assert.True(LeanTween.isTweening(settings.transform.Find("SettingsItems").gameObject));

        // The SoundOn button is the one shown while sound is on; clicking it saves Sound as 0,
        // mutes the camera's source and its first child's, and swaps the images.
        Host.Click("SoundOn");
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
        Assert.Equal(0f, Sounds.volume);
        Assert.Equal(0f, Camera.main.transform.GetChild(0).GetComponent<AudioSource>().volume);
        Assert.False(Shown("SoundOnImage"));
        Assert.True(Shown("SoundOffImage"));
        // Likewise MusicOn turns music off and stops it, and MusicOff restores volume 1 and
        // playback.
        Host.Click("MusicOn");
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.False(Music.isPlaying);
        Host.Click("MusicOff");
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Equal(1f, Music.volume);
        Assert.True(Music.isPlaying);
        Assert.True(Shown("MusicOnImage"));

        Host.Click("Tutorial");
        Assert.True(Game.Tutorial.activeSelf);
        Host.Click("TutorialClose");
        Host.Click("Credits");
        Assert.True(Game.Panel("CreditsPopUp").activeSelf);
        Host.Click("CreditsClose");
        Assert.False(Game.Panel("CreditsPopUp").activeSelf);
        Host.Click("Rate");
        Assert.Contains("https://play.google.com/store/apps/details?id=com.ralvivan.norlefen", Application.OpenedUrls);

        // A second Settings click closes the pop-up only through its closing tween: still active
        // at once, inactive 0.4 s later.
        Host.Click("Settings");
        Assert.True(settings.activeSelf);
        Engine.Step(0.4f);
        Assert.False(settings.activeSelf);

        // A tweened pop-up closed and opened again within 0.75 s stays open.
        GameObject failed = Game.Panel("LevelFailedPanel");
        failed.SetActive(true);
        failed.GetComponent<UITweenAnimateController>().DisablePopUp();
        // Reopened 0.3 s into the close; a second later the panel is still active, so the close's
        // pending deactivation does not apply.
        Engine.Step(0.3f);
        failed.GetComponent<UITweenAnimateController>().EnablePopUp();
        Engine.Step(1);
        Assert.True(failed.activeSelf);
    }

    // Rule: saved sound and music settings are applied to the sources and buttons at the next start.
    [Fact]
    public void SavedSoundAndMusicSettingsApplyAtStart()
    {
        // No click follows, so the start itself must apply both saved switches.
        Game.Start(() => { PlayerPrefs.SetInt("Sound", 0); PlayerPrefs.SetInt("Music", 0); });
        Assert.Equal(0f, Sounds.volume);
        Assert.Equal(0f, Music.volume);
        Assert.True(Shown("SoundOffImage"));
        Assert.False(Shown("SoundOnImage"));
        Assert.True(Shown("MusicOffImage"));
        Assert.False(Shown("MusicOnImage"));
    }

    [Fact]
    public void CharacterSelectionRebuildsThePetWithItsMaterials()
    {
        Ready();
        Host.Click("CharacterSelection");
        GameObject popup = Game.Panel("CharacterSelectionPopup");
        Assert.True(popup.activeSelf);
        Assert.True(popup.transform.Find("DogSelected").gameObject.activeSelf);
        Host.Click("Cat");
        // 1.2 s lets the pet rebuild finish before the checks.
        Engine.Step(1.2f);
        Assert.Equal(CharacterType.Cat, Game.Controller._characterType);
        Assert.IsType<Cat>(Game.Pet);
        // Exactly one Character exists, so the old pet is removed rather than kept beside the new
        // one.
        Assert.Single(Object.FindObjectsOfType<Character>());
        Assert.Equal("CatPlatform1", Game.Controller.platformPieceMaterial[0].name);
        Assert.Equal("CatTower", Game.Controller.towerMaterial.name);
        Assert.Equal("CatBackGround", GameObject.Find("BackGround").GetComponent<MeshRenderer>().sharedMaterial.name);
        Assert.True(popup.transform.Find("CatSelected").gameObject.activeSelf);
        Assert.False(popup.transform.Find("DogSelected").gameObject.activeSelf);
        Assert.False(GameManager.Instance.loadingObject.activeSelf);
    }

    // Rule: each pet played is added once to CharacterUsed when a run ends; the third one unlocks
    // Play_As_Each_Animal_AtLeast_Once, and dying with exactly 20 deaths saved unlocks its own.
    [Fact]
    public void PlayingEachAnimalAndTwentyDeathsUnlockTheirAchievements()
    {
        // Two pets are already recorded and 20 deaths saved; Bird becomes the third.
        Ready(() => { PlayerPrefs.SetString("CharacterUsed", "DogCat"); PlayerPrefs.SetInt("DieCount", 20); });
        Host.Click("CharacterSelection");
        Host.Click("Bird");
        Engine.Step(1.2f);
        Die();
        // The death achievement is already unlocked at the revive offer, while the every-animal
        // one, CharacterUsed and DieCount (20 to 21) change only once Skip ends the run.
        Assert.Equal("Unlocked", Achievement(eAchievements.Die_A_Total_Of_20_Times));
        Assert.Equal("", Achievement(eAchievements.Play_As_Each_Animal_AtLeast_Once));
        Host.Click("Skip");
        Assert.Equal("DogCatBird", Game.Prefs.CharacterUsed);
        Assert.Equal(21, Game.Prefs.DieCount);
        Assert.Equal("Unlocked", Achievement(eAchievements.Play_As_Each_Animal_AtLeast_Once));
    }

    [Fact]
    public void AchievementUnlockIsSavedAndSentToTheConnectedService()
    {
        // Yesterday's Day4 makes this claim Day5, and the account is set before launch so the
        // service is connected from the start.
        Game.Start(() => { LastClaim(1, "Day4")(); GooglePlayHost.Account = new GooglePlayAccount { Id = "1", Name = "Ann", Email = "ann@example.com" }; });
        Assert.Equal(UM_ConnectionState.CONNECTED, UM_GameServiceManager.Instance.ConnectionSate);
        Game.Claim();
        Assert.Equal("Unlocked", Achievement(eAchievements.Claim_The_Day_5_Daily_Reward));
        Assert.Contains("On time", GooglePlayHost.UnlockedAchievements);
        Host.Click("Achievements");
        Assert.Equal(1, GooglePlayHost.AchievementsUIShown);
    }

    // Rule: when the service connects later, local unlocks are pushed to it and its unlocks are
    // stored locally; the UI shows only once connected.
    [Fact]
    public void AchievementsSyncBothWaysWhenTheServiceConnects()
    {
        Ready(() =>
        {
            // One local unlock and one server-side unlock are preset without an account, so the
            // service starts disconnected.
            PlayerPrefs.SetString("Achievement" + (int)eAchievements.Complete_5_Levels, "Unlocked");
            GooglePlayHost.UnlockedAchievements.Add("Hobby");
        });
        Assert.Equal(UM_ConnectionState.DISCONNECTED, UM_GameServiceManager.Instance.ConnectionSate);
        // Connecting is not immediate: the Achievements click right after shows no UI, and the
        // one-second step lets the connection and both syncs finish.
        Host.Do("account google Ann Lee");
        Host.Click("Achievements");
        Assert.Equal(0, GooglePlayHost.AchievementsUIShown);
        Engine.Step(1);
        // The local Complete_5_Levels reaches the server as "Starter", and the server's "Hobby" is
        // stored as Complete_20_Levels plus an "Achievement_Hobby" key marked "UnlockedInServer".
        Assert.Contains("Starter", GooglePlayHost.UnlockedAchievements);
        Assert.Equal("Unlocked", Achievement(eAchievements.Complete_20_Levels));
        Assert.Equal("UnlockedInServer", Pref("Achievement_Hobby"));
        Assert.Equal("", Achievement(eAchievements.Complete_10_Levels));
        Host.Click("Achievements");
        Assert.Equal(1, GooglePlayHost.AchievementsUIShown);
    }

    [Fact]
    public void AdsShowTheBannerAndPauseTheGameWhileAFullScreenAdIsOpen()
    {
        Ready();
        GoogleMobileAdBanner banner = Assert.Single(AdsHost.Banners);
        Assert.True(banner.IsOnScreen);
        AdsManager ads = AdsManager.Instance;
        ads.HideBanner();
        Assert.False(banner.IsOnScreen);
        ads.RefreshBanner();
        Assert.True(banner.IsOnScreen);
        Assert.Contains("banner " + banner.id + " refreshed", AdsHost.Log);
        ads.DestroyBanner();
        Assert.True(banner.IsDestroyed);

        Assert.True(UM_AdManager.IsInterstitialLoaded());
        ads.ShowInterstitialAd();
        // The interstitial is seen open only after one frame; while it is open time is stopped and
        // music paused.
        Engine.Frame();
        Assert.Equal("interstitial", AdsHost.OpenAd);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Music.isPlaying);
        Host.Do("ad close");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Music.isPlaying);
        // A second after the close an interstitial is loaded again, ready for the next show.
        Engine.Step(1);
        Assert.True(UM_AdManager.IsInterstitialLoaded());

        Assert.True(UM_AdManager.IsRewardedAdLoaded());
        ads.ShowRewardedAd();
        Engine.Frame();
        Assert.Equal("rewarded video", AdsHost.OpenAd);
        Assert.Equal(0f, Time.timeScale);
        Host.Do("ad reward");
        Assert.Contains("rewarded video watched", AdsHost.Log);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Music.isPlaying);
    }

    // Rule: offline nothing loads and no load retries (a show asks again); a load that fails is
    // retried 5 s later, and a failed banner is made again 5 s later.
    [Fact]
    public void AdsLoadNothingOfflineAndRetryAFailedLoadAfterFiveSeconds()
    {
        // The action runs after Game.Reset has made the network reachable, so the game launches
        // offline.
        Game.Start(() => Application.internetReachability = NetworkReachability.NotReachable);
        Game.Claim();
        // Awake, start and load each set the rewarded video's handlers; the manager listens once,
        // so a failed load is retried once.
        Assert.Single(UM_AdManager.OnRewardedAdLoadFail.GetInvocationList(), d => d.Target is AdsManager);
        Assert.False(UM_AdManager.IsInterstitialLoaded());
        Assert.Contains("banner " + AdsHost.Banners[0].id + " failed to load (no network)", AdsHost.Log);
        AdsManager.Instance.ShowInterstitialAd();
        Engine.Frame();
        Assert.Null(AdsHost.OpenAd);

        // Back online, after 10 s a second banner exists, the failed one made again, while the
        // interstitial stays unloaded until a show asks for it and loads it within a second.
        Host.Do("network on");
        Engine.Step(10);
        Assert.Equal(2, AdsHost.Banners.Count);
        Assert.False(UM_AdManager.IsInterstitialLoaded());
        AdsManager.Instance.ShowInterstitialAd();
        Engine.Step(1);
        Assert.True(UM_AdManager.IsInterstitialLoaded());

        // A load that fails (the network lost while loading) is tried again 5 s later.
        AdsManager.Instance.LoadRewardedAd();
        Host.Do("network off");
        Engine.Step(1);
        Assert.False(UM_AdManager.IsRewardedAdLoaded());
        Host.Do("network on");
        Engine.Step(4);
        Assert.False(UM_AdManager.IsRewardedAdLoaded());
        Engine.Step(1.5f);
        Assert.True(UM_AdManager.IsRewardedAdLoaded());
    }

    [Fact]
    public void AnalyticsRecordTheLaunchButtonClicksAndLevelEvents()
    {
        // Ready's launch and first claim already produce the GameLaunch and
        // DailyRewardClaimedDay_1 hits.
        Ready();
        Assert.True(AnalyticsHost.Started);
        Assert.True(Hit("GameInfo", "GameLaunch", "GameStarted"));
        Assert.True(Hit("MainMenu", "ButtonClick", "DailyRewardClaimedDay_1"));
        Host.Click("Settings");
        Assert.True(Hit("MainMenu", "ButtonClick", "Settings"));
        // The second click closes the pop-up, and 0.5 s outlasts the 0.4 s close seen in the
        // settings test.
        Host.Click("Settings");
        Engine.Step(0.5f);
        Die();
        Host.Click("Skip");
        Assert.True(Hit("GamePlay", "ObstacleHit", "LevelNo_1"));
        Assert.Contains(AnalyticsHost.Hits, h => h.Type == "timing" && h.Action == "GamePlaySession" && h.Label == "SessionIn_LevelNo_1");
        Assert.True(Hit("GameOver", "ButtonClick", "Skip"));
    }

    [Fact]
    public void ShareScoreSendsTheScreenshotAndBestScore()
    {
        Ready(() => PlayerPrefs.SetInt("BestScore", 42));
        Host.Click("Share");
        Host.Click("WhatsApp");
        Host.Click("Twitter");
        Host.Click("NativeShare");
        // Shares are recorded in click order, each with a screenshot and a text carrying the
        // preset score.
        Assert.Equal(new[] { "whatsapp", "twitter", "native" }, ShareHost.Shares.Select(s => s.App));
        Assert.All(ShareHost.Shares, s => Assert.NotNull(s.Image));
        Assert.All(ShareHost.Shares, s => Assert.StartsWith("I scored 42 in ", s.Text));
        Assert.All(ShareHost.Shares, s => Assert.Contains(". Can you jump better than me?", s.Text));
        // The label breaks the sentence with a newline that the shared texts lack, since they hold
        // ". Can you" directly.
        Assert.StartsWith("I scored 42 in ", Game.Text("PostText"));
        Assert.EndsWith(".\n Can you jump better than me?", Game.Text("PostText"));
        Assert.Contains("Sharing Score...", AndroidNativeHost.Toasts);
        // The banner is off screen while sharing and returns after a pause and resume.
        GoogleMobileAdBanner banner = AdsHost.Banners[0];
        Assert.False(banner.IsOnScreen);
        Host.Do("pause");
        Host.Do("resume");
        Assert.True(banner.IsOnScreen);

        Host.Click("Facebook");
        Assert.Equal("facebook", ShareHost.Shares.Last().App);
        Assert.False(Game.Panel("ShareScorePopUp").activeSelf);

        // Offline, or without the app, the share stops at a native error pop-up.
        Host.Click("Share");
        Host.Do("network off");
        Host.Click("WhatsApp");
        Assert.Contains("Error!: Please connect to internet to use this feature", AndroidNativeHost.Messages);
        Host.Do("network on");
        ShareHost.InstalledApps.Remove("com.twitter.android");
        Host.Click("Twitter");
        Assert.Contains("Error!: Application not found", AndroidNativeHost.Messages);
        // The count stays 4, so neither failed attempt recorded a share.
        Assert.Equal(4, ShareHost.Shares.Count);
    }

    [Fact]
    public void EscapeAsksToQuitNoStaysYesQuits()
    {
        Ready();
        Host.Do("key escape");
        Assert.Equal("Do you really want to quit?", AndroidNativeHost.Current.Message);
        Host.Do("answer no");
        Assert.False(Application.QuitCalled);
        Assert.True(Game.Panel("MainPanel").activeSelf);
        Host.Do("key escape");
        Assert.False(Host.Do("answer yes")); // the start ends
        Assert.True(Application.QuitCalled);
    }

    // Rule: Escape asks only while the main panel is up, not during a run.
    [Fact]
    public void EscapeDuringARunAsksNothing()
    {
        Ready();
        // The tap starts the run, and during a run Escape opens no dialog and posts no message.
        Host.Do("tap");
        Host.Do("key escape");
        Assert.Null(AndroidNativeHost.Current);
        Assert.Empty(AndroidNativeHost.Messages);
    }
}
