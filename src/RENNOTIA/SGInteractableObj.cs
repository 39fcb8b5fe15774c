/*
 * Shows an enabled or disabled state by recoloring this object's Text or, if it has no Text, its
 * Image, using the Enable and Disable colors.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class SGInteractableObj : MonoBehaviour
    {
        public Color Enable;

        public Color Disable;

        public void Interactable(bool value)
        {
            var text = gameObject.GetComponent<Text>();
            if (text != null)
            {
                text.color = value ? Enable : Disable;
                // Returning here means an object that has both a Text and an Image only has its
                // Text recolored.
                return;
            }

            var image = gameObject.GetComponent<Image>();
            if (image != null)
            {
                image.color = value ? Enable : Disable;
            }
        }
    }
}
