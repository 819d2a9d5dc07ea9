/*
 * Exposes inspector-set delay, message, app data and sound flag for an iOS notification test, and
 * has two public methods with empty bodies.
 */
using UnityEngine;

public class IOS_LocalNotificationDemo : MonoBehaviour
{
    #region local variable
    public double timeInSeconds;
    public string message;
    public string appData;
    public bool isNotifySound;
    #endregion
    #region Public Merhod
    public void SendLocalNotification_IOS()
    {
    }

    public void RequestForPermission()
    {
    }
    #endregion
}
