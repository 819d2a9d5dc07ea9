// The scripts that no scene needs or that run beside the game, and the rules they rest on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EvnoTra.Login;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Exercises the game's standalone scripts end to end. Each test begins with Game.Reset or
/// Game.Start, because the engine, the platform hosts and the singletons keep state between tests.
/// It then adds components or calls methods through Host commands and advances time with
/// Engine.Frame, Step or RunFrames. Finally it checks what the hosts recorded, such as posts,
/// toasts, notifications, clipboard text and drawn GUI lines. Order matters within a test: an
/// account is set before a login, a login comes before the example menus, and the web base URL is
/// put back in a finally block.
/// </summary>
public class ScriptsTests
{
    // Steps frames (bounded) until `done`; the WWW stand-in waits up to 50 ms real time per check.
    static void StepUntil(Func<bool> done)
    {
        // The loop ends as soon as done() holds or after 600 frames. The assert calls done()
        // again, so a condition met on the last frame still passes, and a timeout fails with the
        // message instead of hanging.
        for (int i = 0; i < 600 && !done(); i++) Engine.Frame();
        Assert.True(done(), "no answer within 600 frames");
    }

    /// <summary>
    /// The account has to be set before FacebookManager is added and FbLogIn is called. One second
    /// of game time lets the login finish, and callers rely on FB.IsLoggedIn being true afterwards.
    /// </summary>
    static void Login(string account)
    {
        Host.Do("account facebook " + account);
        Host.Do("add FacebookManager");
        Host.Do("call FacebookManager.FbLogIn");
        Engine.Step(1);
        Assert.True(FB.IsLoggedIn);
    }

    [Fact]
    public void FBControllerLogsInReadsTheNameSharesAndLogsOut()
    {
        Game.Start();
        Game.Claim(); // game time runs again (the share waits on Invoke)
        FBController fb = Object.FindObjectOfType<FBController>();
        Assert.True(FB.IsInitialized);
        // The account must exist before the login click; SignInsWithoutAnAccountFail makes the
        // same clicks without one and gets no token.
        Host.Do("account facebook Ann Lee");
        Host.Click("Settings");
        Host.Click("FacebookLogin");
        // One second of game time covers both the login and the share that follows 0.25 s after
        // it.
        Engine.Step(1);
        Assert.True(FB.IsLoggedIn);
        Assert.False(string.IsNullOrEmpty(fb.fbAccessToken));
        Assert.Equal("Ann Lee", fb.fbname);
        // A successful login shares the score 0.25 s later: publish permission, then the screenshot.
        FacebookPost photo = Assert.Single(FacebookHost.Posts, p => p.Kind == "photo");
        // The score is 0 because no run was played, and only the text around the middle of the
        // message is fixed.
        Assert.StartsWith("I scored 0 in ", photo.Message);
        Assert.Contains(". Can you jump better than me?", photo.Message);
        Assert.NotEmpty(photo.Image);
        Assert.Contains("Facebook LogIn Success", AndroidNativeHost.Toasts);
        Assert.Contains("Sharing Success", AndroidNativeHost.Toasts);

        // Feed share and request are reached by host command, not by buttons, and three frames let
        // both posts arrive. The feed carries 200 although the photo said 0, so that message does
        // not follow the played score.
        Host.Do("call FBController.FeedShare");
        Host.Do("call FBController.RequestChallenge");
        Engine.RunFrames(3);
        Assert.Contains(FacebookHost.Posts, p => p.Kind == "feed" && p.Message == "your score: 200");
        Assert.Contains(FacebookHost.Posts, p => p.Kind == "request" && p.Message == "Check it out.");
        // Logout takes effect at once; no frame is stepped before the check.
        Host.Click("FacebookLogout");
        Assert.False(FB.IsLoggedIn);
    }

    [Fact]
    public void FacebookManagerLogsInWithTheResponseLoadsThePictureAndLogsOut()
    {
        Game.Reset();
        Host.Do("account facebook Ann Lee");
        Host.Do("add FacebookManager");
        FacebookLoginResponse got = null;
        string failed = null;
        // The callbacks write into locals. failed is asserted null before got is read, so a failed
        // login shows up as a failed assert, not a null reference.
        FacebookManager.Instance.FbLogIn(r => got = r, e => failed = e);
        Engine.Step(1);
        Assert.Null(failed);
        Assert.Equal(FacebookHost.Account.Id, got.id);
        Assert.Equal("Ann Lee", got.name);
        Assert.Equal("ann.lee@example.com", got.email);
        // An account with no gender gives an empty string, not null.
        Assert.Equal("", got.gender);
        Assert.Equal(256, got.profilepic.width);

        Texture2D pic = null;
        // LoadFbPic needs the login above, and three frames deliver a texture whose height matches
        // the 256 width reported in the response.
        FacebookManager.Instance.LoadFbPic(t => pic = t);
        Engine.RunFrames(3);
        Assert.Equal(256, pic.height);
        Host.Do("call FacebookManager.FbLogout");
        Assert.False(FB.IsLoggedIn);
    }

