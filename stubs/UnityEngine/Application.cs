// Stand-in for the Unity engine (Application): lets the game's code run here; not the real Unity engine.
// Runs as an Android player; network reachability is set by the host, OpenURL and Quit are recorded.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isMobilePlatform => true;
        public static bool isEditor => false;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static string identifier => "com.ralvivan.norlefen";
        public static string productName => "Pet Jump";
        public static string version => "1.0";
        public static string dataPath => AppContext.BaseDirectory;

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "petjump-persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitCalled { get; set; }

        public static void OpenURL(string url)
        {
            Debug.Log("[OpenURL] " + url);
            OpenedUrls.Add(url);
        }

        public static void Quit()
        {
            QuitCalled = true;
            Debug.Log("[Application] Quit");
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Only so that `using UnityEngine.SocialPlatforms;` resolves; the scripts use nothing from it.
    public interface ILocalUser { }
}
