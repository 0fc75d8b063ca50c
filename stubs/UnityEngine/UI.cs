// Stand-in for Unity UI (UnityEngine.UI): graphics (Text, Image) and selectables (Button, Toggle, ToggleGroup, Slider),
// plus ScrollRect and InputField; values are held, nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material _defaultMaterial;
        public static Material defaultGraphicMaterial { get { return _defaultMaterial ?? (_defaultMaterial = new Material(Shader.Find("UI/Default"))); } }
        Material _material;
        public Color color = Color.white;
        public bool raycastTarget = true;
        // Like Unity: reading gives the default UI material when none is set.
        public virtual Material material { get { return _material ?? defaultGraphicMaterial; } set { _material = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public float fillAmount = 1f;
        public Type type;
    }

    public class Selectable : UIBehaviour
    {
        Image _image;
        public bool interactable = true;
        public Image image { get { return _image ? _image : (_image = GetComponent<Image>()); } set { _image = value; } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;
        ToggleGroup _group;

        public ToggleGroup group
        {
            get { return _group; }
            set
            {
                if (_group != null) _group._toggles.Remove(this);
                _group = value;
                if (_group != null) { _group._toggles.Add(this); if (_isOn) _group.NotifyToggleOn(this); }
            }
        }
        // The setter fires onValueChanged only on a change; in a group, turning one on turns the others off.
        public bool isOn { get { return _isOn; } set { Set(value, true); } }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }
        void Set(bool value, bool notify)
        {
            if (_isOn == value) return;
            if (!value && _group != null && !_group.allowSwitchOff && !_group._toggles.Any(t => t != this && t._isOn)) return;
            _isOn = value;
            if (value && _group != null) _group.NotifyToggleOn(this, notify);
            if (notify) onValueChanged.Invoke(value);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> _toggles = new List<Toggle>();
        public bool allowSwitchOff;
        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in _toggles.ToArray())
                if (t != toggle && t.isOn)
                {
                    if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
                }
        }
        public bool AnyTogglesOn() { return _toggles.Any(t => t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return _toggles.Where(t => t.isOn); }
        public void SetAllTogglesOff(bool sendCallback = true)
        {
            bool old = allowSwitchOff; allowSwitchOff = true;
            foreach (var t in _toggles.ToArray()) { if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
            allowSwitchOff = old;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0f, maxValue = 1f;
        float _value;
        public float value
        {
            get { return _value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue
        {
            get { return maxValue == minValue ? 0 : Mathf.InverseLerp(minValue, maxValue, _value); }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content, viewport;
        public bool horizontal = true, vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        float _h, _v = 1f;
        public float horizontalNormalizedPosition { get { return _h; } set { _h = value; onValueChanged.Invoke(new Vector2(_h, _v)); } }
        public float verticalNormalizedPosition { get { return _v; } set { _v = value; onValueChanged.Invoke(new Vector2(_h, _v)); } }
        public void StopMovement() { }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        string _text = "";
        public string text { get { return _text; } set { value = value ?? ""; if (value == _text) return; _text = value; onValueChanged.Invoke(value); } }
    }

    // Instantiate copies the plain values of the stand-in UI components (game components get fresh defaults).
    internal static class StandInCopy
    {
        internal static void CopyValues(Component from, Component to)
        {
            if (from is Graphic g && to is Graphic tg) { tg.color = g.color; tg.raycastTarget = g.raycastTarget; }
            if (from is Text t && to is Text tt) tt.text = t.text;
            if (from is Image i && to is Image ti) { ti.sprite = i.sprite; ti.fillAmount = i.fillAmount; }
            if (from is Selectable s && to is Selectable ts) ts.interactable = s.interactable;
            if (from is Behaviour b && to is Behaviour tb) tb.enabled = b.enabled;
        }
    }
}
