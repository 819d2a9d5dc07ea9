// Stand-in for Stan's Assets Android Native Google Play sign-in: lets the game's code run here; not the real Google Play services.
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Pattern;

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_CONNECTING, STATE_CONNECTED, STATE_DISCONNECTED }

public enum GP_ConnectionResultCode { SUCCESS, SIGN_IN_REQUIRED, NETWORK_ERROR }

public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code;

    public bool IsSuccess
    {
        get { return code == GP_ConnectionResultCode.SUCCESS; }
    }
}

public class GooglePlayerTemplate
{
    public string playerId;
    public string name;
    public Texture2D icon;
}

// Connects only the account that the host set in GooglePlayHost.Account, a few frames after Connect.
public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
    public static event Action ActionPlayerConnected = delegate { };
    public static event Action ActionPlayerDisconnected = delegate { };
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

    public static GPConnectionState State { get; internal set; }

    public void Connect()
    {
        if (State == GPConnectionState.STATE_CONNECTED || State == GPConnectionState.STATE_CONNECTING) return;
        State = GPConnectionState.STATE_CONNECTING;
        Debug.Log("[GooglePlay] signing in...");
        // Sign-in here always ends after a fixed StansAssetsHost.Delay frames, and its outcome
        // comes only from internet reachability and GooglePlayHost.Account; the real plug-in waits
        // on the device's Google Play services.
        StansClock.Later(StansAssetsHost.Delay, Finish);
    }

    private static void Finish()
    {
        if (State != GPConnectionState.STATE_CONNECTING) return;
        GooglePlayAccount account = GooglePlayHost.Account;
        GooglePlayConnectionResult result = new GooglePlayConnectionResult();
        if (Application.internetReachability == NetworkReachability.NotReachable)
            result.code = GP_ConnectionResultCode.NETWORK_ERROR;
        else if (account == null)
            result.code = GP_ConnectionResultCode.SIGN_IN_REQUIRED;
        if (!result.IsSuccess)
        {
            State = GPConnectionState.STATE_DISCONNECTED;
            Debug.LogError("[GooglePlay] sign-in failed: " + result.code);
            ActionConnectionResultReceived(result);
            return;
        }
        GooglePlayManager manager = GooglePlayManager.Instance;
        manager.player = new GooglePlayerTemplate { playerId = account.Id, name = account.Name };
        manager.currentAccount = account.Email;
        manager.deviceGoogleAccountList = new List<string> { account.Email };
        State = GPConnectionState.STATE_CONNECTED;
        Debug.Log("[GooglePlay] signed in as " + account.Name + " <" + account.Email + ">");
        ActionConnectionResultReceived(result);
        ActionPlayerConnected();
    }
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
    public static event Action<string> ActionOAuthTokenLoaded = delegate { };
    public static event Action<List<string>> ActionAvailableDeviceAccountsLoaded = delegate { };

    public GooglePlayerTemplate player;
    public string currentAccount;
    public List<string> deviceGoogleAccountList = new List<string>();
    public string loadedAuthToken;

    public void ShowAchievementsUI()
    {
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            Debug.Log("[GooglePlay] achievements UI: not signed in");
            return;
        }
        // No achievements screen opens in this stub: the call is only counted and the ids in
        // GooglePlayHost.UnlockedAchievements are logged, where the real plug-in shows the native
        // Google Play achievements UI.
        GooglePlayHost.AchievementsUIShown++;
        Debug.Log("[GooglePlay] achievements UI: " + string.Join(", ", GooglePlayHost.UnlockedAchievements));
    }
}

public class GooglePlayAccount
{
    public string Name;
    public string Id;
    public string Email;
}

public static class GooglePlayHost
{
    // The device's signed-in Google account; null means sign-in fails.
    public static GooglePlayAccount Account;
    // The service's record of unlocked achievement ids (kept across sign-ins).
    public static readonly HashSet<string> UnlockedAchievements = new HashSet<string>();
    public static int AchievementsUIShown;

    public static void Reset()
    {
        Account = null;
        UnlockedAchievements.Clear();
        AchievementsUIShown = 0;
        GooglePlayConnection.State = GPConnectionState.STATE_UNCONFIGURED;
    }
}
