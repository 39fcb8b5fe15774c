using System;
using UnityEngine;

/// <summary>
/// The unlock is saved in PlayerPrefs. It never unlocks by itself: only a delivered purchase, a
/// restore or treasure unlock, or an accepted redemption code call SetFreemiumUnlocked(true).
/// </summary>
public class IAPManager : Singleton<IAPManager>
{
    private const string FreemiumKey = "IAPManager.FreemiumUnlocked";
    /// <summary>The key RedemptionHandler sets when a code is accepted.</summary>
    private const string RedemptionKey = "RENNOTIA.Redemption.Unlock.garvibex.miffy.gift101";

    public event Action OnUnlockedFreemium;

    public static bool FreemiumUnlocked
    {
        get { return PlayerPrefs.GetInt(FreemiumKey, 0) == 1; }
    }

    public static bool RedemptionUnlocked
    {
        get { return PlayerPrefs.GetInt(RedemptionKey, 0) == 1; }
    }

    public void SetFreemiumUnlocked(bool unlocked)
    {
        PlayerPrefs.SetInt(FreemiumKey, unlocked ? 1 : 0);
        PlayerPrefs.Save();
        if (unlocked && OnUnlockedFreemium != null)
            OnUnlockedFreemium();
    }

    /// <summary>
    /// purchased is true for a delivered purchase and false for a restore; both unlock.
    /// </summary>
    public void DoPurchaseSuccess(bool purchased)
    {
        Debug.LogFormat("IAPManager::DoPurchaseSuccess - {0}", purchased ? "purchased" : "restored");
        SetFreemiumUnlocked(true);
    }
}
