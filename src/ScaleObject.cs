using UnityEngine;

/// <summary>
/// Carries no state, so adding it to a GameObject changes nothing at runtime.
/// </summary>
public class ScaleObject : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
