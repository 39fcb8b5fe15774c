using UnityEngine;

/// <summary>
/// Which tutorial steps the player has seen, kept in PlayerPrefs.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    private const string DayTwoSnuffyKey = "Tutorial.DayTwoSnuffyIntroduced";

    public bool DayTwoSnuffyIntroduced
    {
        get { return PlayerPrefs.GetInt(DayTwoSnuffyKey, 0) == 1; }
        set
        {
            PlayerPrefs.SetInt(DayTwoSnuffyKey, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
