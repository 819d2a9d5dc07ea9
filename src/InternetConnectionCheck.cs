using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Global Class which will check the InternetConnection by pinging Server URL.
/// </summary>
public class InternetConnectionCheck : Singleton.GenericSingleton<InternetConnectionCheck>
{
    const string SERVER_URL = "https://www.google.com";
    /// <summary>
    /// Checks the internet connection and returns a Bool in callback
    /// </summary>
    /// <param name="callback">Will return a bool in true if connected otherwise false through a callback.</param>
    public void CheckInternet(Action<bool> callback)
    {
        // A NotReachable result calls back false at once and sends no web request.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("internetReachability_NotReachable");
            m_InvokeCallback(false, callback);
            return;
        }
        else
            Debug.Log("internetReachability_Reachable");
        // A real request confirms access beyond the local network; any error counts as offline.
        WWW www = new WWW(SERVER_URL);
        StartCoroutine(i_WaitForRequest(www, callback));
    }
    IEnumerator i_WaitForRequest(WWW www, Action<bool> callback)
    {
        Debug.Log("Checking For Proper Connection");
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.text);
            m_InvokeCallback(false, callback);
        }
        else
        {
            Debug.Log(www.text);
            m_InvokeCallback(true, callback);
        }
        www.Dispose();
    }
    /// <summary>
    /// A null callback is allowed and simply skipped.
    /// </summary>
    private void m_InvokeCallback(bool isConnected, Action<bool> callback)
    {
        if (callback != null)
            callback(isConnected);
    }
}
