using UnityEngine;

/// <summary>
/// Finds what stands between a walker and its waypoint.
/// </summary>
public class CharacterMovementManager : MonoBehaviour
{
    /// <summary>
    /// The first collider on the straight line from the navigator to its current waypoint becomes
    /// its current obstacle (null when the line is clear). The floor layers are left out, since the
    /// walker stands on the floor.
    /// </summary>
    public void AvoidObstacles(NavigatorBehaviour nav)
    {
        nav.currentObstacle = null;
        if (nav.waypoints == null || nav.currentWaypoint >= nav.waypoints.Length)
            return;

        Vector3 from = nav.transform.position;
        Vector3 line = nav.waypoints[nav.currentWaypoint] - from;
        int mask = Physics.DefaultRaycastLayers;
        LayerMasksDefinitions layers = LayerMasksDefinitions.GetInstance();
        if (layers != null)
            mask &= ~layers.floorLayerMask.value;
        RaycastHit hit;
        if (line.magnitude > 0 && Physics.Raycast(new Ray(from, line), out hit, line.magnitude, mask))
            nav.currentObstacle = hit.collider;
    }
}
