/*
 * Extension helpers that attach listeners to UGUI controls, and each one returns silently when the
 * control is null. The Button, Toggle and Slider versions add to the control's built-in events.
 * SetPointerUp, SetSelect and SetTouch reuse or add an EventTrigger and append a new entry to it.
 * Every call adds another listener and never replaces one, so registering twice makes the callback
 * fire twice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace RENNOTIA
{
    public static class SGUIExt
    {
        public static void SetCallback(this Button btn, UnityAction callback)
        {
            if (btn != null)
            {
                btn.onClick.AddListener(callback);
            }
        }

        public static void SetCallback(this Toggle toggle, UnityAction<bool> callback)
        {
            if (toggle != null)
            {
                toggle.onValueChanged.AddListener(callback);
            }
        }

        public static void SetCallback(this Slider slider, UnityAction<float> callback)
        {
            if (slider != null)
            {
                slider.onValueChanged.AddListener(callback);
            }
        }

        public static void SetPointerUp(this Slider slider, UnityAction<PointerEventData> callback)
        {
            if (slider == null) return;

            // Reusing an existing trigger keeps all entries on one component.
            var evt = slider.GetComponent<EventTrigger>();

            if (evt == null)
            {
                evt = slider.gameObject.AddComponent<EventTrigger>();
            }

            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerUp;
            entry.callback.AddListener((data) =>
            {
                // PointerUp entries are dispatched with PointerEventData by the event system,
                // which is what this cast relies on.
                callback((PointerEventData)data);
            });
            evt.triggers.Add(entry);
        }

        public static void SetSelect(this Dropdown dropdown, UnityAction<BaseEventData> callback)
        {
            if (dropdown == null) return;

            var eventTrigger = dropdown.GetComponent<EventTrigger>();
            if (eventTrigger == null)
            {
                eventTrigger = dropdown.gameObject.AddComponent<EventTrigger>();
            }

            EventTrigger.Entry entry = new EventTrigger.Entry();
            // Fires when the event system selects the dropdown.
            entry.eventID = EventTriggerType.Select;
            entry.callback.AddListener((data) =>
            {
                callback(data);
            });
            eventTrigger.triggers.Add(entry);
        }

        public static void SetTouch(this Dropdown dropdown, UnityAction<BaseEventData> callback)
        {
            if (dropdown == null) return;

            var eventTrigger = dropdown.GetComponent<EventTrigger>();
            if (eventTrigger == null)
            {
                eventTrigger = dropdown.gameObject.AddComponent<EventTrigger>();
            }

            EventTrigger.Entry entry = new EventTrigger.Entry();
            // Uses the same PointerUp event as SetPointerUp, but passes the data on uncast.
            entry.eventID = EventTriggerType.PointerUp;
            entry.callback.AddListener((data) =>
            {
                callback(data);
            });
            eventTrigger.triggers.Add(entry);
        }
    }
}
