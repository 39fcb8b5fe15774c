// Missing game class rebuilt from its callers: the shop view's dialogs and parental gate.
using System;
using RENNOTIA;
using UnityEngine;

/// <summary>
/// The scene's view (SGPlaySchool derives from it), or a bare one made on first use.
/// </summary>
public class IAPView : MonoBehaviour
{
    private static IAPView instance;

    public bool IsClickRestore { get; set; }

    public static IAPView GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(IAPView)) as IAPView;
            if (instance == null)
                instance = new GameObject("IAPView").AddComponent<IAPView>();
        }
        return instance;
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
