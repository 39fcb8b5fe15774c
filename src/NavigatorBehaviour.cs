/*
 * Moves a transform toward one destination or along a waypoint path, one Update step at a time,
 * and raises events when a move starts, is redirected, arrives or is cancelled. Move stores the
 * path and speed, sets Moving and asks the scene's CharacterMovementManager to avoid obstacles.
 * Update then walks the waypoints in order, snapping to the floor and steering rotation, until the
 * last one is passed. Arrival and cancellation both clear the path and the Moving flag.
 */
using UnityEngine;

public class NavigatorBehaviour : MonoBehaviour
{
    /// <summary>
    /// userInput is passed through from the direct Move; the waypoint overload always reports
    /// false.
    /// </summary>
    public delegate void NavigationHandler(Transform navigator, Vector3 destination, bool userInput);
    public delegate void NavigationArriveHandler(Transform navigator, Vector3 destination);

    public event NavigationHandler OnMoveToPosition;
    public event NavigationHandler OnChangedPath;

    public event NavigationArriveHandler OnArrivedAtPosition;
    public event NavigationHandler OnCanceledMovement;

    public Vector3 movementDestination;
    public Vector3[] waypoints;
    /// <summary>
    /// Index into waypoints of the point being approached; every Move resets it to 0.
    /// </summary>
    public int currentWaypoint;

    public Collider currentObstacle;
    public Renderer mainRenderer;

    /// <summary>
    /// Heading Update rotates toward, set each frame to face the current waypoint.
    /// </summary>
    protected Quaternion m_desiredRotation;

    CharacterMovementManager m_movementManager;
    public float speedWalking = 3;

    /// <summary>
    /// Speed picked by Move from the distance to the destination; Update copies it into
    /// currentSpeed.
    /// </summary>
    private float targetSpeed = 3;
    private float currentSpeed = 3;
    
    //---------------------------------------------------------------------
    // Getters / Setters
    //---------------------------------------------------------------------

    public bool Moving { get; private set; }
    
    //---------------------------------------------------------------------
    // GetRelativeSpeed
    //---------------------------------------------------------------------

    public float GetRelativeSpeed()
    {
        // Ratio of current speed to walking speed, e.g. 1.5 with speedWalking 3 gives 0.5.
        return currentSpeed / speedWalking;
    }

    //---------------------------------------------------------------------
    // CanMove
    //---------------------------------------------------------------------

    public virtual bool CanMove()
    {
        // Base navigators can always move; an override returning false makes both Move overloads
        // do nothing.
        return true;
    }

    //---------------------------------------------------------------------
    // Start
    //---------------------------------------------------------------------

    void Start()
    {
        // Looked up only once here, so a manager added to the scene later is never picked up.
        m_movementManager = FindObjectOfType<CharacterMovementManager>();
    }

    //---------------------------------------------------------------------
    // Move
    //---------------------------------------------------------------------

    public virtual void Move(Vector3 destination, bool userInput)
    {
        // Without a CharacterMovementManager in the scene, moves are ignored.
        if (!CanMove() || m_movementManager == null)
            return;

        float distance = Vector3.Distance(destination, transform.position);
        // Speed scales with the squared distance capped at 1. A target 0.5 away gives 0.25 ×
        // speedWalking, one 1 or more away gives full speed, and zero distance gives zero speed.
        targetSpeed = Mathf.Clamp01(distance * distance) * speedWalking;

        currentObstacle = null;

        movementDestination = destination;
        currentWaypoint = 0;

        // A direct move becomes a one-point path, so Update treats both overloads the same way.
        waypoints = new[] { movementDestination };

        // OnMoveToPosition fires for a fresh move, OnChangedPath when a move already in progress
        // is redirected.
        if (!Moving)
        {
            if (OnMoveToPosition != null)
                OnMoveToPosition(transform, destination, userInput);
        }
        else
        {
            if (OnChangedPath != null)
                OnChangedPath(transform, destination, userInput);
        }

        m_movementManager.AvoidObstacles(this);

        // Set last, so the event choice above still sees the state from before this call.
        Moving = true;
    }
    //---------------------------------------------------------------------

