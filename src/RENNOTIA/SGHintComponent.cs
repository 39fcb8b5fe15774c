/*
 * Holds the Text reference that SGHint writes its hint message into.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class SGHintComponent : MonoBehaviour
    {
        public Text Hint;
    }
}
