/*
 * Each call flips the dropdown object between active and inactive, and, if a background Image is
 * assigned, turns that image on exactly when the dropdown ends up active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class PageToggle : MonoBehaviour
    {
        public GameObject UIDropdown;
        public Image BG;

        public void OnToggle()
        {
            if (UIDropdown)
            {
                //toggle the status
                UIDropdown.SetActive(!UIDropdown.activeSelf);
                if (BG)
                    BG.enabled = UIDropdown.activeSelf;
            }
        }
    }
}
