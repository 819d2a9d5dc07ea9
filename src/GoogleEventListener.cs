/*
 * Receives Google login results from native code as string messages and turns them into
 * IOSLoginCallback objects that are passed to LoginCallback. The message "ERROR" or a call to
 * OnSignInError produces a failed result. Any other message is split on commas into id, profile
 * name, given name, email and token. The id, profile name and email are also kept in public
 * fields.
 */
using UnityEngine;

/// <summary>
/// Google login callback listener, receives the result from native code
///  </summary>
public class GoogleEventListener : MonoBehaviour
{
    #region class Local Var
    [HideInInspector]
    public string userID;
    [HideInInspector]
    public string profileName;
    [HideInInspector]
    public string email;
    public LoginCallbackDelegate LoginCallback;
    public delegate void LoginCallbackDelegate(IOSLoginCallback iosCallbackObj);

    /// <summary>
    /// Carries one login outcome to subscribers; the constructor that takes only the success flag
    /// leaves every string field null.
    /// </summary>
    public class IOSLoginCallback
    {
        //"UserID, ProfileName, GivenName, EmailId, AccessToken";
        public bool isLoginSuccess;
        public string userId;
        public string profileName;
        public string givenName;
        public string emailId;
        public string accessToken;

        public IOSLoginCallback(bool isLoginSuccess, string userId, string profileName, string givenName, string emailId, string accessToken)
        {
            this.isLoginSuccess = isLoginSuccess;
            this.userId = userId;
            this.profileName = profileName;
            this.givenName = givenName;
            this.emailId = emailId;
            this.accessToken = accessToken;
        }
        public IOSLoginCallback(bool isLoginSuccess)
        {
            this.isLoginSuccess = isLoginSuccess;
        }
        public IOSLoginCallback()
        {
        }
    }
    #endregion
    #region class callback constructor
    public void OnMessageReceived(string message)
    {
        Debug.Log("Native message received");

        // Only the exact text "ERROR" counts as a failure; other text is parsed as user data.
        if (message.Equals("ERROR"))
        {
            if (this.LoginCallback != null)
                this.LoginCallback(new IOSLoginCallback(false));
        }

        else
        {
            // At least five comma-separated parts are needed, or indexing throws. For example,
            // "id1,Full,Given,mail,tok" yields userID "id1" and accessToken "tok". A comma inside
            // any value shifts every later field by one.
            string[] fields = message.Split(',');
            userID = fields[0];
            profileName = fields[1];
            var givenName = fields[2];
            email = fields[3];
            var accessToken = fields[4];

            Debug.Log("User ID " + userID);
            Debug.Log("Profile Name " + profileName);
            Debug.Log("Given Name " + givenName);
            Debug.Log("Email " + email);
            // With no subscriber attached, the parsed data is only stored in the public fields and
            // logged.
            if (this.LoginCallback != null)
                this.LoginCallback(new IOSLoginCallback(true, userID, profileName, givenName, email, accessToken));
        }

    }

    public void OnSignInError()
    {
        Debug.Log("OnSignInError : ");
        if (this.LoginCallback != null)
            this.LoginCallback(new IOSLoginCallback(false));
    }

    /// <summary>
    /// Sign-out is only logged; the stored fields and LoginCallback are left unchanged.
    /// </summary>
    public void OnSignOut(string message)
    {
        Debug.Log("OnSignOut : " + message);
    }
    #endregion
}
