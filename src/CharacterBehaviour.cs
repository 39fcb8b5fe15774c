/*
 * Wraps the character's animator triggers, its head look-at and a flag that blocks interactions.
 * The Sleep and Idle triggers are skipped when no Animator is assigned.
 */
using UnityEngine;

/// <summary>
/// The player's character in the world.
/// </summary>
public class CharacterBehaviour : MonoBehaviour
{
    [SerializeField]
    private Animator m_animator;

    private HeadLookAt m_headLookAt;

    public HeadLookAt HeadLookAt
    {
        get { return m_headLookAt; }
    }

    public bool InteractionsBlocked { get; private set; }

    public static CharacterBehaviour GetInstance()
    {
        return FindObjectOfType<CharacterBehaviour>();
    }

    private void Awake()
    {
        // Uses a HeadLookAt from the children, else adds one on this object, so HeadLookAt is set
        // once Awake has run.
        m_headLookAt = GetComponentInChildren<HeadLookAt>();
        if (m_headLookAt == null)
            m_headLookAt = gameObject.AddComponent<HeadLookAt>();
    }

    public void Sleep()
    {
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