    // Move along pathway.
    public virtual void Move( Vector3[] waypoints )
    {
        if (!CanMove() || m_movementManager == null)
            return;

        for (var i = 0; i < waypoints.Length; i++)
            Debug.DrawLine(waypoints[i], waypoints[i] + Vector3.up, Color.cyan, 3);

        // The caller's array is stored by reference, and Update later overwrites its y values. It
        // must hold at least one point for the destination lookup below.
        this.waypoints = waypoints;         // Cache the path

        movementDestination = waypoints[waypoints.Length - 1];     // Save destination
        currentWaypoint = 0;                // Move to first waypoint in path

        float distance = Vector3.Distance( movementDestination, transform.position );
        // Unlike the direct move, speed has a floor of 0.1. A destination 0.2 away gives 0.04,
        // which is raised to 0.1 × speedWalking.
        targetSpeed = Mathf.Clamp(distance * distance, 0.1f, 1f) * speedWalking;


        if (!Moving)
        {
            if (OnMoveToPosition != null)
                OnMoveToPosition(transform, waypoints[waypoints.Length - 1], false);
        }
        else
        {
            if (OnChangedPath != null)
                OnChangedPath(transform, waypoints[waypoints.Length - 1], false);
        }

        // Make sure not to collide with utility objects along the way
        m_movementManager.AvoidObstacles( this );

        Moving = true;
    }

    //---------------------------------------------------------------------
    // Update
    //---------------------------------------------------------------------

    public virtual void Update()
    {
        if (Moving)
        {
            currentSpeed = targetSpeed;

            // The arrival threshold is one frame of travel at walking speed, e.g. 3 × 1/60 = 0.05
            // units; within it the next waypoint is taken.
            float distanceToWaypoint = Vector3.Distance(transform.position, waypoints[currentWaypoint]);
            bool arrivedAtDestination = false;

            // Check if arrived at current waypoint and move to next
            if ( distanceToWaypoint >= Time.deltaTime * speedWalking )
            {
                StayGrounded();
                m_movementManager.AvoidObstacles( this );

                // Make sure we're not pushed off the path and always head toward the next waypoint
                waypoints[currentWaypoint].y = transform.position.y;
            }
            else
            {
                // Advancing here lets the steering below aim at the next waypoint in the same
                // frame.
                currentWaypoint++;
                if (currentWaypoint >= waypoints.Length)
                {
                    arrivedAtDestination = true;
                    // ArrivedAtPosition nulls waypoints, so arrivedAtDestination makes the
                    // steering below skip indexing it.
                    ArrivedAtPosition();
                }
            }

            // Move Towards waypoint
            if (!arrivedAtDestination)
            {
                m_desiredRotation = Quaternion.LookRotation(waypoints[currentWaypoint] - transform.position);
                // Travels along the current facing rather than straight at the waypoint, so the
                // path curves while the rotation catches up.
                transform.Translate(transform.forward * Time.deltaTime * currentSpeed, Space.World);
            }

            // Smooth rotation when hitting a breakpoint
            var maxAngle =  720f;                       
            
            // The turn rate rises from 720 to 900 degrees per second within 3 units of the
            // waypoint, or when the heading is off by 120 degrees or more.
            if ( distanceToWaypoint <= 3f || Quaternion.Angle( m_desiredRotation, transform.rotation ) >= 120f)            
                maxAngle = 900f;
            

            transform.rotation = Quaternion.RotateTowards(transform.rotation, m_desiredRotation, Time.deltaTime * maxAngle);
        }
    }

    protected void StayGrounded()
    {
        // Casts down from 3 units above, up to 100 units, against the floor layer. Only the height
        // changes, and with no hit the position is kept.
        Ray ray = new Ray(transform.position + Vector3.up * 3, Vector3.down);
        RaycastHit hit;

        if(Physics.Raycast( ray, out hit, 100, LayerMasksDefinitions.GetInstance().floorLayerMask.value ))
        {
            Vector3 RayPosition = transform.position;
            RayPosition.y = hit.point.y;
            transform.position = RayPosition;
        }
    }

    //---------------------------------------------------------------------
    // Stop movement
    //---------------------------------------------------------------------

    public void Stop()
    {
        // Does nothing when not moving, so OnCanceledMovement fires only for an active move.
        if ( Moving )
            CancelMovement();
    }

    //---------------------------------------------------------------------
    // ArrivedAtDestination
    //---------------------------------------------------------------------
    protected void ArrivedAtPosition()
    {
        // Arrival reports the actual position, while cancellation below reports the intended
        // destination.
        Moving = false;
        currentObstacle = null;
        waypoints = null;
        if (OnArrivedAtPosition != null)
            OnArrivedAtPosition(transform, transform.position);
    }

    //---------------------------------------------------------------------
    // CancelMovement
    //---------------------------------------------------------------------
    protected void CancelMovement()
    {
        Moving = false;
        currentObstacle = null;
        waypoints = null;
        if (OnCanceledMovement != null)
            OnCanceledMovement(transform, movementDestination, false);
    }
}
