/*
 * Builds three name-to-path lookup tables in Awake from one serialized list, prefixing each stored
 * path with "Bird", "Cat" or "Dog", and then drops the list. The static Main field holds the
 * instance whose Awake ran last, so callers should use it only after Awake. Both lookup methods
 * choose a table from the type string and give an empty string for any name that is not found.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceConfig : MonoBehaviour {
    public static ResourceConfig Main;
    [SerializeField]
    List<ResourceInfo> _allResourcesList;

    Dictionary<string, string> _birdResourcesContainerDict;
    Dictionary<string, string> _catResourcesContainerDict;
    Dictionary<string, string> _dogResourcesContainerDict;

    void Awake() {
        Main = this;

        _birdResourcesContainerDict = new Dictionary<string, string>();
        _catResourcesContainerDict = new Dictionary<string, string>();
        _dogResourcesContainerDict = new Dictionary<string, string>();

        // Dictionary.Add throws on a duplicate key, so every ResourceInfo name must be unique. For
        // example, name "x" with path "/a" is stored as "Bird/a", "Cat/a" and "Dog/a".
        foreach( var item in _allResourcesList ) {
            _birdResourcesContainerDict.Add( item.name, "Bird" + item.path );
            _catResourcesContainerDict.Add( item.name, "Cat" + item.path );
            _dogResourcesContainerDict.Add( item.name, "Dog" + item.path );
        }

        // After this step only the three dictionaries hold the data, and the list field is null.
        _allResourcesList.Clear();
        _allResourcesList = null;
    }

    public string GetAssetPath( string name, string type ) {
        string resPath = System.String.Empty;

        switch( type ) {
            case "Dog":
                resPath = _dogResourcesContainerDict.ContainsKey( name ) ? _dogResourcesContainerDict[name] : System.String.Empty;
                break;
            case "Cat":
                resPath = _catResourcesContainerDict.ContainsKey( name ) ? _catResourcesContainerDict[name] : System.String.Empty;
                break;
            case "Bird":
                resPath = _birdResourcesContainerDict.ContainsKey( name ) ? _birdResourcesContainerDict[name] : System.String.Empty;
                break;
            // Any other type string, including null, falls back to the dog table.
            default:
                resPath = _dogResourcesContainerDict.ContainsKey( name ) ? _dogResourcesContainerDict[name] : System.String.Empty;
                break;
        }

        return resPath;
    }

    /// <summary>
    /// Builds the list eagerly, with one entry per key in input order and an empty string for each
    /// missing key, so results line up with the keys.
    /// </summary>
    public IEnumerable<string> GetAssetPathAtRange( IEnumerable<string> keys, string type ) {
        List<string> resPath = new List<string>();

        switch( type ) {
            case "Dog":
                foreach( var key in keys ) {
                    resPath.Add( _dogResourcesContainerDict.ContainsKey( key ) ? _dogResourcesContainerDict[key] : System.String.Empty );
                }
                break;
            case "Cat":
                foreach( var key in keys ) {
                    resPath.Add( _catResourcesContainerDict.ContainsKey( key ) ? _catResourcesContainerDict[key] : System.String.Empty );
                }
                break;
            case "Bird":
                foreach( var key in keys ) {
                    resPath.Add( _birdResourcesContainerDict.ContainsKey( key ) ? _birdResourcesContainerDict[key] : System.String.Empty );
                }
                break;
            default:
                foreach( var key in keys ) {
                    resPath.Add( _dogResourcesContainerDict.ContainsKey( key ) ? _dogResourcesContainerDict[key] : System.String.Empty );
                }
                break;
        }

        return resPath;
    }

}
