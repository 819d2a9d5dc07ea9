using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform m_Player;
    Transform m_CameraTransform;
    [SerializeField]
    private float smoothness = 1.0f;
    [SerializeField]
    private float Yoffset = 18.0f;

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// Finds the player object to track
    /// </summary>
    void Awake()
    {
        // The player is looked up by tag only if none is assigned and one is in the scene.
        if (m_Player == null && GameObject.FindGameObjectWithTag("Player") != null)
        {
            m_Player = GameObject.FindGameObjectWithTag("Player").transform;
        }
        m_CameraTransform = transform;
    }

    /// <summary>
    /// LateUpdate is called every frame, if the Behaviour is enabled.
    /// </summary>
    void LateUpdate()
    {
        if (this.m_Player != null)
        {
            this.TrackPlayer();
        }
    }

    /// <summary>
    /// Updates the position of the camera based on the Player Object
    /// </summary>
    void TrackPlayer()
    {
        // The target height never rises above the camera's current height: Min(player y, camera y
        // minus 18) plus 18. With the camera at 30 and the player at 20 or 40 it stays at 30; with
        // the player at 5 it drops to 23.
        Vector3 newCameraPosition = new Vector3(m_CameraTransform.position.x, Mathf.Min(this.m_Player.transform.position.y, this.transform.position.y - Yoffset) + Yoffset, m_CameraTransform.position.z);
        // smoothness is the top speed in units per second, so the camera lags behind fast jumps.
        m_CameraTransform.position = Vector3.MoveTowards(m_CameraTransform.position, newCameraPosition, smoothness * Time.deltaTime);
    }
}
