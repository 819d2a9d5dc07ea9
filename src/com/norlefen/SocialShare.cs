using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#if UNITY_ANDROID || UNITY_IOS
using System.IO;
using UnityEngine.SocialPlatforms;
using Facebook.Unity;
using UnityEngine.UI;
#endif

namespace com.norlefen
{
    public class SocialShare : MonoBehaviour
    {
#if UNITY_ANDROID || UNITY_IOS
        private GameManager gameManager;

        private const string androidPlayStoreLink = "https://play.google.com/store/apps/details?id=com.ralvivan.norlefen";
        private const string iOSAppStoreLink = "https://itunes.apple.com/us/app/pet-jump/id0000000000?ls=1&mt=8";

        private GameManager GameManager
        {
            get
            {
                if (gameManager == null)
                {
                    gameManager = GameManager.Instance;
                }
                return gameManager;
            }
        }

        private Texture2D screenShot;

        [SerializeField]
        private Text _postText;

        [SerializeField]
        private GameObject _androidQRCode;

        [SerializeField]
        private GameObject _iosQRCode;

        [SerializeField]
        private Camera[] cameras;

        // Use this for initialization
        void Start()
        {
            FB.Init();
        }

        #region Message Sharing

        private bool isShareRequestRunning;
#pragma warning restore 0618

        /// Method to share Text with Image of Score
        /// 
        public void ShareScoreInWhatsApp()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                GameManager.ShowNativePopUp("Error!", "Please connect to internet to use this feature", "Ok");
                return;
            }
            if (!UM_ShareUtility.IsAppInstalled("com.whatsapp"))
            {
                GameManager.ShowNativePopUp("Error!", "Application not found", "Ok");
                return;
            }
            StartCoroutine(PostScreenshot("WhatsApp"));
        }

        /// Method to share Text with Image of Score
        /// 
        public void ShareScoreInFacebook()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                GameManager.ShowNativePopUp("Error!", "Please connect to internet to use this feature", "Ok");
                return;
            }
            if (!UM_ShareUtility.IsAppInstalled("com.facebook.katana"))
            {
                GameManager.ShowNativePopUp("Error!", "Application not found", "Ok");
                return;
            }
            GUIHandler.Instance.DisableSharePopUps();
            StartCoroutine(PostScreenshot("Facebook"));
        }

        /// Method to share Text with Image of Score
        /// 
        public void ShareScoreInTwitter()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                GameManager.ShowNativePopUp("Error!", "Please connect to internet to use this feature", "Ok");
                return;
            }
            if (!UM_ShareUtility.IsAppInstalled("com.twitter.android"))
            {
                GameManager.ShowNativePopUp("Error!", "Application not found", "Ok");
                return;
            }
            StartCoroutine(PostScreenshot("Twitter"));
        }

        /// Method to share Text with Image of Score
        /// 
        public void NativeShare()
        {
            StartCoroutine(PostScreenshot("Native"));
        }

        /// Takes a screenshot and shares it with the score text through the chosen app.
        /// 
        /// <param name="socialApp">WhatsApp, Facebook, Twitter or Native to choose how the score is shared</param>
        /// <returns>IEnumerator Type</returns>
        private IEnumerator PostScreenshot(string socialApp)
        {
            yield return new WaitForEndOfFrame();
            _postText.text = "I scored " + GameManager.playerData.BestScore + " in Pet Jump.\n Can you jump better than me?";
            TakeScreenShot();

            switch (socialApp)
            {
                case "WhatsApp":
                    UM_ShareUtility.WhatsappShare(GetShareText(), screenShot);
                    break;
                case "Facebook":
                    UM_ShareUtility.FacebookShare("", screenShot);
                    break;
                case "Twitter":
                    UM_ShareUtility.TwitterShare(GetShareText(), screenShot);
                    break;

                case "Native":
                    if (!isShareRequestRunning)
                    {
                        GameManager.ShowToastMessage("Sharing Score...", 2);
                        UM_ShareUtility.ShareMedia("NorleFen", GetShareText(), screenShot);
                        isShareRequestRunning = true;
                        SA.Analytics.Google.Manager.Client.SendEventHit("MainMenu", "ButtonClick", "ShareHighScore", 1, false);
                    }
                    break;

            }
            // The screenshot hid the banner: the app shares show it again at once, the native
            // share when focus comes back.
            if (!isShareRequestRunning) AdsManager.Instance.ShowBanner();
            yield break;
        }

        /// Takes a screenshot.
        /// 
        private void TakeScreenShot()
        {
#pragma warning disable 0618
            if (cameras == null)
            {
                return;
            }

            AdsManager.Instance.HideBanner();
            RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
            RenderTexture.active = rt;
            foreach (var camera in cameras)
            {
                if (camera.enabled)
                {
                    camera.targetTexture = rt;
                    camera.Render();
                    camera.targetTexture = null;
                }
            }
            if (screenShot != null) Destroy(screenShot);
            screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            screenShot.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0, false);
            screenShot.Apply();
            RenderTexture.active = null; //can help avoid errors 
            Destroy(rt);
        }

        #endregion

        void LinkShare()
        {
            UM_ShareUtility.FacebookShare(androidPlayStoreLink, screenShot);
            Destroy(screenShot);
        }

        void PopUpMessageShare()
        {
            UniClipboard.SetText(GetShareText());
            var dialog = AndroidMessage.Create("Message!", "Text copied to clipboard Paste the text in Facebook to share", "Ok");
            dialog.ActionComplete += AndroidMessageCallBack;
        }

        void CallbackUploadImage(IGraphResult result)
        {

        }

        void AndroidMessageCallBack(AndroidDialogResult result)
        {
            UM_ShareUtility.FacebookShare(androidPlayStoreLink, screenShot);
            Destroy(screenShot);

        }

        void IOSMessageCallBack()
        {
            UM_ShareUtility.FacebookShare(iOSAppStoreLink, screenShot);
            Destroy(screenShot);
        }

        string GetShareText()
        {
            string appLink = null;

#if UNITY_EDITOR
            appLink = androidPlayStoreLink;
#elif UNITY_ANDROID
            appLink = androidPlayStoreLink;
#elif UNITY_IOS
            appLink = iOSAppStoreLink;
#endif
            return "I scored " + GameManager.playerData.BestScore + " in Pet Jump. Can you jump better than me?" +
                "\nYou can get the app from here " + appLink;
        }

        private void OnApplicationFocus(bool hasFocus)
        {

            if (hasFocus && isShareRequestRunning)
            {

                isShareRequestRunning = false;
                AdsManager.Instance.ShowBanner();
            }

        }
#endif
    }
}
