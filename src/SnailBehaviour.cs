/*
 * Drives a clickable snail through a loop of hiding, appearing, moving between waypoints and
 * turning toward the next one. Update advances the timed states and moves or rotates the
 * transform. Listener events switch states and fire animator triggers, so both halves must agree
 * on the state values. A click hides the snail and remembers its state, which decides the trigger
 * used when it reappears.
 */
using System.Diagnostics;
using UnityEngine;

public class SnailBehaviour : PressableObject
{
    /// <summary>
    /// Starts hidden, so the first appearance follows the hiding delay; the Idle previous state
    /// then makes it start moving.
    /// </summary>
    private SnailState m_state = SnailState.Hiding;
    private SnailState m_prevState = SnailState.Idle;

    [SerializeField]
    private Animator m_animator;

    [SerializeField]
    private AudioSource m_popInAudioSource;

    [SerializeField]
    private AudioSource m_popOutAudioSource;

    /// <summary>
    /// Seconds spent hiding, reset when the snail appears again.
    /// </summary>
    private float m_timer = 0;

    [SerializeField]
    private SnailAnimationListener m_animationListener;

    [SerializeField]
    private GameObject[] m_waypoints;
    /// <summary>
    /// Index of the waypoint being approached, wrapping to 0 after the last.
    /// </summary>
    private int m_waypointIdx = 0;

    private void Start()
    {
        // Without a listener nothing leaves Appearing, so the snail stays in that state after its
        // first appearance.
        if (m_animationListener != null)
        {
            m_animationListener.BeginMove += () =>
            {
                // Moving starts only from Idle, so a BeginMove during any other state is ignored.
                if (m_state == SnailState.Idle)
                    m_state = SnailState.Moving;
            };

            m_animationListener.EndMove += () =>
            {
                // Reaching a waypoint sets BeginTurning, and the next EndMove turns that into the
                // Turn trigger and the Turning state that Update rotates in.
                if (m_state == SnailState.BeginTurning)
                {
                    m_animator.SetTrigger("Turn");
                    m_state = SnailState.Turning;
                }

                if (m_state == SnailState.Moving)
                    m_state = SnailState.Idle;
            };

            m_animationListener.Turned += () =>
            {
                // Once Update has aligned the heading and set EndTurning, Turned resumes moving
                // through Idle.
                if (m_state == SnailState.EndTurning)
                {
                    m_animator.SetTrigger("TurnToMove");
                    m_state = SnailState.Idle;
                }
            };
            
            m_animationListener.Appeared += () =>
            {
                m_animator.ResetTrigger("Appear");
                // Resumes what the click interrupted: moving resumes through Idle, and any turning
                // phase resumes in Turning. Any other previous state leaves m_state unchanged.
                switch (m_prevState)
                {
                    case SnailState.Idle:
                    case SnailState.Moving:
                        m_animator.SetTrigger("AppearToMove");
                        m_state = SnailState.Idle;
                        break;

                    case SnailState.Turning:
                    case SnailState.EndTurning:
                        m_animator.SetTrigger("AppearToTurn");
                        m_state = SnailState.Turning;
                        break;

                    case SnailState.BeginTurning:
                        m_animator.SetTrigger("AppearToTurn");
                        m_state = SnailState.Turning;
                        break;
                }

                m_timer = 0.0f;
            };
        }
    }

    void Update()
    {        
        switch(m_state)
        {
            case SnailState.Hiding:
                m_timer += Time.deltaTime;
                // Appears after more than 4.5 seconds hidden. The pop-out sound plays 0.75 seconds
                // late, and only in the gardening environment.
                if(m_timer > 4.5f)
                {
                    m_state = SnailState.Appearing;            
                    if (EnvironmentManager.GetInstance().CurrentEnvirontment.name == "GardeningActivityEnvironment")
                    {
                        m_popOutAudioSource.PlayDelayed(0.75f);
                    }
                    // Restores MoveMultiplier to 1 after hiding set it to 100.
                    m_animator.SetFloat("MoveMultiplier", 1f);
                    m_animator.SetTrigger("Appear");
                }
            break;

            case SnailState.Moving:
            {
                Vector3 pos = this.transform.position;
                Vector3 target = m_waypoints[m_waypointIdx].transform.position;
                // Moves 0.05 units per second. Within 0.005 the waypoint counts as reached, and
                // the index wraps, e.g. with 3 waypoints index 2 goes to 0.
                float step = Time.deltaTime * 0.05f;

                this.transform.position = Vector3.MoveTowards(pos, target, step);

                if (Vector3.Distance(transform.position, target) <= 0.005f)
                {
                    m_waypointIdx = (m_waypointIdx + 1) % m_waypoints.Length;
                    m_state = SnailState.BeginTurning;
                }
            }
            break;
            
            case SnailState.Turning:
            {
                Vector3 source = this.transform.position;
                Vector3 target = m_waypoints[m_waypointIdx].transform.position;
                float step = Time.deltaTime * 0.05f;

                // Turns the heading by at most 0.05 radians per second toward the next waypoint;
                // the turn ends once it is within 1 degree.
                this.transform.rotation = Quaternion.LookRotation(Vector3.RotateTowards(transform.forward, target - source, step, 0.0f));

                if (Vector3.Angle(transform.forward, target - source) < 1f)
                {
                    m_state = SnailState.EndTurning;
                }
            }
            break;
        }
    }

    public override void Clicked()
    {       
        // Clicks while Hiding or Appearing only reach the base handler.
        switch(m_state)
        {
        case SnailState.Idle:
        case SnailState.Moving:
        case SnailState.BeginTurning:            
            Hide("Hide");
            break;

        case SnailState.Turning:
        case SnailState.EndTurning:
            Hide("TurnToHide");
            break;
        }

        base.Clicked();
    }

    private void Hide(string trigger)
    {
        // A short hop of 0.075 upward, with a second tween bringing it back down when the first
        // completes.
        Tweens.PlayTweenPosition(transform, transform.position + new Vector3(0, 0.075f, 0), 0, 0.1f, Tweens.EasingMode.outQuad, () => {
                Tweens.PlayTweenPosition(transform, transform.position - new Vector3(0, 0.075f, 0), 0.1f, Tweens.EasingMode.outQuad);
        } );
        

        m_popInAudioSource.Play();
        m_animator.SetFloat("MoveMultiplier", 100f);
        m_animator.SetTrigger(trigger);
        // Saves the interrupted state so the Appeared handler can pick the matching trigger.
        m_prevState = m_state;
        m_state = SnailState.Hiding;
    }

    [Conditional("UNITY_EDITOR")]
    private void OnDrawGizmosSelected()
    {
        // Draws the waypoint loop in the editor, including the closing segment from the last
        // waypoint back to the first.
        for (int i = 0; i < m_waypoints.Length - 1; ++i)
        {
            Gizmos.DrawLine(m_waypoints[i].transform.position, m_waypoints[i + 1].transform.position);
        }

        Gizmos.DrawLine(m_waypoints[m_waypoints.Length - 1].transform.position, m_waypoints[0].transform.position);
    }
}
