using System;
using RENNOTIA;
using UnityEngine;

/// <summary>
/// The scene's view (SGPlaySchool derives from it), or a bare one made on first use.
/// </summary>
public class IAPView : MonoBehaviour
{
    public bool IsClickRestore { get; set; }

    public static IAPView GetInstance()
    {
        IAPView view = FindObjectOfType<IAPView>();
        if (view == null)
            view = new GameObject("IAPView").AddComponent<IAPView>();
        return view;
    }

    /// <summary>
    /// Shows the parental gate; the action runs only after it is passed.
    /// </summary>
    public void OpenURLParentLock(Action action)
    {
        SGUIBase<UIParentalLock>.Get.Unlock(EParentalLockKind.Default, () => action());
    }

    public void WarningDialog(string message)
    {
        InformationDialogManager.GetInstance().OpenDialog(message, true);
    }
}
