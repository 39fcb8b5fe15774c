/*
 * Plays an animator trigger for this Toggle's state: On when the toggle is selected, Off when it
 * is not. Awake registers onChange through SetCallback, then fires the value-changed event once
 * with the current state so the starting state also gets its trigger.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    public class SGToggleAni : MonoBehaviour
    {
        public Animator Ani;

        public string On;

        public string Off;

        void Awake()
        {
            var toggle = GetComponent<Toggle>();
            toggle.SetCallback(onChange);

            //更新狀態
            toggle.onValueChanged.Invoke(toggle.isOn);
        }

        /// <summary>
        /// The trigger names come from the On and Off fields and must match triggers defined on the
        /// Animator.
        /// </summary>
        void onChange(bool isSelect)
        {
            if (isSelect)
            {
                Ani.SetTrigger(On);
            }
            else
            {
                Ani.SetTrigger(Off);
            }
        }
    }
}
