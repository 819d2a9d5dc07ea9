using System;
using System.Collections.Generic;
using UnityEngine;

public class ResourceLoader : MonoBehaviour {
    public static ResourceLoader Main;

    void Awake() {
        Main = this;
    }

    // Each overload loads every path from Resources and calls back at once with name -> asset, in
    // the order of the given names; an entry is null where no asset of that type is at its path.
    public void GetAssetAtRange( Dictionary<string, string> nameToPath, Action<Dictionary<string, Material>> onLoaded ) {
        onLoaded( LoadAll<Material>( nameToPath ) );
    }

    public void GetAssetAtRange( Dictionary<string, string> nameToPath, Action<Dictionary<string, GameObject>> onLoaded ) {
        onLoaded( LoadAll<GameObject>( nameToPath ) );
    }

    Dictionary<string, T> LoadAll<T>( Dictionary<string, string> nameToPath ) where T : UnityEngine.Object {
        Dictionary<string, T> assets = new Dictionary<string, T>();

        foreach( var item in nameToPath ) {
            assets.Add( item.Key, string.IsNullOrEmpty( item.Value ) ? null : Resources.Load( item.Value ) as T );
        }

        return assets;
    }

}
