// Stand-in for the Unity event system (UnityEngine.EventSystems): EventTrigger entries and event data, and the host's
// input entry points (EventSystem.Tap / PointerDown / PointerUp) in place of touches.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerExit, PointerDown, PointerUp, PointerClick }

    public class BaseEventData { }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        readonly List<Entry> _triggers = new List<Entry>();
        public List<Entry> triggers { get { return _triggers; } }

        internal void Fire(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in _triggers.ToArray())
                if (e.eventID == id) Guard(() => e.callback.Invoke(data));
        }
        internal static void Guard(Action a)
        {
            try { a(); } catch (Exception ex) { Engine.LogException(ex); }
        }
    }

    public static class EventSystem
    {
        // A tap: the EventTrigger's PointerDown, PointerUp and PointerClick entries, then an interactable Button's onClick
        // (or Toggle.isOn = true), then OnMouseDown on the object's MonoBehaviours. Exceptions are logged, as Unity does.
        public static void Tap(GameObject go)
        {
            var trigger = go.GetComponentNoAdd<EventTrigger>();
            var data = new BaseEventData();
            if (trigger != null) { trigger.Fire(EventTriggerType.PointerDown, data); trigger.Fire(EventTriggerType.PointerUp, data); trigger.Fire(EventTriggerType.PointerClick, data); }
            var button = go.GetComponentNoAdd<Button>();
            var toggle = go.GetComponentNoAdd<Toggle>();
            if (button != null && button.interactable) EventTrigger.Guard(() => button.onClick.Invoke());
            else if (toggle != null && toggle.interactable) EventTrigger.Guard(() => toggle.isOn = true);
            foreach (var mb in go._comps.OfType<MonoBehaviour>().ToArray())
                if (mb._awake && !mb._destroyed) Engine.Send(mb, "OnMouseDown", new object[0]);
        }
        public static void PointerDown(GameObject go) { var t = go.GetComponentNoAdd<EventTrigger>(); if (t != null) t.Fire(EventTriggerType.PointerDown, new BaseEventData()); }
        public static void PointerUp(GameObject go) { var t = go.GetComponentNoAdd<EventTrigger>(); if (t != null) t.Fire(EventTriggerType.PointerUp, new BaseEventData()); }
    }
}
