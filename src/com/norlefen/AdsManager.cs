namespace com.norlefen
{
    using UnityEngine;

    /// <summary>
    /// The manager class for handling Ads (Banner, Interstitial & Rewarded)
    /// </summary>
    public class AdsManager : Singleton.GenericSingleton<AdsManager>
    {
        /// <summary>
        /// The banner options that we can customize from the script with position, setOnLoad and setOnFailedToLoad functionalities
        /// </summary>
       private GoogleMobileAdBanner banner;

       /// <summary>
       /// Holds the id of the banner made by CreateAdBanner; all Show, Hide, Refresh and Destroy
       /// calls go through it, so it must be set before they can reach a banner.
       /// </summary>
       private int bannerId;

        #region Unity Callbacks

        /// <summary>
        /// Awake is called when the script instance is being loaded.
        /// Attaches the interstitial and rewarded ad actions.
        /// </summary>
        protected override void Awake()
        {
            // The base singleton setup runs first, so the handlers below attach only after this
            // instance is established.
            base.Awake();
            // Handlers attach here and again in Start and in every load, so each successful attach
            // adds another subscription to the same delegate.
            this.InitializeInterestitialActions();
            this.InitializeRewardedAdActions();
        }

         /// <summary>
        /// This function is called when the object becomes enabled and active.
        /// Attached the actions for Interstitial and Rewarded ad events.
        /// </summary>
        private void OnEnable()
        {
            // These pause and resume handlers live only while the object is enabled, so an ad
            // opened while it is disabled leaves the game running.
            GoogleMobileAd.OnInterstitialOpened += this.GoogleMobileAd_OnInterstitialOpened;
            GoogleMobileAd.OnInterstitialClosed += this.GoogleMobileAd_OnInterstitialClosed;
            GoogleMobileAd.OnRewardedVideoAdOpened += this.GoogleMobileAd_OnRewardedVideoAdOpened;
            GoogleMobileAd.OnRewardedVideoAdClosed += this.GoogleMobileAd_OnRewardedVideoAdClosed;
        }

        /// <summary>
        /// This function is called when the behavior becomes disabled or inactive.
        /// Detached the actions for Interstitial and Rewarded ad events.
        /// </summary>
        private void OnDisable()
        {
            GoogleMobileAd.OnInterstitialOpened -= this.GoogleMobileAd_OnInterstitialOpened;
            GoogleMobileAd.OnInterstitialClosed -= this.GoogleMobileAd_OnInterstitialClosed;
            GoogleMobileAd.OnRewardedVideoAdOpened -= this.GoogleMobileAd_OnRewardedVideoAdOpened;
            GoogleMobileAd.OnRewardedVideoAdClosed -= this.GoogleMobileAd_OnRewardedVideoAdClosed;
        }

        /// <summary>
        /// Start is called just before any of the Update methods is called the first time
        /// AdManager Initialization is called and the Ad binders are created to load the Ad data
        /// Calls the action OnBannerLoadedAction to callback when the Banner got loaded 
        /// Invokes refreshBanner method in every 60 seconds 
        /// </summary>
        private void Start()
        {
            // The ad manager must be initialised before any start, load or banner call below.
            UM_AdManager.Init();

            // Each ad type is started before it is loaded, and every load attaches its handlers
            // first.
            this.StartInterstitialAd();
            this.LoadInterstitialAd();
            
            this.StartRewardedAd();
            this.LoadRewardedAd();

            // CreateAdBanner attaches the load and fail handlers to each banner it makes; it may
            // leave banner null, and then only the timed refresh acts on the banner.
            this.CreateAdBanner();

            // Refreshes the banner every 60 seconds of real time, with the first call at 60
            // seconds; InvokeRepeating keeps running while timeScale is 0.
            this.InvokeRepeating("RefreshBanner", 60.0f, 60.0f);
        }
        #endregion
        #region Interstitial And Rewarded Ad Actions

        /// <summary>
        /// GoogleMobileAd callback implemented for ad opened
        /// </summary>
        private void GoogleMobileAd_OnRewardedVideoAdOpened()
        {
            this.PauseUnityForAds();
        }
        /// <summary>
        /// GoogleMobileAd callback implemented for ad closed
        /// </summary>
        private void GoogleMobileAd_OnRewardedVideoAdClosed()
        {
            this.ResumeUnityAfterAds();
        }
        /// <summary>
        /// GoogleMobileAd callback implemented for ad opened
        /// </summary>
        private void GoogleMobileAd_OnInterstitialOpened()
        {
            this.PauseUnityForAds();
        }
        /// <summary>
        /// GoogleMobileAd callback implemented for ad closed
        /// </summary>
        private void GoogleMobileAd_OnInterstitialClosed()
        {
            this.ResumeUnityAfterAds();
        }
        #endregion
        #region Methods to for Ad handling

        /// <summary>
        /// Stopping time also freezes tweens and physics that use scaled time; sounds are paused
        /// separately because timeScale does not stop audio.
        /// </summary>
        private void PauseUnityForAds()
        {
            // The opened and closed pair must balance, because resume always sets the scale back
            // to 1 whatever it was before the ad.
            Time.timeScale = 0;

            AudioManager.Instance.PauseAllSounds();
        }
        private void ResumeUnityAfterAds()
        {
            Time.timeScale = 1;

            AudioManager.Instance.ResumeAllSounds();
        }
        #endregion
        #region Create & Methods to handle Banner Ad 
        /// <summary>
        /// Creates the ad banner. Use the constants to specify the location where you want the ad banner
        /// GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER) - used for creating a banner on Botton Center of screen
        /// </summary>
        private void CreateAdBanner()
        {
            // A smart banner fixed at the bottom centre of the screen.
            this.banner = GoogleMobileAd.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
            if (this.banner != null)
            {
                this.bannerId = this.banner.id;
                this.banner.ShowOnLoad = true;
                this.banner.OnLoadedAction += this.OnBannerLoadedAction;
                this.banner.OnFailedLoadingAction += this.OnBannerFailedToLoadAction;
            }
        }
        /// <summary>
        /// Shows the banner.
        /// </summary>
        public void ShowBanner()
        {
            UM_AdManager.ShowBanner(this.bannerId);
        }

        /// <summary>
        /// Hides the banner.
        /// </summary>
        public void HideBanner()
        {
            UM_AdManager.HideBanner(this.bannerId);
        }

        /// <summary>
        /// Refreshes the banner.
        /// </summary>
        public void RefreshBanner()
        {
            // Shows the banner again if it was hidden, so a refresh never leaves it off screen.
            if (!UM_AdManager.IsBannerOnScreen(this.bannerId))
            {
                UM_AdManager.ShowBanner(this.bannerId);
            }

            UM_AdManager.RefreshBanner(this.bannerId);
        }

        /// <summary>
        /// Calls the DestroyBanner methot for aved banner to destroy
        /// </summary>
        public void DestroyBanner()
        {
            UM_AdManager.DestroyBanner(this.bannerId);
        }

        /// <summary>
        /// Detach the action for loaded & show the loaded banner
        /// </summary>
        /// <param name="banner">Banner.</param>
        private void OnBannerLoadedAction(GoogleMobileAdBanner banner)
        {
            Debug.Log("OnBannerLoaded_" + banner.id);
            // The handler is removed before showing, so a later load of the same banner does not
            // show it twice.
            banner.OnLoadedAction -= this.OnBannerLoadedAction;
            banner.Show();
        }

        /// <summary>
        /// Detaches the action of failed to load banner and creates the banner again after 5 seconds
        /// </summary>
        /// <param name="banner">Banner.</param>
        private void OnBannerFailedToLoadAction(GoogleMobileAdBanner banner)
        {
            Debug.Log("OnBannerFailedToLoaded_" + banner.id);
            banner.OnFailedLoadingAction -= this.OnBannerFailedToLoadAction;
            // A new banner with its own load and fail handlers is made after 5 seconds.
            this.Invoke("CreateAdBanner", 5.0f);
        }
        #endregion
        #region Interstitial Ad Actions & Methods 

        /// <summary>
        /// Initializes the interestitial actions.
        /// </summary>
        private void InitializeInterestitialActions()
        {
            // The library's interstitial actions are cleared first, so only the three handlers
            // below stay attached.
            UM_AdManager.ResetInterestitialActions();
            UM_AdManager.OnInterstitialLoaded += this.HandleOnInterstitialLoaded;
            UM_AdManager.OnInterstitialLoadFail += this.HandleOnInterstitialLoadFail;
            UM_AdManager.OnInterstitialClosed += this.HandleOnInterstitialClosed;
        }

        /// <summary>
        /// Handles the on interstitial.
        /// </summary>
        private void HandleOnInterstitialClosed()
        {
            // Once the interstitial closes, the next one is loaded at once, so one is ready for
            // the next show.
            UM_AdManager.OnInterstitialClosed -= this.HandleOnInterstitialClosed;
            this.LoadInterstitialAd();
        }

        /// <summary>
        /// Handles the on interstitial.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        private void HandleOnInterstitialLoadFail(int errorCode)
        {
            // All three handlers are dropped and the load is retried after 5 seconds;
            // LoadInterstitialAd then attaches them again.
            UM_AdManager.OnInterstitialLoaded -= this.HandleOnInterstitialLoaded;
            UM_AdManager.OnInterstitialLoadFail -= this.HandleOnInterstitialLoadFail;
            UM_AdManager.OnInterstitialClosed -= this.HandleOnInterstitialClosed;
            this.Invoke("LoadInterstitialAd", 5.0f);
        }

        /// <summary>
        /// Handles the on interstitial loaded.
        /// </summary>
        private void HandleOnInterstitialLoaded()
        {
            // The closed handler stays attached, so the reload after closing still runs.
            UM_AdManager.OnInterstitialLoaded -= this.HandleOnInterstitialLoaded;
            UM_AdManager.OnInterstitialLoadFail -= this.HandleOnInterstitialLoadFail;
        }

        /// <summary>
        /// Starts the interstitial ad.
        /// </summary>
        public void StartInterstitialAd()
        {
            this.InitializeInterestitialActions();
            UM_AdManager.StartInterstitialAd();
        }

        /// <summary>
        /// Loads the interstitial ad.
        /// </summary>
        public void LoadInterstitialAd()
        {
            this.InitializeInterestitialActions();

            // Loading is skipped with no network, and no retry is scheduled in that case.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                UM_AdManager.LoadInterstitialAd();
            }
        }
        /// <summary>
        /// Checks the Interstitial Ad is loaded, if not loaded calls the load method 
        /// </summary>
        public void ShowInterstitialAd()
        {
            // When nothing is loaded, no ad is shown on this call and a load is requested for the
            // next one.
            if (UM_AdManager.IsInterstitialLoaded())
            {
                UM_AdManager.ShowInterstitialAd();
            }
            else
            {
                this.LoadInterstitialAd();
            }
        }
        #endregion
        #region Rewarded Ad Actions and Methods 

        /// <summary>
        /// Initializes the Rewarded Ad actions.
        /// </summary>
        private void InitializeRewardedAdActions()
        {
            // Each handler is removed before it is added, so repeated calls keep one subscription
            // each; other listeners of these actions stay attached.
            UM_AdManager.OnRewardedAdLoaded -= this.HandleOnRewardedAdLoaded;
            UM_AdManager.OnRewardedAdLoadFail -= this.HandleOnRewardedAdLoadFail;
            UM_AdManager.OnRewardedAdOpened -= this.HandleOnRewardedAdOpened;
            UM_AdManager.OnRewardedAdClosed -= this.HandleOnRewardedAdClosed;
            UM_AdManager.OnRewardedAdWatched -= this.HandleOnRewarded;
            UM_AdManager.OnRewardedAdLoaded += this.HandleOnRewardedAdLoaded;
            UM_AdManager.OnRewardedAdLoadFail += this.HandleOnRewardedAdLoadFail;
            UM_AdManager.OnRewardedAdOpened += this.HandleOnRewardedAdOpened;
            UM_AdManager.OnRewardedAdClosed += this.HandleOnRewardedAdClosed;
            UM_AdManager.OnRewardedAdWatched += this.HandleOnRewarded;
        }

        /// <summary>
        /// Handles the on rewarded.
        /// </summary>
        /// <param name="item">Item.</param>
        /// <param name="id">Identifier.</param>
        private void HandleOnRewarded(string item, int id)
        {
            UM_AdManager.OnRewardedAdWatched -= this.HandleOnRewarded;
        }

        /// <summary>
        /// Handles the on rewarded ad opened.
        /// </summary>
        private void HandleOnRewardedAdOpened()
        {
            UM_AdManager.OnRewardedAdOpened -= this.HandleOnRewardedAdOpened;
        }

        /// <summary>
        /// Handles the on rewarded ad closed.
        /// </summary>
        private void HandleOnRewardedAdClosed()
        {
            UM_AdManager.OnRewardedAdClosed -= this.HandleOnRewardedAdClosed;
        }

        /// <summary>
        /// Handles the on rewarded ad failed.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        private void HandleOnRewardedAdLoadFail(int errorCode)
        {
            UM_AdManager.OnRewardedAdLoaded -= this.HandleOnRewardedAdLoaded;
            UM_AdManager.OnRewardedAdLoadFail -= this.HandleOnRewardedAdLoadFail;
            UM_AdManager.OnRewardedAdClosed -= this.HandleOnRewardedAdClosed;
            // The load is retried after 5 seconds; LoadRewardedAd attaches the handlers again.
            this.Invoke("LoadRewardedAd", 5.0f);
        }

        /// <summary>
        /// Handles the on rewarded ad loaded.
        /// </summary>
        private void HandleOnRewardedAdLoaded()
        {
            UM_AdManager.OnRewardedAdLoaded -= this.HandleOnRewardedAdLoaded;
            UM_AdManager.OnRewardedAdLoadFail -= this.HandleOnRewardedAdLoadFail;
        }

        /// <summary>
        /// Starts the rewarded ad.
        /// </summary>
        public void StartRewardedAd()
        {
            this.InitializeRewardedAdActions();
            UM_AdManager.StartRewardedAd();
        }

        /// <summary>
        /// Loads the rewarded ad.
        /// </summary>
        public void LoadRewardedAd()
        {
            this.InitializeRewardedAdActions();

            // Loading is skipped with no network, and no retry is scheduled in that case.
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                UM_AdManager.LoadRewardedAd();
            }
        }

        /// <summary>
        /// Checks IsRewardedAdLoaded and calls ad loading
        /// </summary>
        public void ShowRewardedAd()
        {
            // When nothing is loaded, no ad is shown on this call and a load is requested for the
            // next one.
            if (UM_AdManager.IsRewardedAdLoaded())
            {
                UM_AdManager.ShowRewardedAd();                
            }
            else
            {
                this.LoadRewardedAd();
            }
        }
        #endregion
    }
}
