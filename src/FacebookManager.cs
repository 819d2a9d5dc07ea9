/*
 * Runs a chained Facebook login on top of the SPFacebook singleton. FbLogIn stores the caller's
 * callbacks and makes sure the SDK is initialised. OnFBInited then logs in if needed, OnFBAuth
 * requests user data, and OnUserDataLoaded packs the user info into a FacebookLoginResponse. Each
 * step subscribes to a static SPFacebook event before triggering the action and unsubscribes as
 * the first thing in its handler, so a handler runs once per trigger. The callbacks live in fields
 * shared by all steps, so a new FbLogIn replaces them for any chain still running.
 */
using EvnoTra.Login;
using SA.Common.Pattern;
using UnityEngine;

/// <summary>
/// Facebook login manager
/// 
/// Call FacebookManager.Instance.FbLogIn(), For login with success and failure callbacks
/// Call FacebookManager.Instance.FbLogout() , For Logout fb user
/// Call FacebookManager.Instance.LoadFbPic(), For loading the profile picture
///  </summary>


#pragma warning disable 0618

public class FacebookManager : MonoBehaviour
{
    #region Local veriable
    /// <summary>
    /// Cleared in OnDestroy so that the next Instance access searches the scene or creates a fresh
    /// object again.
    /// </summary>
    private static FacebookManager _instance;
    System.Action<FacebookLoginResponse> onSuccess;
    System.Action<string> onFailure;
    System.Action<Texture2D> fbProfileLocal;
    #endregion


    #region Local Method
    public static FacebookManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<FacebookManager>();
            }
            if (_instance == null)
            {
                GameObject container = new GameObject("FacebookManager");
                container.AddComponent<FacebookManager>();
                _instance = container.GetComponent<FacebookManager>();
            }
            return _instance;
        }
    }
    #endregion
    #region Public Method
    public void FbLogIn(System.Action<FacebookLoginResponse> _success, System.Action<string> _failure)
    {
        // The callbacks are stored because the results arrive later through event handlers, not as
        // return values.
        onSuccess = _success;
        onFailure = _failure;
        // Check if Facebook SDK is initialized
        if (Singleton<SPFacebook>.Instance.IsInited)
        {
            // When the SDK is already initialised, the init event is skipped and the chain starts
            // at the login check directly.
            OnFBInited();
            Debug.Log("fb instance is inited");
        }
        else
        {
            // Mandatory - Initialize Facebook SDK
            SPFacebook.OnInitCompleteAction += OnFBInited;
            // Completion raises OnInitCompleteAction, which was subscribed just above, and that
            // continues the chain in OnFBInited.
            Singleton<SPFacebook>.Instance.Init();
            Debug.Log("fb instance need to be inited");
        }
    }

    public void LoadFbPic(System.Action<Texture2D> fbProfile)
    {
        // Each call replaces the previous picture callback, so only the latest caller receives the
        // next loaded image.
        fbProfileLocal = fbProfile;
        Singleton<SPFacebook>.Instance.userInfo.LoadProfileImage(FB_ProfileImageSize.Square_256);
        Singleton<SPFacebook>.Instance.userInfo.OnProfileImageLoaded += OnFBProfilePicLoaded_Custom;
    }

    private void OnFBProfilePicLoaded_Custom(FB_UserInfo userInfo)
    {
        // Unsubscribing before delivery stops later profile image loads from calling this handler
        // again.
        Singleton<SPFacebook>.Instance.userInfo.OnProfileImageLoaded -= OnFBProfilePicLoaded_Custom;
        if (fbProfileLocal != null)
        {
            fbProfileLocal(userInfo.GetProfileImage(FB_ProfileImageSize.Square_256));
        }
    }


    // ------------------------------------------------------------------------------
    // STEP 1 - INIT
    // ------------------------------------------------------------------------------
    private void OnFBInited()
    {
        // Removing itself stops later init completions from restarting the login chain.
        SPFacebook.OnInitCompleteAction -= OnFBInited;

        if (Singleton<SPFacebook>.Instance.IsLoggedIn)
        {
            // No auth request was made here, so a null result is passed; OnFBAuth decides success
            // from IsLoggedIn, not from the result.
            OnFBAuth(null);
            Debug.Log("user is already logged in");
        }
        else
        {
            // STEP 2 - AUTHENTIFICATE
            SPFacebook.OnAuthCompleteAction += OnFBAuth;
            Singleton<SPFacebook>.Instance.Login();
            Debug.Log("user needs to be logged in");
        }
    }

    // ------------------------------------------------------------------------------
    // STEP 2 - AUTHENTIFICATE
    // ------------------------------------------------------------------------------
    private void OnFBAuth(FB_Result result)
    {
        SPFacebook.OnAuthCompleteAction -= OnFBAuth;

        // Success is judged by the SDK's logged-in state rather than by the result object.
        if (Singleton<SPFacebook>.Instance.IsLoggedIn)
        {
            //STEP 3 - LOAD USER DATA
            SPFacebook.OnUserDataRequestCompleteAction += OnUserDataLoaded;
            Singleton<SPFacebook>.Instance.LoadUserData();
            Debug.Log("Success to log in");
        }
        else
        {
            Debug.Log("Failed to log in" + "  " + result.Error);
            // Auth failure is reported through SPFacebook.PostCallback and through onFailure.
            FB_PostResult res = new FB_PostResult(string.Empty, "Auth failed");
            Singleton<SPFacebook>.Instance.PostCallback(res);
            // The caller's failure callback receives the fixed text "Auth failed", not the SDK
            // error.
            onFailure("Auth failed");
        }
    }


    // ------------------------------------------------------------------------------
    // STEP 3 - Print User Data
    // ------------------------------------------------------------------------------
    private void OnUserDataLoaded(FB_Result result)
    {
        SPFacebook.OnUserDataRequestCompleteAction -= OnUserDataLoaded;

        // A null Error counts as success, whatever else the result holds.
        if (result.Error == null)
        {
            Debug.Log("succesful login");

            if (onSuccess != null)
            {
                var fbResponse = new FacebookLoginResponse()
                {
                    email = (Singleton<SPFacebook>.Instance.userInfo.Email),
                    id = (Singleton<SPFacebook>.Instance.userInfo.Id),
                    name = (Singleton<SPFacebook>.Instance.userInfo.Name),
                    gender = "" + Singleton<SPFacebook>.Instance.userInfo.Gender,
                    first_name = (Singleton<SPFacebook>.Instance.userInfo.FirstName),
                    last_name = (Singleton<SPFacebook>.Instance.userInfo.LastName)
                };

                // The picture loads asynchronously, so profilepic is only filled in after
                // onSuccess below has already returned. Callers receive the image later through
                // onFacebookProfileLoader.
                LoadFbPic(delegate (Texture2D loadedPic)
                {
                    fbResponse.onFacebookProfileLoader(loadedPic);
                    fbResponse.profilepic = loadedPic;
                });
                // This runs before the profile picture arrives, so the response passed here still
                // has no picture set.
                onSuccess(fbResponse);
            }
        }
        else
        {
            Debug.Log("Opps, user data load failed, something was wrong");
            onFailure("Opps, user data load failed, something was wrong");
        }
    }

    public void FbLogout()
    {
        // Only the SDK session is ended; the stored callbacks stay in place until the next
        // FbLogIn.
        Singleton<SPFacebook>.Instance.Logout();
    }
    #endregion
    void OnDestroy()
    {
        _instance = null;
    }
}
