using UnityEngine;

/// <summary>
/// One place of the world (a room, the garden) the camera can show.
/// </summary>
public class Environment : MonoBehaviour
{
}
