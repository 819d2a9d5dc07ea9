// Stand-in for Stan's Assets Android Native (dialogs, toasts, notifications): lets the game's code run here; not the real Android Native.
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Pattern;

public enum AndroidDialogResult { YES, NO }

// A native pop-up shown on the console; it stays open until the host answers it.
public abstract class AndroidPopUp
{
    public string Message { get; private set; }
    public event Action<AndroidDialogResult> ActionComplete = delegate { };

    protected AndroidPopUp(string title, string message, string buttons)
    {
        Message = message;
        Debug.Log("[Dialog] " + title + ": " + message + " (" + buttons + ")");
        AndroidNativeHost.Messages.Add(title + ": " + message);
        AndroidNativeHost.Open.Add(this);
    }

    internal void Complete(AndroidDialogResult result)
    {
        ActionComplete(result);
    }
}

public class AndroidDialog : AndroidPopUp
{
    private AndroidDialog(string title, string message, string yes, string no) : base(title, message, yes + "/" + no) { }

    public static AndroidDialog Create(string title, string message, string yes, string no)
    {
        return new AndroidDialog(title, message, yes, no);
    }
}

public class AndroidMessage : AndroidPopUp
{
    private AndroidMessage(string title, string message, string ok) : base(title, message, ok) { }

    public static AndroidMessage Create(string title, string message, string ok)
    {
        return new AndroidMessage(title, message, ok);
    }
}

public static class AndroidToast
{
    public static void ShowToastNotification(string text, int duration)
    {
        Debug.Log("[toast] " + text);
        AndroidNativeHost.Toasts.Add(text);
    }
}

public static class AN_PoupsProxy
{
    public static void showMessage(string title, string message)
    {
        Debug.Log("[Dialog] " + title + ": " + message);
        AndroidNativeHost.Messages.Add(title + ": " + message);
    }
}

public class AndroidNotificationBuilder
{
    public int Id { get; private set; }
    public string Title { get; private set; }
    public string Message { get; private set; }
    public int Seconds { get; private set; }
    // Set when scheduled: engine Time.realtimeSinceStartup at which it falls due, and whether it was shown.
    public float DueTime { get; internal set; }
    public bool Delivered { get; internal set; }

    public AndroidNotificationBuilder(int id, string title, string message, int time)
    {
        Id = id;
        Title = title;
        Message = message;
        Seconds = time;
    }
}

// Shows each scheduled notification on the console when it falls due in game time.
public class AndroidNotificationManager : Singleton<AndroidNotificationManager>
{
    public int ScheduleLocalNotification(AndroidNotificationBuilder builder)
    {
        builder.DueTime = UnityEngine.Time.realtimeSinceStartup + builder.Seconds;
        AndroidNativeHost.Notifications.Add(builder);
        Debug.Log("[notification] scheduled #" + builder.Id + " in " + builder.Seconds + " s: " + builder.Title);
        return builder.Id;
    }

    private void Update()
    {
        foreach (AndroidNotificationBuilder n in AndroidNativeHost.Notifications.ToArray())
        {
            if (!n.Delivered && UnityEngine.Time.realtimeSinceStartup >= n.DueTime)
            {
                n.Delivered = true;
                Debug.Log("[notification] " + n.Title + ": " + n.Message);
            }
        }
    }
}

public class AndroidNativeExampleBase : MonoBehaviour
{
}

public static class AndroidNativeHost
{
    // Dialogs and messages waiting for an answer, the latest last.
    public static readonly List<AndroidPopUp> Open = new List<AndroidPopUp>();
    // Every pop-up shown ("title: message"), toasts shown, notifications scheduled.
    public static readonly List<string> Messages = new List<string>();
    public static readonly List<string> Toasts = new List<string>();
    public static readonly List<AndroidNotificationBuilder> Notifications = new List<AndroidNotificationBuilder>();

    public static AndroidPopUp Current
    {
        get { return Open.Count > 0 ? Open[Open.Count - 1] : null; }
    }

    // Answers the latest open dialog or message; false when none is open.
    public static bool Answer(AndroidDialogResult result)
    {
        AndroidPopUp popUp = Current;
        if (popUp == null)
        {
            Debug.Log("[Dialog] no dialog is open");
            return false;
        }
        Open.Remove(popUp);
        Debug.Log("[Dialog] answered " + result);
        popUp.Complete(result);
        return true;
    }

    public static void Reset()
    {
        Open.Clear();
        Messages.Clear();
        Toasts.Clear();
        Notifications.Clear();
    }
}
