// Stand-in for Stan's Assets common pattern/util classes: lets the game's code run here; not the real Stan's Assets.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        // Finds the live one, or creates it on a new GameObject named after the type that survives scene loads.
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        _instance = go.AddComponent<T>();
                        DontDestroyOnLoad(go);
                    }
                }
                return _instance;
            }
        }

        // True when no instance is live (never created, or destroyed).
        public static bool IsDestroyed
        {
            get { return _instance == null; }
        }

        protected virtual void OnDestroy()
        {
            if (_instance == this) _instance = null;
        }
    }
}

namespace SA.Common.Util
{
    public static class IdFactory
    {
        private static int _last;

        public static int NextId
        {
            get { return ++_last; }
        }
    }
}