    [Fact]
    public void GoogleLoginManagerSignsInTheDeviceAccount()
    {
        Game.Reset();
        Host.Do("account google Ann Lee");
        Host.Do("add GoogleLoginManager");
        GoogleLoginResponse got = null;
        string failed = null;
        GoogleLoginManager.Instance.GoogleConnect(r => got = r, e => failed = e);
        Engine.Step(1);
        Assert.Null(failed);
        Assert.Equal(GooglePlayHost.Account.Id, got.id);
        Assert.Equal("Ann Lee", got.name);
        Assert.Equal("ann.lee@example.com", got.email);
    }

    // A manager destroyed (as on a scene change) before the sign-in ends hears nothing of it.
    [Fact]
    public void ADestroyedGoogleLoginManagerHearsNoLaterSignIn()
    {
        Game.Reset();
        Host.Do("account google Ann Lee");
        Host.Do("add GoogleLoginManager");
        // A frame passes after the component is added and before GoogleConnect, so the instance is
        // live when the call is made.
        Engine.Frame();
        var called = new List<string>();
        GoogleLoginManager.Instance.GoogleConnect(r => called.Add("ok"), e => called.Add("failed"));
        // The destroy lands before the sign-in ends. The connection still reaches STATE_CONNECTED
        // below, so only the callbacks are dropped, not the sign-in.
        Object.Destroy(GoogleLoginManager.Instance.gameObject);
        Engine.Step(1);
        Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.State);
        Assert.Empty(called);
    }

    [Fact]
    public void GoogleEventListenerParsesTheSignInMessages()
    {
        Game.Reset();
        Host.Do("add GoogleEventListener");
        GoogleEventListener listener = Object.FindObjectOfType<GoogleEventListener>();
        var got = new List<GoogleEventListener.IOSLoginCallback>();
        listener.LoginCallback = c => got.Add(c);

        // A success message has five comma-separated fields in order: user id, profile name, given
        // name, email, access token. The listener also keeps the id, profile name and email on its
        // own fields.
        Host.Call("GoogleEventListener.OnMessageReceived", new[] { "42,Ann Lee,Ann,ann@example.com,token-1" });
        GoogleEventListener.IOSLoginCallback ok = got[0];
        Assert.True(ok.isLoginSuccess);
        Assert.Equal(("42", "Ann Lee", "Ann", "ann@example.com", "token-1"), (ok.userId, ok.profileName, ok.givenName, ok.emailId, ok.accessToken));
        Assert.Equal(("42", "Ann Lee", "ann@example.com"), (listener.userID, listener.profileName, listener.email));

        // An ERROR body and OnSignInError with no arguments each raise LoginCallback once, with
        // isLoginSuccess false and no user id, which gives three callbacks in total.
        Host.Call("GoogleEventListener.OnMessageReceived", new[] { "ERROR" });
        Host.Call("GoogleEventListener.OnSignInError", new string[0]);
        Assert.All(got.Skip(1), c => { Assert.False(c.isLoginSuccess); Assert.Null(c.userId); });
        Assert.Equal(3, got.Count);
    }

    [Fact]
    public void NotificationsAreScheduledWithTheGivenTitleMessageAndDelay()
    {
        Game.Reset();
        Host.Do("add LocalNotificationManager");
        // The command words give title, message and delay in seconds, in that order.
        Host.Do("call LocalNotificationManager.ScheduleNotification Hello Come-back 5");
        Host.Do("add LocalNotificationDemo");
        LocalNotificationDemo demo = Object.FindObjectOfType<LocalNotificationDemo>();
        demo.title = "Daily";
        demo.message = "Reward waiting";
        // The demo reads these fields when SendLocalNotification runs. Notifications are recorded
        // in call order, so the manager's notification sits at index 0.
        demo.time = 2;
        Host.Do("call LocalNotificationDemo.SendLocalNotification");

        Assert.Equal(2, AndroidNativeHost.Notifications.Count);
        AndroidNotificationBuilder first = AndroidNativeHost.Notifications[0], second = AndroidNativeHost.Notifications[1];
        Assert.Equal(("Hello", "Come-back", 5), (first.Title, first.Message, first.Seconds));
        Assert.Equal(("Daily", "Reward waiting", 2), (second.Title, second.Message, second.Seconds));
    }

    // ServerManager online: the server's time, a body that is not the time JSON, then no
    // answer once the server is gone.
    [Fact]
    public void ServerTimeAndInternetCheckAnswerFromTheTimeZoneServer()
    {
        Game.Reset();
        // The old base URL is saved so the finally block can restore it; otherwise later tests
        // would send requests to a stopped server.
        string before = Environment.GetEnvironmentVariable("UNITY_WWW_BASE");
        TimeZoneServer.TimeZoneServer server = TimeZoneServer.TimeZoneServer.Start();
        try
        {
            // Setting the base after the server starts points the requests from ServerManager and
            // InternetConnectionCheck at it.
            Environment.SetEnvironmentVariable("UNITY_WWW_BASE", server.Url);
            Host.Do("add ServerManager");
            Host.Do("add InternetConnectionCheck");
            ServerResponse time = null;
            var online = new List<bool>();
            ServerManager.Instance.GetServerTime(r => time = r);
            InternetConnectionCheck.Instance.CheckInternet(online.Add);
            // Both requests are in flight together, and StepUntil waits until each callback has
            // run.
            StepUntil(() => time != null && online.Count > 0);
            Assert.True(time.connectionStatus);
            // Only the date part is compared, in MM/dd/yyyy with the invariant culture.
            Assert.StartsWith(DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), time.timeStamp);
            Assert.Equal(new[] { true }, online);

            // A success status with a body that is not the time JSON answers once, no connection.
            Environment.SetEnvironmentVariable("UNITY_WWW_BASE", server.Url + "/other");
            ServerResponse plain = null;
            ServerManager.Instance.GetServerTime(r => plain = r);
            StepUntil(() => plain != null);
            Assert.False(plain.connectionStatus);

            // With the server stopped, both checks still answer, each once: connectionStatus
            // false, an empty timestamp and a single false.
            server.Stop();
            ServerResponse late = null;
            var stopped = new List<bool>();
            ServerManager.Instance.GetServerTime(r => late = r);
            InternetConnectionCheck.Instance.CheckInternet(stopped.Add);
            StepUntil(() => late != null && stopped.Count > 0);
            Assert.False(late.connectionStatus);
            Assert.Equal("", late.timeStamp);
            Assert.Equal(new[] { false }, stopped);
        }
        finally
        {
            // Disposal and the restore run even when an assert above fails.
            server.Dispose();
            Environment.SetEnvironmentVariable("UNITY_WWW_BASE", before);
        }
    }

    // Rule: offline, ServerManager and CheckInternet answer at once without a request, once.
    [Fact]
    public void OfflineChecksAnswerNoConnection()
    {
        Game.Reset();
        Host.Do("network off");
        ServerResponse time = null;
        // ServerManager.Instance is used without an add command, unlike the online test. time is
        // read without stepping, so the callback has already run inside GetServerTime.
        ServerManager.Instance.GetServerTime(r => time = r);
        Assert.False(time.connectionStatus);
        Assert.Equal("", time.timeStamp);
        var answers = new List<bool>();
        InternetConnectionCheck.Instance.CheckInternet(answers.Add);
        // Three frames give CheckInternet room for a second answer, and the assert shows there is
        // only one.
        Engine.RunFrames(3);
        Assert.Equal(new[] { false }, answers);
    }

    [Fact]
    public void ClipboardToastAndCoroutinerRun()
    {
        Game.Reset();
        Host.Do("call UniClipboard.SetText Copied-42");
        Assert.Equal("Copied-42", AndroidJavaBridge.ClipboardText);
        // Writing the bridge's clipboard directly shows that GetText reads the device text, not
        // the last SetText.
        AndroidJavaBridge.ClipboardText = "From the device";
        Assert.Equal("From the device", Host.Call("UniClipboard.GetText", new string[0]));

        // Earlier toasts may already be in the list, so the test checks that it grew by one and
        // that the last entry is the new toast.
        int toasts = AndroidJavaBridge.Toasts.Count;
        Host.Do("call ToastPlugin.ToastHelper.ShowToast Hello");
        Assert.Equal(toasts + 1, AndroidJavaBridge.Toasts.Count);
        Assert.Equal("Hello", AndroidJavaBridge.Toasts.Last());

        var times = new List<float>();
        // The local iterator records Time.time before and after a 0.5 s wait.
        IEnumerator Work()
        {
            times.Add(Time.time);
            yield return new WaitForSeconds(0.5f);
            times.Add(Time.time);
        }
        Coroutiner.StartCoroutine(Work());
        // StartCoroutine makes a GameObject named Coroutiner to run the coroutine, and it can be
        // found right after the call.
        Assert.NotNull(GameObject.Find("Coroutiner"));
        // One second covers the 0.5 s wait, so both times are recorded and at least 0.5 s apart.
        Engine.Step(1);
        Assert.Equal(2, times.Count);
        Assert.True(times[1] - times[0] >= 0.5f);
        // The hidden runner goes once its coroutine ends.
        Assert.Null(GameObject.Find("Coroutiner"));
    }

    // Pay answers unpaid, an error result.
    [Fact]
    public void PayAnswersUnpaid()
    {
        Game.Reset();
        Host.Do("add Facebook.Unity.Example.Pay");
        // The gui command presses the drawn button labeled Call Pay, and two frames let the
        // response be drawn.
        Host.Do("gui Call Pay");
        Engine.RunFrames(2);
        Assert.Contains("label: Error - Check log for details", GUI.Drawn);
        Assert.Contains(GUI.Drawn, d => d.StartsWith("label: Error Response:") && d.Contains("no purchase was made"));
        // No posts confirms that the error path sent nothing to Facebook.
        Assert.Empty(FacebookHost.Posts);
    }

    // The other example menus, signed in through FacebookManager.
    [Fact]
    public void FacebookExampleMenusRefreshTheTokenLogAnEventAndGetTheAppLink()
    {
        Game.Reset();
        Login("Ann Lee");
        // The token string is captured so the refresh can be shown to replace it.
        string token = AccessToken.CurrentAccessToken.TokenString;
        Host.Do("add Facebook.Unity.Example.AccessTokenMenu");
        Host.Do("gui Refresh Access Token");
        Engine.RunFrames(2);
        Assert.NotEqual(token, AccessToken.CurrentAccessToken.TokenString);
        Assert.Contains("label: Success - Check log for details", GUI.Drawn);

        Host.Do("add Facebook.Unity.Example.AppEvents");
        Host.Do("gui Log FB App Event");
        // Logging the event is synchronous, and it records exactly one event with no value to sum.
        FacebookAppEvent e = Assert.Single(FacebookHost.AppEvents);
        Assert.Equal(AppEventName.UnlockedAchievement, e.Name);
        Assert.Null(e.ValueToSum);
        Assert.Equal("Clicked 'Log AppEvent' button", e.Parameters[AppEventParameterName.Description]);
        Assert.Contains("label: Logged FB.AppEvent", GUI.Drawn);

        Host.Do("add Facebook.Unity.Example.AppLinks");
        // One frame draws the AppLinks menu, so its deferred link button is among the drawn lines
        // before the press.
        Engine.Frame();
        Assert.Contains("button: Fetch Deferred App Link", GUI.Drawn);
        Host.Do("gui Get App Link");
        Engine.RunFrames(2);
        // The count is two: one success label for the token refresh and one for the app link.
        Assert.Equal(2, GUI.Drawn.Count(d => d == "label: Success - Check log for details"));
        // The response JSON carries an empty url field.
        Assert.Contains(GUI.Drawn, d => d.StartsWith("label: Success Response:") && d.Contains("\"url\":\"\""));
    }

    // Lifetimes.
    [Fact]
    public void DestroyAfterTimeAndDontDestroyOnLoadKeepTheirLifetimes()
    {
        Game.Reset();
        DestroyAfterTime timed = new GameObject("Timed").AddComponent<DestroyAfterTime>();
        // Scenes.Set writes the field _destroyTime, here 1 second.
        Scenes.Set(timed, "_destroyTime", 1f);
        Host.Do("add DontDestroyOnLoad");
        GameObject kept = GameObject.Find("DontDestroyOnLoad"), plain = new GameObject("Plain");
        Engine.Step(0.5f);
        Assert.True(timed != null);
        // The steps of 0.5 s and 0.6 s straddle the 1 s lifetime: the object is alive at 0.5 s and
        // gone by 1.1 s. Unity's overloaded == reports a destroyed object as null.
        Engine.Step(0.6f);
        Assert.True(timed == null);

        // Loading an empty registered scene forces a scene change, and one frame completes it:
        // Plain goes, while the DontDestroyOnLoad object stays.
        Engine.RegisterScene("ScriptsTestsEmpty", () => { });
        SceneManager.LoadScene("ScriptsTestsEmpty");
        Engine.Frame();
        Assert.True(plain == null);
        Assert.True(kept != null);
    }

    // Transforms over frames.
    [Fact]
    public void RotationComponentsTurnTheirTransformsOverFrames()
    {
        Game.Reset();
        GameObject parent = new GameObject("Parent");
        GameObject ui = new GameObject("Ui");
        ui.transform.SetParent(parent.transform, false);
        UIRotation uiRotation = ui.AddComponent<UIRotation>();
        // With Direction on z and Speed 2, 30 frames give 2 × 30 = 60 degrees, checked below.
        Scenes.Set(uiRotation, "Direction", new Vector3(0, 0, 1));
        Scenes.Set(uiRotation, "Speed", 2f);
        Host.Do("add RotateObject");
        Host.Do("call RotateObject.StartRotation 0 0 true"); // equal angles: spins 1 degree a frame
        Transform spin = Object.FindObjectOfType<RotateObject>().transform;
        // A RotateObject that was never given StartRotation keeps the identity rotation.
        Transform still = new GameObject("Still").AddComponent<RotateObject>().transform;

        // Starting angles are read so that DeltaAngle measures the turn since now, folded into
        // -180..180 so a wrap past 360 does not skew the 30 × 1 = 30 degree check.
        float z = ui.transform.localEulerAngles.z, y = spin.localEulerAngles.y;
        Engine.RunFrames(30);
        Assert.Equal(60f, Mathf.DeltaAngle(z, ui.transform.localEulerAngles.z), 2);
        Assert.Equal(30f, Mathf.DeltaAngle(y, spin.localEulerAngles.y), 2);
        Assert.Equal(Quaternion.identity, still.localRotation);
    }

    // Shuffle keeps every element.
    [Fact]
    public void ShuffleKeepsEveryElement()
    {
        List<int> list = Enumerable.Range(1, 50).ToList();
        list.Shuffle();
        Assert.Equal(Enumerable.Range(1, 50), list.OrderBy(x => x));
        // A shuffle that keeps 1..50 in order has a chance of 1 in 50!, so this check almost never
        // fails by chance.
        Assert.NotEqual(Enumerable.Range(1, 50), list);
    }

    // Rule: the sign-ins without an account fail; none reaches a success callback, FacebookManager
    // reports auth failure to onFailure, Google's sign-in stays disconnected and reports it to
    // onFailure; a Google connection with no success callback goes to onFailure.
    [Fact]
    public void SignInsWithoutAnAccountFail()
    {
        // No account is set, so the login click leaves FBController without a token.
        Game.Start();
        Game.Claim();
        FBController fb = Object.FindObjectOfType<FBController>();
        Host.Click("Settings");
        Host.Click("FacebookLogin");
        Host.Do("add FacebookManager");
        Host.Do("add GoogleLoginManager");
        var called = new List<string>();
        FacebookManager.Instance.FbLogIn(r => called.Add("fb ok"), e => called.Add("fb failed"));
        GoogleLoginManager.Instance.GoogleConnect(r => called.Add("google ok"), e => called.Add("google failed"));
        Engine.Step(1);
        Assert.False(FB.IsLoggedIn);
        Assert.Null(fb.fbAccessToken);
        Assert.Empty(FacebookHost.Posts);
        Assert.DoesNotContain("Facebook LogIn Success", AndroidNativeHost.Toasts);
        Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.State);
        // Each failure callback runs once, Facebook's first, and neither success callback runs.
        Assert.Equal(new[] { "fb failed", "google failed" }, called);

        Host.Do("account google Ann Lee");
        string failure = null;
        // An account now exists but the success callback is null, so the connection reports this
        // message to onFailure.
        GoogleLoginManager.Instance.GoogleConnect(null, e => failure = e);
        Engine.Step(1);
        Assert.Equal("Opps, user data load failed, something was wrong", failure);
    }

    // Rule: PlayerPrefsHandler clamps the level to 1..30 and the revive count to 0..5.
    [Fact]
    public void PlayerPrefsHandlerClamps()
    {
        Game.Reset();
        Host.Do("add PlayerPrefsHandler");
        PlayerPrefsHandler p = PlayerPrefsHandler.Instance;
        // 31 is above the top of 1..30 and reads back as 30; the revive count of 9 reads back as
        // 5.
        p.CurrentPlayerLevel = 31;
        Assert.Equal(30, p.CurrentPlayerLevel);
        p.ReviveCount = 9;
        Assert.Equal(5, p.ReviveCount);
    }
}
