// Stand-in for the game's Environment: one place of the world (a room, the garden) the camera can show.
using UnityEngine;

public class Environment : MonoBehaviour
{
}
