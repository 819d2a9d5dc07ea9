using System;
using UnityEngine;

namespace ToastPlugin
{
    /// <summary>
    /// Toast helper class to show Android Toast Plugin
    /// Read instructions on how to install Android Plugin in the README here
    /// </summary>
    public static class ToastHelper
    {
        /// <summary>
        /// Shows the  toast message
        /// </summary>
        /// <param name="toastMsg">Toast message to be displayed</param>
        /// <param name="duration">Duration of the toast message, default duration is 3 seconds</param>
        public static void ShowToast(String toastMsg, double duration = 3f)
        {
#if UNITY_ANDROID
            try
            {
                Debug.Log("CalledShowToast");

                //Get the root android object
                AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

                AndroidJavaObject context = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

                AndroidJavaClass toastClass = new AndroidJavaClass("com.allens.ToastLibrary.helpers.ToastHelper");

                context.Call("runOnUiThread", new AndroidJavaRunnable(() =>
                {
                    Debug.Log("ShowtoastAndroid");
                    toastClass.CallStatic<int>("showToast", context, toastMsg, duration);
                }));
            }
            catch (Exception e)
            {
                Debug.LogError("Error showing Toast!");
                Debug.LogError(e);
            }
#endif
        }
    }
}
