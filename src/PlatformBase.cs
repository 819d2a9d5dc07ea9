using UnityEngine;

/// <summary>
/// This class contains the base methods of platform.
/// </summary>
public class PlatformBase : MonoBehaviour
{
    private Transform myTransform;

    private void Start()
    {
        myTransform = transform;
    }

    #region General Methods
    /// <summary>
    /// Update the rotation values.
    /// </summary>
    /// <param name="angle">Angle.</param>
    protected virtual void OnRotate(Vector3 angle)
    {
        // myTransform is set in Start, so a rotate event arriving before Start hits a null
        // transform.
        myTransform.localEulerAngles = angle;
    }
    #endregion

    //End of PlatformBase class.
}
