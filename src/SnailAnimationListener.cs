/*
 * Turns four public method calls into matching events: MoveForward raises BeginMove, Stop raises
 * EndMove, Turn raises Turned and Appear raises Appeared. A call with no subscriber does nothing.
 */
using System;
using UnityEngine;

public class SnailAnimationListener : MonoBehaviour
{
    public event Action BeginMove;
    public void MoveForward()
    {
        if(BeginMove != null)
        {
            BeginMove();
        }
    }

    public event Action EndMove;
    public void Stop()
    {
        if(EndMove != null)
        {
            EndMove();
        }
    }

    public event Action Turned;
    public void Turn()
    {
        if(Turned != null)
        {
            Turned();
        }
    }

    public event Action Appeared;
    public void Appear()
    {
        if(Appeared != null)
        {
            Appeared();
        }
    }
}
