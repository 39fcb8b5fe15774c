using System;
using UnityEngine;

/// <summary>
/// Raises OnPressedEscape when the back key (Escape) goes down.
/// </summary>
public class UIGlobalInteractions : Singleton<UIGlobalInteractions>
{
    public event Action OnPressedEscape;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && OnPressedEscape != null)
            OnPressedEscape();
    }
}
