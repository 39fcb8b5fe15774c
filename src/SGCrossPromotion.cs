using UnityEngine;
using UnityEngine.UI;

public class SGCrossPromotion : MonoBehaviour
{
    [SerializeField] private bool isOpen;

    // Start is called before the first frame update
    void Start()
    {
        // Hidden at start unless enabled in the inspector; the click handler is attached either
        // way.
        this.gameObject.SetActive(isOpen);

        var btn = this.gameObject.GetComponent<Button>();
        btn.onClick.AddListener(OnCrossPromotion);
    }

    public void OnCrossPromotion()
    {
    }
}
