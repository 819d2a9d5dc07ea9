// Stand-in for Stan's Assets' Facebook wrapper (SPFacebook, FB_*): lets the game's code run here; not the real Stan's Assets.
using System;
using System.Collections.Generic;
using Facebook.Unity;
using SA.Common.Pattern;
using UnityEngine;

public enum FB_ProfileImageSize { Square_256 }

public class FB_Result
{
    public FB_Result(string rawData, string error)
    {
        RawData = rawData;
        Error = error;
    }

    public string RawData { get; private set; }
    public string Error { get; private set; }
}

public class FB_PostResult : FB_Result
{
    public FB_PostResult(string rawData, string error) : base(rawData, error) { }
}

public class FB_UserInfo
{
    readonly Dictionary<FB_ProfileImageSize, Texture2D> images = new Dictionary<FB_ProfileImageSize, Texture2D>();

    public event Action<FB_UserInfo> OnProfileImageLoaded = delegate { };

    public string Id { get; private set; }
    public string Name { get; private set; }
    public string Email { get; private set; }
    public string Gender { get; private set; }
    public string FirstName { get; private set; }
    public string LastName { get; private set; }

    internal void Fill(IDictionary<string, object> me)
    {
        Id = Text(me, "id");
        Name = Text(me, "name");
        Email = Text(me, "email");
        Gender = Text(me, "gender");
        FirstName = Text(me, "first_name");
        LastName = Text(me, "last_name");
        if (me == null) images.Clear();
    }

    static string Text(IDictionary<string, object> d, string key)
    {
        object v;
        return d != null && d.TryGetValue(key, out v) ? v as string : null;
    }

    // Asks the Graph stand-in for the picture of that size; the image is raised on a later frame.
    public void LoadProfileImage(FB_ProfileImageSize size)
    {
        string name = size.ToString();
        string side = name.Substring(name.LastIndexOf('_') + 1);
        FB.API("/me/picture?width=" + side + "&height=" + side + "&redirect=false", HttpMethod.GET, result =>
        {
            if (!string.IsNullOrEmpty(result.Error)) return;
            IDictionary<string, object> data = (IDictionary<string, object>)result.ResultDictionary["data"];
            // The texture is blank and is only sized from the reply's width and height; the Stan's
            // Assets wrapper downloads the picture itself into the texture.
            images[size] = new Texture2D(Convert.ToInt32(data["width"]), Convert.ToInt32(data["height"]), TextureFormat.RGB24, false);
            Debug.Log("[Facebook] profile image " + size + " loaded");
            OnProfileImageLoaded(this);
        });
    }

    public Texture2D GetProfileImage(FB_ProfileImageSize size)
    {
        Texture2D image;
        return images.TryGetValue(size, out image) ? image : null;
    }
}

public class SPFacebook : Singleton<SPFacebook>
{
    public static event Action OnInitCompleteAction = delegate { };
    public static event Action<FB_Result> OnAuthCompleteAction = delegate { };
    public static event Action<FB_Result> OnUserDataRequestCompleteAction = delegate { };

    readonly FB_UserInfo info = new FB_UserInfo();

    public FB_UserInfo userInfo { get { return info; } }
    public bool IsInited { get { return FB.IsInitialized; } }
    public bool IsLoggedIn { get { return FB.IsLoggedIn; } }

    public void Init()
    {
        FB.Init(() => OnInitCompleteAction());
    }

    public void Login(params string[] scopes)
    {
        if (scopes == null || scopes.Length == 0) scopes = new[] { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(scopes, result =>
            OnAuthCompleteAction(new FB_Result(result.RawResult, result.Cancelled ? "Login cancelled" : result.Error)));
    }

    public void LoadUserData()
    {
        FB.API("/me?fields=id,name,first_name,last_name,email,gender", HttpMethod.GET, result =>
        {
            if (string.IsNullOrEmpty(result.Error)) info.Fill(result.ResultDictionary);
            OnUserDataRequestCompleteAction(new FB_Result(result.RawResult, string.IsNullOrEmpty(result.Error) ? null : result.Error));
        });
    }

    public void Logout()
    {
        FB.LogOut();
        info.Fill(null);
    }

    public void PostCallback(FB_PostResult result)
    {
        Debug.Log("[Facebook] post " + (result.Error == null ? "done: " + result.RawData : "failed: " + result.Error));
    }
}
