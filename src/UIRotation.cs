using UnityEngine;
using UnityEngine.UI;

public class UIRotation : MonoBehaviour
{
    [SerializeField]
    private Vector3 Direction;
    [SerializeField]
    private float Speed;
    /// <summary>
    /// Caches the transform so Update does not fetch it each frame.
    /// </summary>
    private Transform mTransform;
    // Start is called before the first frame update
    void Start()
    {
        mTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Needs a parent. The object turns Direction * Speed degrees per frame, only while the
        // parent is active.
        if (transform.parent.gameObject.activeSelf == true)
            mTransform.Rotate(Direction * Speed, Space.Self);
    }
}
