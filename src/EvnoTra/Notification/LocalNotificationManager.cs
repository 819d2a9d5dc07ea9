/*
 * Schedules Android local notifications through a MonoBehaviour singleton. Instance reuses the
 * cached component, otherwise searches the scene for one, and as a last resort creates a
 * GameObject that hosts a new one. ScheduleNotification wraps the title, message and delay in an
 * AndroidNotificationBuilder with a fresh id and hands it to the AndroidNotificationManager
 * singleton for scheduling.
 */
using UnityEngine;
using SA.Common.Pattern;
using SA.Common.Util;

/// <summary>
/// Android local push notification class
/// 
/// ScheduleNotification - :- Simple notification
/// time 
/// Message
/// </summary>
namespace EvnoTra.Notification
{
    public class LocalNotificationManager : MonoBehaviour
    {
        #region local variable
        private static LocalNotificationManager _instance;
        private int lastNotificationId;
        #endregion
        #region Local Method
        public static LocalNotificationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The scene search runs only while no instance is cached, so an existing
                    // component is reused before a new object is created.
                    _instance = FindObjectOfType<LocalNotificationManager>();
                }
                if (_instance == null)
                {
                    GameObject container = new GameObject("LocalNotificationManager");
                    container.AddComponent<LocalNotificationManager>();
                    _instance = container.GetComponent<LocalNotificationManager>();
                }
                return _instance;
            }
        }
        #endregion
        void Start()
        {
        }
        #region Public Method
        public void ScheduleNotification(string title, string message, int delayInSeconds)
        {
            // A new id is requested from IdFactory.NextId on every call, and delayInSeconds is
            // passed through unchanged.
            AndroidNotificationBuilder builder = new AndroidNotificationBuilder(IdFactory.NextId, title, message, delayInSeconds);
            Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(builder);

        }
        #endregion
    }
}
