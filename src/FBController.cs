/*
 * Wraps the Facebook Unity SDK for an object that persists across scenes: it initializes the SDK
 * on Awake, logs the player in with read permissions, fetches the profile name and shares the
 * score. After a successful login, AuthCallback schedules ScoreShareFB, which asks for publish
 * permission. PublishActionCallBack then starts TakeScreenshot, which captures the screen and
 * posts it with a score message to the Graph API photo endpoint. ShareScoreCallBack reports the
 * outcome through GameManager toasts. The serializable classes before FBController mirror a paged
 * Graph API response: a data list, paging cursors and a summary count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using Facebook.MiniJSON;
using UnityEngine.UI;
using Singleton;
using com.norlefen;


/// <summary>
/// Picture details as nested in a Graph API user entry; the public field names match the JSON keys
/// so Unity's field-name serialization can fill them.
/// </summary>
[Serializable]
public class FBData
{
    public int height;
    public bool is_silhouette;
    public string url;
    public int width;
}

[Serializable]
public class Picture
{
    public FBData data;
}

[Serializable]
public class Datum
{
    public string id;
    public string first_name;
    public Picture picture;
}

[Serializable]
public class Cursors
{
    public string before;
    public string after;
}

[Serializable]
public class Paging
{
    public Cursors cursors;
}

[Serializable]
public class Summary
{
    public int total_count;
}

/// <summary>
/// Top level of a paged response: the entries, the cursors for fetching neighbouring pages, and the
/// total count.
/// </summary>
[Serializable]
public class FBResponseData
{
    public List<Datum> data;
    public Paging paging;
    public Summary summary;

}


public class FBController : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance across scene loads: only the first FBController to
    /// wake marks its object DontDestroyOnLoad, while later instances still run InitFB.
    /// </summary>
    private static bool created = false;

    /// <summary>
    /// Set from the current access token after a successful login; fbname is filled later by
    /// HandleResult2.
    /// </summary>
    public string fbAccessToken;
    public string fbname;
    /// <summary>
    /// Loaded in ScoreShareFB and released in ShareScoreCallBack through Resources.UnloadAsset.
    /// </summary>
    private Texture2D shareImage;

    private void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        InitFB();
    }


    // Use this for initialization
    public void InitFB()
    {
        // FB.Init runs only while the SDK is uninitialized, so a second Awake, for example from
        // another instance, does nothing here.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, null);
        }
    }

    private void InitCallback()
    {
        Debug.Log("FB is initialized...");
    }


    public void LoginFacebook()
    {
        // A login request made before initialization has finished is silently ignored.
        if (FB.IsInitialized)
        {
            Debug.Log("Login in to facebook....");
            var perms = new List<string>() { "public_profile", "email", "user_friends" };
            FB.LogInWithReadPermissions(perms, AuthCallback);
        }
    }

    public void LogoutFacebook()
    {
        FB.LogOut();
    }

    private void AuthCallback(ILoginResult result)
    {
        if (result == null)
        {
            Debug.Log("Null Response");
            return;
        }

        // Outcomes are checked in order: error, then cancel, then a non-empty raw result. Only the
        // success branch stores the token and asks the Graph API for the name, which HandleResult2
        // handles.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error -  " + result.Error);
            GenericSingleton<GameManager>.Instance.ShowToastMessage("Error! Authentication Failed", 3);
            GenericSingleton<GameManager>.Instance.ShowNativePopUp("Error!", "Login failed", "Ok");
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled -  " + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success -  " + result.RawResult);
            fbAccessToken = AccessToken.CurrentAccessToken.TokenString;
            Debug.Log("fbAccessToken received");

            FB.API("/me?fields=name", HttpMethod.GET, HandleResult2, new Dictionary<string, string>());
        }
        else
        {
            Debug.Log("Empty Response");
        }

        // Checked apart from the branches above, so any path that leaves the SDK logged in shows
        // the toast and schedules ScoreShareFB a quarter second later. Invoke finds the method by
        // its string name, so renaming ScoreShareFB breaks this without a compile error.
        if (FB.IsLoggedIn)
        {
            AccessToken aToken = AccessToken.CurrentAccessToken;
            GenericSingleton<GameManager>.Instance.ShowToastMessage("Facebook LogIn Success", 3);
            Debug.Log(aToken.ToString());
            Invoke("ScoreShareFB", 0.25f);
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    protected void HandleResult2(IResult result)
    {
        Debug.Log("HandleResult2");

        if (result == null)
        {
            Debug.Log("Null Response");
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error Response:\n" + result.Error);
        }
       
        else if(!FB.IsLoggedIn)
        {
            Debug.Log("Login cancelled by Player");
        }
        else
        {
            try
            {
                // Concatenating with string.Empty turns the object value into a string. If
                // ResultDictionary lacks the key, the raw JSON is parsed with MiniJSON and the
                // name is read from that dictionary instead.
                fbname = string.Empty + result.ResultDictionary["name"];
            }
            catch (KeyNotFoundException ex)
            {
                Debug.Log("KeyNotFoundException found : " + ex.ToString());
                var dict = Json.Deserialize(result.RawResult) as IDictionary;

                fbname = string.Empty + dict["name"];
            }

            Debug.Log("your name is: " + fbname);
        }
        Debug.Log(result.ToString());
    }


    /// <summary>
    /// Opens the SDK app request dialog with a fixed title and message. Null permissions and
    /// filters leave the choice of recipients to the dialog, and AppRequestCallback receives the
    /// outcome.
    /// </summary>
    public void RequestChallenge()
    {
        List<string> perms = null;

        string myAppLink = string.Empty;
        string requestMessage = "Play Bharata Wars with me!";
        string dialogTitle = "Check it out.";

        FB.AppRequest(
            dialogTitle,
            perms,
            null,
            null,
            null,
            myAppLink,
            requestMessage,
            AppRequestCallback
        );
    }

    private void AppRequestCallback(IAppRequestResult result)
    {
        Debug.Log("AppRequestCallback");
        // Only a null Error counts as success here. The result dictionary is then probed for a
        // cancelled key first and a request key second; if neither key is present, nothing more is
        // logged.
        if (result.Error != null)
        {
            Debug.LogError(result.Error);

            return;
        }

        Debug.Log(result.RawResult);
        object obj;
        if (result.ResultDictionary.TryGetValue("cancelled", out obj))
        {
            Debug.Log("Request cancelled");
        }
        else if (result.ResultDictionary.TryGetValue("request", out obj))
        {
            Debug.Log("Request sent");
        }
    }


    /// <summary>
    /// Opens the SDK feed share with a fixed image link and a fixed score caption; FeedCallback
    /// ignores the result.
    /// </summary>
    public void FeedShare()
    {
        Uri image = new Uri("http://visualbi.com/image-uri-in-sap-design-studio/");
        FB.FeedShare(
            string.Empty,
            image,
            "your score: 200",
            string.Empty,
            string.Empty,
            null,
            string.Empty,
            FeedCallback);
    }

    public static void FeedCallback(IShareResult result)
    {

    }

    /// <summary>
    /// Entry point of the share flow. When logged in, it asks for publish permission and continues
    /// in PublishActionCallBack. Otherwise it starts a read-permission login, whose AuthCallback
    /// schedules ScoreShareFB again once logged in.
    /// </summary>
    public void ScoreShareFB()
    {
        shareImage = Resources.Load<Texture2D>("ShareImage");

        if (FB.IsLoggedIn)
        {
            Debug.Log("FacebookLogginIn");
            GenericSingleton<GameManager>.Instance.ShowToastMessage("Facebook is logged in", 2);
            var perms = new List<string>() { "publish_actions" };
            FB.LogInWithPublishPermissions(perms, PublishActionCallBack);
        }
        else
        {
            GenericSingleton<GameManager>.Instance.ShowToastMessage("Facebook is not logged in", 2);
            var perms = new List<string>() { "public_profile", "email", "user_friends" };
            FB.LogInWithReadPermissions(perms, AuthCallback);
        }
    }

    void PublishActionCallBack(IResult result)
    {
        Debug.Log("shareScoreCallBack "+result);
        if (result == null)
        {
            Debug.Log("Null Response\n");
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error - Check log for details");
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled - Check log for details");
            Debug.Log("Cancelled Response:\n" + result.RawResult);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success - Check log for details");
            Debug.Log("Success Response:\n" + result.RawResult);
            GenericSingleton<GameManager>.Instance.ShowToastMessage("Sharing app text to Facebook", 2);
            StartCoroutine(TakeScreenshot());
        }
        else
        {
            Debug.Log("Empty Response\n");
        }
    }

    void ShareScoreCallBack(IResult result)
    {
        // Unloaded first, so the texture loaded in ScoreShareFB is released whatever the share
        // outcome, including a null result.
        Resources.UnloadAsset(shareImage);

        Debug.Log("shareScoreCallBack "+result);
        if (result == null)
        {
            Debug.Log("Null Response\n");
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error - Check log for details");
            Debug.Log("Error Response:\n" + result.Error);
            GenericSingleton<GameManager>.Instance.ShowToastMessage("Error! Sharing Failed", 3);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled - Check log for details");
            Debug.Log("Cancelled Response:\n" + result.RawResult);
            GenericSingleton<GameManager>.Instance.ShowToastMessage("Error! Sharing Cancelled", 3);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success - Check log for details");
            Debug.Log("Success Response:\n" + result.RawResult);
            GenericSingleton<GameManager>.Instance.ShowToastMessage("Sharing Success", 3);
        }
        else
        {
            Debug.Log("Empty Response\n");
        }
    }

    IEnumerator TakeScreenshot()
    {
        // Waits until rendering of the current frame is finished, so that ReadPixels copies a
        // complete frame rather than a partly drawn one.
        yield return new WaitForEndOfFrame();

        var width = Screen.width;
        var height = Screen.height;
        // RGB24 with no mipmaps. ReadPixels copies the full screen rectangle into the texture at
        // 0,0, and Apply commits the pixels before PNG encoding.
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        byte[] screenshot = tex.EncodeToPNG();
        // The PNG bytes are already held in screenshot, so the texture is destroyed here to free
        // its memory before the upload.
        Destroy(tex);

        var wwwForm = new WWWForm();
        // Multipart form: the image field carries the PNG, and the message field carries the
        // caption with the player's best score read from GameManager.
        wwwForm.AddBinaryData("image", screenshot, "InteractiveConsole.png");

        string appid = "https://play.google.com/store/apps/details?id=com.ralvivan.norlefen";

        wwwForm.AddField("message", "I scored "+GenericSingleton<GameManager>.Instance.playerData.BestScore+" in Pet Jump. Can you jump better than me?\nYou can get the app from here "+appid);

        // Posting the form to me/photos uploads the photo to the logged-in user's account;
        // ShareScoreCallBack receives the result.
        FB.API("me/photos", HttpMethod.POST, ShareScoreCallBack, wwwForm);
       
    }
}
