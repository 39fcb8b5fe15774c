/*
 * Holds the countdown and unlock labels, the user-center and unlock buttons, and the TW and EN
 * rest images that SGRest updates.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class SGRestComponent : MonoBehaviour
    {
        public Text TextCountDown;

        public Text TextUnlock;

        public Button ButtonUserCenter;

        public Button ButtonUnlock;

        public Image ImageRestTW;
        public Image ImageRestEN;
    }
}
