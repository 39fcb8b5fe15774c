using UnityEngine;

/// <summary>
/// The living room's chest, opened and closed with a tap.
/// </summary>
public class ToyChest : PressableObject
{
    [SerializeField]
    private Animator m_animator;

    [SerializeField]
    private AudioSource m_openSound;

    public bool IsOpen { get; private set; }

    /// <summary>Opens the chest; the opening sound plays only when playSound is set.</summary>
    public void OpenChest(bool playSound)
    {
        IsOpen = true;
        if (m_animator != null)
            m_animator.SetTrigger("Open");
        if (playSound && m_openSound != null)
            m_openSound.Play();
    }

    public override void Clicked()
    {
        if (IsOpen)
        {
            IsOpen = false;
            if (m_animator != null)
                m_animator.SetTrigger("Close");
        }
        else
        {
            OpenChest(true);
        }
        base.Clicked();
    }
}
