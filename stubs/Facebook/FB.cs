// Stand-in for the Facebook SDK for Unity (Facebook.Unity): lets the game's code run here; not the real Facebook SDK.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppLinkResult : IResult { }
    public interface IAccessTokenRefreshResult : IResult { }
    public interface IPayResult : IResult { }

    // One result type for every call; RawResult is JSON and ResultDictionary is it parsed.
    internal sealed class FacebookResult : ILoginResult, IGraphResult, IAppRequestResult, IShareResult,
        IAppLinkResult, IAccessTokenRefreshResult, IPayResult
    {
        public string Error { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
        public string RawResult { get; private set; }
        public bool Cancelled { get; private set; }

        FacebookResult(Dictionary<string, object> answer, string error, bool cancelled)
        {
            RawResult = JsonConvert.SerializeObject(answer);
            ResultDictionary = MiniJSON.Json.Deserialize(RawResult) as IDictionary<string, object>;
            Error = error;
            Cancelled = cancelled;
        }

        public static FacebookResult Ok(Dictionary<string, object> answer) { return new FacebookResult(answer, null, false); }
        public static FacebookResult Fail(string error) { return new FacebookResult(new Dictionary<string, object> { { "error", error } }, error, false); }
        public static FacebookResult Cancel() { return new FacebookResult(new Dictionary<string, object> { { "cancelled", true } }, null, true); }

        public override string ToString() { return RawResult; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
        public DateTime ExpirationTime { get; internal set; }

        public override string ToString()
        {
            return "AccessToken(user " + UserId + ", permissions " + string.Join(",", Permissions) + ", expires " +
                ExpirationTime.ToString("yyyy-MM-dd") + ")";
        }
    }

    public static class AppEventName
    {
        public const string UnlockedAchievement = "fb_mobile_achievement_unlocked";
    }

    public static class AppEventParameterName
    {
        public const string Description = "fb_description";
    }

    public static class Constants
    {
        /// <summary>
        /// This stub always answers true. The SDK reports whether the game runs on a mobile
        /// platform.
        /// </summary>
        public static bool IsMobile { get { return true; } } // the game is an Android build
    }

    // The host side: the account that a sign-in gets, and what the game sent.
    public sealed class FacebookAccount
    {
        public string Id, Name, Email, FirstName, LastName;
    }

    public sealed class FacebookPost
    {
        public string Id, Kind, Message; // Kind: "photo", "feed" or "request"
        public byte[] Image;
    }

    public sealed class FacebookAppEvent
    {
        public string Name;
        public float? ValueToSum;
        public Dictionary<string, object> Parameters;
    }

    public static class FacebookHost
    {
        // The account that the next login signs in; null: logins come back cancelled.
        public static FacebookAccount Account;
        public static readonly List<FacebookPost> Posts = new List<FacebookPost>();
        public static readonly List<FacebookAppEvent> AppEvents = new List<FacebookAppEvent>();

        // Clears the account, the sign-in, FB.Init and the records (for tests).
        public static void Reset()
        {
            Account = null;
            Posts.Clear();
            AppEvents.Clear();
            FB.Clear();
        }
    }

    // Runs the SDK's callbacks on a later engine frame, from a hidden object's Update.
    internal sealed class FacebookCallbacks : MonoBehaviour
    {
        static FacebookCallbacks live;
        readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

        internal static void Later(Action action)
        {
            if (live == null)
            {
                GameObject go = new GameObject("FacebookCallbacks");
                live = go.AddComponent<FacebookCallbacks>();
                DontDestroyOnLoad(go);
            }
            live.queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        void Update()
        {
            int n = 0;
            while (n < queue.Count && queue[n].Key < Time.frameCount) n++;
            List<KeyValuePair<int, Action>> due = queue.GetRange(0, n);
            queue.RemoveRange(0, n);
            foreach (KeyValuePair<int, Action> d in due)
            {
                try { d.Value(); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public static class FB
    {
        static FacebookAccount user;
        static int counter;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
        /// <summary>
        /// This stub always returns a fixed id. The SDK returns the app id configured in the
        /// project's Facebook settings.
        /// </summary>
        public static string AppId { get { return "100000000000001"; } }

        internal static void Clear()
        {
            IsInitialized = false;
            user = null;
            AccessToken.CurrentAccessToken = null;
        }

        static void Log(string line) { Debug.Log("[Facebook] " + line); }

        static string NextId() { return (1000000 + ++counter).ToString(); }

        // Works out the answer on a later frame and hands it to the callback.
        static void Answer<T>(FacebookDelegate<T> callback, Func<FacebookResult> work) where T : IResult
        {
            FacebookCallbacks.Later(() =>
            {
                FacebookResult r = work();
                if (callback != null) callback((T)(IResult)r);
            });
        }

        static FacebookResult Failed(string what, string error)
        {
            Log(what + " failed: " + error);
            return FacebookResult.Fail(error);
        }

        // Error text when the call can't act for the signed-in user, else null.
        static string NeedUser()
        {
            if (!IsInitialized) return "FB.Init() has not been called";
            return IsLoggedIn ? null : "Not logged in: an active access token is needed";
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            Log("Init");
            // This stub only marks the SDK initialized on a later frame and never calls
            // onHideUnity. The SDK also calls onHideUnity when its dialogs cover or uncover the
            // game.
            FacebookCallbacks.Later(() =>
            {
                IsInitialized = true;
                Log("initialized, app id " + AppId);
                if (onInitComplete != null) onInitComplete();
            });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn("read", permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn("publish", permissions, callback);
        }

        static void LogIn(string kind, IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            List<string> asked = permissions == null ? new List<string>() : permissions.ToList();
            Log("login with " + kind + " permissions [" + string.Join(",", asked) + "]");
            // This stub shows no login dialog. It signs in FacebookHost.Account and grants every
            // permission asked, added to the earlier ones for the same account, and it cancels
            // when no account is set.
            Answer(callback, () =>
            {
                if (!IsInitialized) return Failed("login", "FB.Init() has not been called");
                FacebookAccount account = FacebookHost.Account;
                if (account == null)
                {
                    Log("login cancelled: no account");
                    return FacebookResult.Cancel();
                }
                AccessToken old = AccessToken.CurrentAccessToken;
                IEnumerable<string> granted = asked;
                if (old != null && user == account) granted = old.Permissions.Union(asked);
                user = account;
                AccessToken.CurrentAccessToken = NewToken(granted.ToList());
                Log("logged in as " + account.Name + " (" + account.Id + ")");
                return FacebookResult.Ok(TokenAnswer());
            });
        }

        static AccessToken NewToken(List<string> permissions)
        {
            return new AccessToken
            {
                UserId = user.Id,
                TokenString = "standin-token-" + user.Id + "-" + NextId(),
                Permissions = permissions,
                ExpirationTime = DateTime.UtcNow.Date.AddDays(60)
            };
        }

        static Dictionary<string, object> TokenAnswer()
        {
            AccessToken t = AccessToken.CurrentAccessToken;
            return new Dictionary<string, object>
            {
                { "user_id", t.UserId }, { "access_token", t.TokenString },
                { "granted_permissions", t.Permissions.ToList() }, { "declined_permissions", new List<string>() },
                { "expiration_timestamp", new DateTimeOffset(t.ExpirationTime).ToUnixTimeSeconds() }
            };
        }

        public static void LogOut()
        {
            user = null;
            AccessToken.CurrentAccessToken = null;
            Log("logged out");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Dictionary<string, object> form = new Dictionary<string, object>();
            if (formData != null) foreach (KeyValuePair<string, string> p in formData) form[p.Key] = p.Value;
            Graph(query, method, form, callback);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            Graph(query, method, formData == null ? new Dictionary<string, object>() : ReadForm(formData), callback);
        }

        static void Graph(string query, HttpMethod method, Dictionary<string, object> args, FacebookDelegate<IGraphResult> callback)
        {
            Log("API " + method + " " + query);
            string path = query.TrimStart('/');
            int q = path.IndexOf('?');
            if (q >= 0)
            {
                foreach (string pair in path.Substring(q + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    args[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "";
                }
                path = path.Substring(0, q);
            }
            path = path.TrimEnd('/');
            string what = "API " + method + " " + path;
            // This stub answers only GET me, GET me/picture and POST me/photos itself and fails
            // every other request. The SDK sends any request to the Graph API over the network.
            Answer(callback, () =>
            {
                string need = NeedUser();
                if (need != null) return Failed(what, need);
                if (method == HttpMethod.GET && path == "me") return Me(args);
                if (method == HttpMethod.GET && path == "me/picture")
                    return FacebookResult.Ok(new Dictionary<string, object> { { "data", Picture(args) } });
                if (method == HttpMethod.POST && path == "me/photos")
                {
                    if (!AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
                        return Failed(what, "(#200) Requires publish_actions permission");
                    FacebookPost post = new FacebookPost
                    {
                        Id = NextId(), Kind = "photo",
                        Message = (args.ContainsKey("message") ? args["message"] : args.ContainsKey("caption") ? args["caption"] : null) as string,
                        Image = (args.ContainsKey("image") ? args["image"] : args.ContainsKey("source") ? args["source"] : null) as byte[]
                    };
                    FacebookHost.Posts.Add(post);
                    Log("photo " + post.Id + " posted (" + (post.Image == null ? 0 : post.Image.Length) + " bytes): " + post.Message);
                    return FacebookResult.Ok(new Dictionary<string, object> { { "id", post.Id }, { "post_id", user.Id + "_" + post.Id } });
                }
                return Failed(what, "Unsupported request: " + method + " " + path);
            });
        }

        static FacebookResult Me(Dictionary<string, object> args)
        {
            object fields;
            string asked = args.TryGetValue("fields", out fields) ? fields as string : "id,name";
            Dictionary<string, object> me = new Dictionary<string, object> { { "id", user.Id } };
            foreach (string raw in asked.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string f = raw.Trim().Split('.', '{', '(')[0];
                object value;
                switch (f)
                {
                    case "id": value = user.Id; break;
                    case "name": value = user.Name; break;
                    case "first_name": value = user.FirstName; break;
                    case "last_name": value = user.LastName; break;
                    case "email": value = user.Email; break;
                    case "gender": value = null; break;
                    case "picture": value = new Dictionary<string, object> { { "data", Picture(args) } }; break;
                    default: return Failed("API GET me", "(#100) Tried accessing nonexisting field (" + f + ")");
                }
                if (value != null) me[f] = value;
            }
            Log("me: " + JsonConvert.SerializeObject(me));
            return FacebookResult.Ok(me);
        }

        static Dictionary<string, object> Picture(Dictionary<string, object> args)
        {
            object t;
            int size = 50;
            if (args.TryGetValue("type", out t)) size = (string)t == "large" ? 200 : (string)t == "normal" ? 100 : 50;
            int width = Number(args, "width", size), height = Number(args, "height", width);
            return new Dictionary<string, object>
            {
                { "height", height }, { "width", width },
                { "is_silhouette", true },
                { "url", "https://graph.facebook.com/" + user.Id + "/picture" }
            };
        }

        static int Number(Dictionary<string, object> args, string key, int fallback)
        {
            object v;
            int n;
            return args.TryGetValue(key, out v) && int.TryParse(v as string, out n) && n > 0 ? n : fallback;
        }

        // Reads a WWWForm's fields back out of its encoded body: text as string, files as byte[].
        static Dictionary<string, object> ReadForm(WWWForm form)
        {
            Dictionary<string, object> fields = new Dictionary<string, object>();
            Encoding latin = Encoding.Latin1;
            string body = latin.GetString(form.data);
            string type = form.headers["Content-Type"];
            int b = type.IndexOf("boundary=");
            if (b < 0)
            {
                foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    fields[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "";
                }
                return fields;
            }
            string boundary = "--" + type.Substring(b + 9).Trim('"');
            foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.None))
            {
                int end = part.IndexOf("\r\n\r\n");
                int n = part.IndexOf("name=\"");
                if (end < 0 || n < 0 || n > end) continue;
                string name = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
                string value = part.Substring(end + 4);
                if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
                bool file = part.IndexOf("filename=\"") is int fn && fn >= 0 && fn < end;
                fields[name] = file ? (object)latin.GetBytes(value) : Encoding.UTF8.GetString(latin.GetBytes(value));
            }
            return fields;
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            List<string> recipients = to == null ? new List<string>() : to.ToList();
            Log("AppRequest \"" + message + "\" to [" + string.Join(",", recipients) + "]");
            // This stub shows no request dialog. It only records the message, and it ignores
            // filters, excludeIds, maxRecipients, data and title.
            Answer(callback, () =>
            {
                string need = NeedUser();
                if (need != null) return Failed("AppRequest", need);
                FacebookPost request = new FacebookPost { Id = NextId(), Kind = "request", Message = message };
                FacebookHost.Posts.Add(request);
                Log("request " + request.Id + " sent");
                return FacebookResult.Ok(new Dictionary<string, object> { { "request", request.Id }, { "to", recipients } });
            });
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
            string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            Log("FeedShare \"" + linkName + "\" " + link);
            // This stub shows no share dialog and stores only linkName as the post's message. The
            // link and picture are just logged, and the other arguments are ignored.
            Answer(callback, () =>
            {
                string need = NeedUser();
                if (need != null) return Failed("FeedShare", need);
                FacebookPost post = new FacebookPost { Id = user.Id + "_" + NextId(), Kind = "feed", Message = linkName };
                FacebookHost.Posts.Add(post);
                Log("feed post " + post.Id + " shared");
                return FacebookResult.Ok(new Dictionary<string, object> { { "postId", post.Id } });
            });
        }

        static FacebookResult EmptyAppLink(string what)
        {
            Log(what + ": no app link");
            return FacebookResult.Ok(new Dictionary<string, object>
            {
                { "url", "" }, { "target_url", "" }, { "ref", "" }, { "extras", new Dictionary<string, object>() }
            });
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            // This stub always answers with an empty link, whatever link opened the app.
            Answer(callback, () => EmptyAppLink("GetAppLink"));
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            // This stub only records and logs the event and sends nothing to Facebook.
            FacebookHost.AppEvents.Add(new FacebookAppEvent { Name = logEvent, ValueToSum = valueToSum, Parameters = parameters });
            Log("app event " + logEvent + (valueToSum.HasValue ? " value " + valueToSum.Value : "") +
                (parameters == null ? "" : " " + JsonConvert.SerializeObject(parameters)));
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                Log("RefreshCurrentAccessToken");
                Answer(callback, () =>
                {
                    string need = NeedUser();
                    if (need != null) return Failed("RefreshCurrentAccessToken", need);
                    // This stub issues a new local token with the same permissions and a later
                    // expiry, without asking Facebook.
                    AccessToken.CurrentAccessToken = NewToken(AccessToken.CurrentAccessToken.Permissions.ToList());
                    Log("access token refreshed");
                    return FacebookResult.Ok(TokenAnswer());
                });
            }

            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                Answer(callback, () => EmptyAppLink("FetchDeferredAppLinkData"));
            }
        }

        public static class Canvas
        {
            // Never pays: there is no payment service here.
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null,
                int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null,
                FacebookDelegate<IPayResult> callback = null)
            {
                Log("Pay " + action + " " + quantity + " x \"" + product + "\"");
                Answer(callback, () => Failed("Pay", "Pay is not available: no purchase was made"));
            }
        }
    }
}
