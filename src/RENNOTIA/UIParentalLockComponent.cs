/*
 * Inspector references for the parental gate: question label, back button, and number buttons
 * indexed by digit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class UIParentalLockComponent : MonoBehaviour
    {
        public Text TextQuestion;
        public Button ButtonBack;
        public Button[] ButtonNumbers;
    }
}
