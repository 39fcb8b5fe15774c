using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tab of the events panel.
/// </summary>
public class SGActivityToggle : MonoBehaviour
{
    public Toggle SGToggle;
    public GameObject NewMark;

    /// <summary>
    /// Shows the "new" mark until the activity has been looked at.
    /// </summary>
    public void OnChangeState(bool looked)
    {
        if (NewMark != null)
            NewMark.SetActive(!looked);
    }
}
