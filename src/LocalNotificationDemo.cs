/*
 * Schedules an Android local notification from inspector-set title, message and delay through
 * LocalNotificationManager.
 */
using UnityEngine;

public class LocalNotificationDemo : MonoBehaviour
{
    public string title;
    public string message;
    public int time;

    public void SendLocalNotification()
    {
        EvnoTra.Notification.LocalNotificationManager.Instance.ScheduleNotification(title, message, time);
    }
}
