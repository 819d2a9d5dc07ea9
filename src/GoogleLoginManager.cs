/*
 * Wraps Google Play sign-in in one component that reports either a GoogleLoginResponse or an error
 * string. A caller gets the component through Instance and calls GoogleConnect with success and
 * failure callbacks. Those callbacks are stored in fields and read later by the handlers that
 * Start subscribed to the static Google Play events. A successful connection builds the response
 * from the manager's current account and player. A failed connection result passes its code to the
 * failure callback. OnDestroy unsubscribes the handlers and clears the cached instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using SA.Common.Pattern;
using EvnoTra.Login;

public class GoogleLoginManager : AndroidNativeExampleBase
{

    /*	Private Class Members	*/

    private static GoogleLoginManager _instance;

    /// <summary>
    /// Set by GoogleConnect; while this is null, the connected handler reports failure instead of
    /// success.
    /// </summary>
    Action<GoogleLoginResponse> onSuccess;
    Action<string> onFailure;

    //--------------------------------------
    //  Initialization
    //--------------------------------------

    // Use this for initialization
    void Start()
    {
        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;

        GooglePlayManager.ActionOAuthTokenLoaded += ActionOAuthTokenLoaded;
        GooglePlayManager.ActionAvailableDeviceAccountsLoaded += ActionAvailableDeviceAccountsLoaded;

        // Covers a connection made before these handlers were subscribed by running the connected
        // path at once.
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            OnPlayerConnected();
        }
    }

    public static GoogleLoginManager Instance
    {
        get
        {
            // Looks for an existing component in the scene first, and creates a new GameObject
            // carrying one only if none is found.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GoogleLoginManager>();
            }

            if (_instance == null)
            {
                var container = new GameObject("GoogleLoginManager");
                container.AddComponent<GoogleLoginManager>();
                _instance = container.GetComponent<GoogleLoginManager>();
            }

            return _instance;
        }
    }


    public void GoogleConnect(Action<GoogleLoginResponse> _success, Action<string> _failure)
    {
        Debug.Log("GooglePlayManager State  -> " + GooglePlayConnection.State.ToString());
        Singleton<GooglePlayConnection>.Instance.Connect();
        // Replaces any callbacks from an earlier call, so only the latest pair is used.
        this.onSuccess = _success;
        this.onFailure = _failure;
    }


    void OnDestroy()
    {
        // The events are static, so each handler is removed to stop them referring to this
        // destroyed component. Removal is skipped when the owning singleton reports itself
        // destroyed.
        if (!Singleton<GooglePlayConnection>.IsDestroyed)
        {
            GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        }


        if (!Singleton<GooglePlayManager>.IsDestroyed)
        {
            GooglePlayManager.ActionOAuthTokenLoaded -= ActionOAuthTokenLoaded;
            GooglePlayManager.ActionAvailableDeviceAccountsLoaded -= ActionAvailableDeviceAccountsLoaded;
        }

        // Clearing the cache makes the next Instance access search again or create a fresh object.
        _instance = null;
    }


    //--------------------------------------
    //  EVENTS
    //--------------------------------------

    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess)
        {
            Debug.Log("Connected!");
        }
        else
        {
            Debug.Log("Cnnection failed with code: " + result.code.ToString());
            // Only failures call back here; a successful result just logs and leaves reporting to
            // the connected handler.
            if (onFailure != null)
            {
                onFailure("Connection failed with code: " + result.code.ToString());
            }
        }
    }



    void OnPlayerDisconnected()
    {
        Debug.Log("player disconnected");
    }

    void OnPlayerConnected()
    {
       
        GooglePlayerTemplate p = Singleton<GooglePlayManager>.Instance.player;
       
        Debug.Log("successful login");

        if (onSuccess != null)
        {

            // The email comes from the manager's current account, while the name, id and picture
            // come from its player record.
            GoogleLoginResponse response = new GoogleLoginResponse
            {
                email = Singleton<GooglePlayManager>.Instance.currentAccount,
                name = Singleton<GooglePlayManager>.Instance.player.name,
                id = Singleton<GooglePlayManager>.Instance.player.playerId,
                profilepic = Singleton<GooglePlayManager>.Instance.player.icon,
            };

            onSuccess(response);

        }
        else
        {
            Debug.Log("Opps, user data load failed, something was wrong");
            if (onFailure != null)
            {
                onFailure("Opps, user data load failed, something was wrong");
            }
        }


    }

    private void ActionAvailableDeviceAccountsLoaded(List<string> accounts)
    {
        string data;

        data = "Device contains following google accounts:\n";
        foreach (string account in Singleton<GooglePlayManager>.Instance.deviceGoogleAccountList)
        {
            data = data + account + "\n";
        }
    }

    private void ActionOAuthTokenLoaded(string token)
    {
        AN_PoupsProxy.showMessage("Token Loaded", Singleton<GooglePlayManager>.Instance.loadedAuthToken);
    }



}
