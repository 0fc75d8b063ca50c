// Stand-in for the Unity event system (UnityEngine.EventSystems): EventTrigger entries and event data, and the host's
// input entry points (EventSystem.Tap / PointerDown / PointerUp) in place of touches.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public enum EventTriggerType
    {
        PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select,
        Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
        public bool used { get; private set; }
        public void Use() { used = true; }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
        public GameObject pointerPress;
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        List<Entry> _triggers = new List<Entry>();
        public List<Entry> triggers { get { return _triggers; } set { _triggers = value; } }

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

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        // A tap: the EventTrigger's PointerDown, PointerUp and PointerClick entries, then an interactable Button's onClick
        // (or Toggle.isOn = true), then OnMouseDown on the object's MonoBehaviours. Exceptions are logged, as Unity does.
        public static void Tap(GameObject go)
        {
            var trigger = go.GetComponentNoAdd<EventTrigger>();
            var data = Data(go);
            if (trigger) { trigger.Fire(EventTriggerType.PointerDown, data); trigger.Fire(EventTriggerType.PointerUp, data); trigger.Fire(EventTriggerType.PointerClick, data); }
            var button = go.GetComponentNoAdd<Button>();
            var toggle = go.GetComponentNoAdd<Toggle>();
            if (button && button.interactable) EventTrigger.Guard(() => button.onClick.Invoke());
            else if (toggle && toggle.interactable) EventTrigger.Guard(() => toggle.isOn = true);
            foreach (var mb in go.GetComponents<MonoBehaviour>())
                if (mb._awake && !mb._destroyed) Engine.Send(mb, "OnMouseDown", new object[0]);
        }
        public static void PointerDown(GameObject go) { var t = go.GetComponentNoAdd<EventTrigger>(); if (t) t.Fire(EventTriggerType.PointerDown, Data(go)); }
        public static void PointerUp(GameObject go) { var t = go.GetComponentNoAdd<EventTrigger>(); if (t) t.Fire(EventTriggerType.PointerUp, Data(go)); }
        static PointerEventData Data(GameObject go) { return new PointerEventData(current) { pointerPress = go }; }
    }
}
