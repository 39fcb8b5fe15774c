using UnityEngine;

/// <summary>
/// World object that can be tapped: a pointer released over it as a button calls Clicked, unless
/// world input is suspended.
/// </summary>
public class PressableObject : MonoBehaviour, IInteractable
{
    public bool HasActiveInteraction()
    {
        return false;
    }

    public void OnPointerDown(InputManager.MyTouch touch)
    {
    }

    public void OnPointerDrag(InputManager.MyTouch touch)
    {
    }

    public void OnPointerUp(InputManager.MyTouch touch)
    {
    }

    public void OnPointerUpAsButton(InputManager.MyTouch touch)
    {
        WorldInteractionManager world = WorldInteractionManager.GetInstance();
        if (world == null || !world.SuspendInput)
            Clicked();
    }

    public virtual void Clicked()
    {
    }
}
