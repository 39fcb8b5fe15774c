using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's dialog, else one made from Resources/Prefabs/InformationDialog. OpenDialog shows a
/// message; the OK button closes it.
/// </summary>
public class InformationDialogManager : MonoBehaviour
{
    private const string PrefabPath = "Prefabs/InformationDialog";
    private static InformationDialogManager instance;

    [SerializeField] Text MessageText;
    [SerializeField] Button OkButton;

    public static InformationDialogManager GetInstance()
    {
        if (instance == null)
            instance = FindObjectOfType(typeof(InformationDialogManager)) as InformationDialogManager;
        if (instance == null)
        {
            GameObject dialog = Instantiate(Resources.Load<GameObject>(PrefabPath));
            dialog.name = "InformationDialog";
            instance = dialog.GetComponent<InformationDialogManager>();
            dialog.SetActive(false);
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
        OkButton.onClick.AddListener(CloseDialog);
    }

    /// <summary>
    /// Shows message; showOkButton false leaves the dialog without its OK button.
    /// </summary>
    public void OpenDialog(string message, bool showOkButton)
    {
        MessageText.text = message;
        OkButton.gameObject.SetActive(showOkButton);
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// Sets the OK button's label (a Text under it, if the dialog has one) to the localised key.
    /// </summary>
    public void SetLocalizedUIText(string key)
    {
        Text label = OkButton.GetComponentInChildren<Text>(true);
        if (label != null)
            label.text = LocalisationManager.Instance.GetText(key);
    }

    void CloseDialog()
    {
        gameObject.SetActive(false);
    }
}
