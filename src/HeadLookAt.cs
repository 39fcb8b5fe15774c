using UnityEngine;

/// <summary>
/// Turns a character's head toward a target until stopped.
/// </summary>
public class HeadLookAt : MonoBehaviour
{
    private Transform m_target;

    public void LookAt(Transform target)
    {
        m_target = target;
    }

    public void Stop()
    {
        m_target = null;
    }

    private void LateUpdate()
    {
        if (m_target != null && m_target.position != transform.position)
            transform.rotation = Quaternion.LookRotation(m_target.position - transform.position);
    }
}
