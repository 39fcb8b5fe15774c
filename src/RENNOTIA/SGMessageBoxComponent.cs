/*
 * Holds the message Text and the OK and Cancel buttons that SGMessageBox fills in and wires up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class SGMessageBoxComponent : MonoBehaviour
    {
        public Text Message;

        public Button ButtonOk;

        public Button ButtonCancel;
    }
}
