/*
 * Once StartRotation turns it on, the object either spins about its up axis or swings its local
 * yaw back and forth between two angles. StartRotation only stores the angles and the flag; Update
 * does the work each frame.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    [SerializeField]
    private float m_from;
    [SerializeField]
    private float m_to;
    [SerializeField]
    private bool isRotate;
    [SerializeField]
    protected float m_frequency = 0.75f;
    public void StartRotation(float fromAngle, float toAngle, bool rotate)
    {
        m_from = fromAngle;
        m_to = toAngle;
        isRotate = rotate;
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        if (!isRotate)
            return;
        Quaternion from = Quaternion.Euler(0, m_from, 0);
        Quaternion to = Quaternion.Euler(0, m_to, 0);
        // Equal angles mean a continuous spin of one degree per frame about the local up axis, so
        // the speed follows the frame rate.
        if (m_from == m_to)
        {
            transform.Rotate(Vector3.up, 1.0f);
        }
        else
        {
            // 0<= t <=1f
            var t = 0.5f * (1.0f + Mathf.Sin(Mathf.PI * Time.realtimeSinceStartup * m_frequency));
            // t follows real time and ignores time scale. With a frequency of 0.75, a full swing
            // out and back takes 2/0.75 ≈ 2.67 s, and time zero sits halfway between the two
            // angles.
            transform.localRotation = Quaternion.Lerp(from, to, t);
        }
    }
}
