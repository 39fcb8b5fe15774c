// Stand-in for the game's CharacterBehaviour: the player's character in the world.
using UnityEngine;

public class CharacterBehaviour : MonoBehaviour
{
    private static CharacterBehaviour s_instance;

    [SerializeField]
    private Animator m_animator;

    [SerializeField]
    private HeadLookAt m_headLookAt;

    /// <summary>Where the character lies down to sleep.</summary>
    [SerializeField]
    private Transform m_bed;

    public HeadLookAt HeadLookAt
    {
        get { return m_headLookAt; }
    }

    public bool InteractionsBlocked { get; private set; }

    public static CharacterBehaviour GetInstance()
    {
        if (s_instance == null)
            s_instance = FindObjectOfType<CharacterBehaviour>();
        return s_instance;
    }

    private void Awake()
    {
        s_instance = this;
        if (m_headLookAt == null)
            m_headLookAt = GetComponentInChildren<HeadLookAt>();
        if (m_headLookAt == null)
            m_headLookAt = gameObject.AddComponent<HeadLookAt>();
    }

    /// <summary>Puts the character in bed, asleep.</summary>
    public void Sleep()
    {
        if (m_bed != null)
        {
            transform.position = m_bed.position;
            transform.rotation = m_bed.rotation;
        }
        if (m_animator != null)
            m_animator.SetTrigger("Sleep");
    }

    public void Idle()
    {
        if (m_animator != null)
            m_animator.SetTrigger("Idle");
    }

    /// <summary>While blocked, the character does not react to the player.</summary>
    public void BlockInteractions(bool block)
    {
        InteractionsBlocked = block;
    }
}
