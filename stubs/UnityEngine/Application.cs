// Stand-in for the Unity engine (Application): lets the game's code run here; not the real Unity engine.
// Runs as an Android player; network reachability is set by the host, OpenURL and Quit are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static string identifier => "com.ralvivan.norlefen";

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
