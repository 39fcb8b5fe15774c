/*
 * A MonoBehaviour with an empty Awake, so attaching it changes nothing.
 */
using UnityEngine;

public class SGCloseFunction : MonoBehaviour
{
    void Awake()
    {
    }
}
