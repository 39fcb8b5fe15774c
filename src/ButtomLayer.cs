// Missing game class rebuilt from its callers: the settings dialog's bottom button row.
using UnityEngine;
using UnityEngine.UI;

public class ButtomLayer : MonoBehaviour
{
    public Button RedemptionButton;
    public Button LogOutButton;
}
