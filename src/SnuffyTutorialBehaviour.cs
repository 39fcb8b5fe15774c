/*
 * Moves a character toward a target at a fixed speed and locks the player out during the run. One
 * frame after Run, it turns the main character's head toward it, plays two random barks, and
 * blocks interactions and world input. Everything is released once it comes within 0.01 of the
 * target.
 */
using System.Collections;
using UnityEngine;

public class SnuffyTutorialBehaviour : MonoBehaviour
{
    [SerializeField] private float m_speed;
    [SerializeField] private Animator m_animator;
    [SerializeField] private AudioSource m_audioSource;
    [SerializeField] private AudioClip[] m_barks;

    /// <summary>
    /// Null until Run is called, yet Update reads it every frame, so Run must come first.
    /// </summary>
    private Transform m_target;

    private bool m_locked;

    public void Run(Transform target)
    {
        m_target = target;
        StartCoroutine(Lock());
    }

    private void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, m_target.position, m_speed * Time.deltaTime);
        // Checked only while locked; if the target is reached before locking, the next Update
        // after locking still finds it in range and unlocks.
        if (m_locked && Vector3.Distance(transform.position, m_target.position) < 0.01f)
        {
           Unlock();
        }
    }

    private IEnumerator Lock()
    {
        yield return new WaitForEndOfFrame();
        Debug.LogFormat("SnuffyTutorialBehaviour::Update - Locking Environment at {0}", System.DateTime.Now);
        CharacterBehaviour.GetInstance().HeadLookAt.LookAt(this.transform);
        AudioManager.GetInstance().PlayVoice(m_barks.Pick(), 0.5f, VoiceOverCharacterSource.Snuffy);
        AudioManager.GetInstance().PlayVoice(m_barks.Pick(), 2.5f, VoiceOverCharacterSource.Snuffy);
        CharacterBehaviour.GetInstance().BlockInteractions(true);
        WorldInteractionManager.GetInstance().SuspendInput = true;
        m_locked = true;
    }

    private void Unlock()
    {
        Debug.LogFormat("SnuffyTutorialBehaviour::Update - Unlocking Environment at {0}", System.DateTime.Now);
        CharacterBehaviour.GetInstance().HeadLookAt.Stop();
        CharacterBehaviour.GetInstance().BlockInteractions(false);
        WorldInteractionManager.GetInstance().SuspendInput = false;
        m_locked = false;
    }
}
