using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings dialog's bottom button row.
/// </summary>
public class ButtomLayer : MonoBehaviour
{
    public Button RedemptionButton;
    public Button LogOutButton;
}
