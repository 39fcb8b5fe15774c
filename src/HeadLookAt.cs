// Stand-in for the game's head look-at: turns a character's head toward a target until stopped.
using UnityEngine;

public class HeadLookAt : MonoBehaviour
{
    [SerializeField]
    private Transform m_head;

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
        Transform head = m_head != null ? m_head : transform;
        if (m_target != null && m_target.position != head.position)
            head.rotation = Quaternion.LookRotation(m_target.position - head.position);
    }
}
