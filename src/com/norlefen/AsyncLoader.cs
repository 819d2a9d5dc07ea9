namespace com.norlefen
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    /// <summary>
    /// Use to Load Main ASsets and display Main GAME
    /// </summary>
    public class AsyncLoader : MonoBehaviour
    {
        /// <summary>
        /// The progress bar.
        /// </summary>
        [SerializeField]
        private Image _progressBar;

        /// <summary>
        /// The async operation.
        /// </summary>
        public AsyncOperation asyncOperation;

        /// <summary>
        /// The bird object.
        /// </summary>
        [SerializeField]
        private GameObject _birdObject;

        /// <summary>
        /// The bird camera.
        /// </summary>
        [SerializeField]
        private Camera _birdCamera;

        /// <summary>
        /// The animator.
        /// </summary>
        [SerializeField]
        private Animator _animator;

        /// <summary>
        /// The title.
        /// </summary>
        [SerializeField]
        private GameObject _title;

        #region Variables
        // Get the width of the screen
        private float mfWidth;
        // Get the height of the screen
        private float mfHeight;
        // Get the ratio of mfWidth/mfHeight
        private float mfRatio;
        #endregion

        /// <summary>
        /// Awake is called first when the script is loaded and activated when used as component in script
        /// Custom Frame rate is set as 60 and Device with 0.65 and greater aspect ratio is used to customize the camera
        /// </summary>
          private void Awake()
        {
            // Caps the frame rate at 60 FPS.
            Application.targetFrameRate = 60;
            mfWidth = Screen.width;
            mfHeight = Screen.height;
            // Width over height, so a portrait screen of 1080 by 1440 gives 0.75 and one of 1080
            // by 1920 gives 0.5625.
            mfRatio = mfWidth / mfHeight;

            // Device with 0.65 and greater aspect ratio use a narrower field of view
            if (mfRatio >= 0.65f)
            {
                this._birdCamera.fieldOfView = 45f;
            }
        }

        /// <summary>
        /// This function is called when the object becomes enabled and active.
        /// Attached action to callback on sceneLoaded 
        /// </summary>
        private void OnEnable()
        {
            // The handler is never removed, so it stays attached until this object is destroyed.
            SceneManager.sceneLoaded += this.OnSceneLoadedHandler;
        }

        /// <summary>
        /// Start is called just before any of the Update methods is called the first time.
        /// Loads Main scene as additive
        /// </summary>
        /// <returns>IEnumerator</returns>
        private IEnumerator Start()
        {
            // A zero wait puts the load one frame after Start.
            yield return new WaitForSecondsRealtime(0f);
            // Main is loaded additively, so the splash scene stays visible until it is unloaded
            // later.
            this.asyncOperation = SceneManager.LoadSceneAsync("Main", LoadSceneMode.Additive);
        }

        /// <summary>
        /// Get the name of the scene on SceneLoaded callback 
        /// </summary>
        /// <param name="scene">Scene.</param>
        /// <param name="mode">Mode.</param>
        private void OnSceneLoadedHandler(Scene scene, LoadSceneMode mode)
        {
            if (scene.name == "Main")
            {
                // Main must be the active scene, because DestroyObjects checks for it before
                // tearing down the splash.
                SceneManager.SetActiveScene(SceneManager.GetSceneByName("Main"));
                this._progressBar.transform.parent.gameObject.SetActive(true);
                this.StartCoroutine(PlayAnimation());
                this.StartCoroutine(UnloadSplashScene());
            }
        }

        /// <summary>
        /// Playanimation after the splash scen is activated and going to set as active scene
        /// Slides the object to the right after 0.85 seconds of duration
        /// Invokes the LeanTween library for smooth transisition
        /// Call the DestroyObject method after the full function is done 
        /// </summary>
        /// <returns>IEnumerator</returns>
        IEnumerator PlayAnimation()
        {
            yield return new WaitForSecondsRealtime(0.85f);
            // Uses real time and ignores timeScale, so the splash plays even when time is stopped.
            LeanTween.moveLocalX(this._birdObject, this._birdObject.transform.position.x + 13f, 4f).setIgnoreTimeScale(true);
            this.ChangeYPosition();
            yield return new WaitForSecondsRealtime(0.75f);
            // Fills the bar from 0 to 1 over 2.5 seconds, and then the splash objects are torn
            // down.
            LeanTween.value(this._progressBar.gameObject, this.UpdateValueOnCallBack, 0, 1, 2.5f).setIgnoreTimeScale(true).setOnComplete(() =>
            {
                this.StartCoroutine("DestroyObjects");
            });
        }
        
        /// <summary>
        /// Gives small flickering of the player before playing the game
        /// </summary>
        private void ChangeYPosition()
        {
            // Moves down 1.1 and back up, each in 0.5 seconds, and repeats until the object is
            // destroyed.
            LeanTween.moveLocalY(this._birdObject, this._birdObject.transform.position.y - 1.1f, 0.5f).setIgnoreTimeScale(true).setLoopType(LeanTweenType.once).setOnComplete(() =>
            {
                LeanTween.moveLocalY(this._birdObject, this._birdObject.transform.position.y + 1.1f, 0.5f).setIgnoreTimeScale(true).setLoopType(LeanTweenType.once).setOnComplete(() =>
                {
                    this.ChangeYPosition();
                });
            });
        }

        /// <summary>
        /// Update the progressbar value during the scene load and active
        /// </summary>
        /// <param name="value">Value.</param>
        private void UpdateValueOnCallBack(float value)
        {
            this._progressBar.fillAmount = value;
        }
        /// <summary>
        /// To Unload the splash scene after the displaying the animation
        /// </summary>
        /// <returns>IEnumerator</returns>
        private IEnumerator UnloadSplashScene()
        {
            // The unload waits 0.5 seconds so Main can become active first.
            yield return new WaitForSecondsRealtime(0.5f);
            SceneManager.UnloadSceneAsync("Splash");

        }

        /// <summary>
        /// Destroys the object after the animation is completed
        /// set AudioListener volume as 1f
        /// </summary>
        /// <returns>IEnumerator</returns>
        IEnumerator DestroyObjects()
        {
            yield return new WaitForSecondsRealtime(1.0f);
            if (SceneManager.GetActiveScene().name == "Main")
            {
                // Game services only connect on a mobile or local network, and are skipped if an
                // earlier sign-in was cancelled.
                if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
                {
                    if (PlayerPrefs.GetString("GoogleSignIn")!="Cancelled")
                        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Connect();
                }
               

                // Restores full listener volume before the splash objects are removed.
                AudioListener.volume = 1f;
                Destroy(this._birdObject.transform.parent.gameObject);
                Destroy(this.gameObject);
            }
            else
            {
                // Starts again until Main is active, with a 1 second wait between tries.
                this.StartCoroutine("DestroyObjects");
            }
        }
    }

}
