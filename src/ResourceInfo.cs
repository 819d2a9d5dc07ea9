// One entry of ResourceConfig's list: an asset name and its path after the pet's folder.
[System.Serializable]
public class ResourceInfo {
    public string name;
    public string path;
}
