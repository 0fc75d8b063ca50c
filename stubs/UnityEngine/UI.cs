// Stand-in for Unity UI (UnityEngine.UI): graphics (Text, Image) and selectables (Button, Toggle, ToggleGroup, Slider);
// values are held, nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// UI components only hold the values the game sets; Toggle and ToggleGroup keep each other's
    /// lists in step so that turning one toggle on turns the rest of its group off.
    /// </summary>
    public abstract class Graphic : MonoBehaviour
    {
        static Material _defaultMaterial;
        static Material defaultGraphicMaterial { get { return _defaultMaterial ?? (_defaultMaterial = new Material(Shader.Find("UI/Default"))); } }
        Material _material;
        public Color color = Color.white;
        public bool raycastTarget = true;
        // Like Unity: reading gives the default UI material when none is set.
        public Material material { get { return _material ?? defaultGraphicMaterial; } set { _material = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        /// <summary>
        /// Empty for every graphic here, Image included, whereas Unity's Image sizes its
        /// RectTransform to its sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        Image _image;
        public bool interactable = true;
        public Image image { get { return _image != null ? _image : (_image = GetComponent<Image>()); } }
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
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn == value) return;
                if (!value && _group != null && !_group._toggles.Any(t => t != this && t._isOn)) return;
                _isOn = value;
                if (value && _group != null) _group.NotifyToggleOn(this);
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> _toggles = new List<Toggle>();
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (var t in _toggles.ToArray())
                if (t != toggle && t.isOn) t.isOn = false;
        }
    }

    public class Slider : MonoBehaviour { }

    // Instantiate copies the plain values of the stand-in UI components (game components get fresh defaults).
    internal static class StandInCopy
    {
        internal static void CopyValues(Component from, Component to)
        {
            if (from is Graphic g && to is Graphic tg) { tg.color = g.color; tg.raycastTarget = g.raycastTarget; }
            if (from is Text t && to is Text tt) tt.text = t.text;
            if (from is Image i && to is Image ti) { ti.sprite = i.sprite; ti.fillAmount = i.fillAmount; }
            if (from is Selectable s && to is Selectable ts) ts.interactable = s.interactable;
        }
    }
}
