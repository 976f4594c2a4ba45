// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.EventSystems) and TextMesh Pro
// (TMPro): the components the game's scripts and its view use, holding their state; nothing is
// drawn. Clicks come from the host, which calls the handlers as Unity's event system would.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public float alphaHitTestMinimumThreshold;
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Slider : MonoBehaviour
    {
        public class SliderEvent : UnityEvent<float> { }
        float current;
        public float minValue = 0, maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : MonoBehaviour
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        ToggleGroup toggleGroup;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group
        {
            get => toggleGroup;
            set { toggleGroup?.toggles.Remove(this); toggleGroup = value; value?.toggles.Add(this); }
        }
        /// <summary>Turning one toggle of a group on turns the others off, as a click does.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (on && toggleGroup != null)
                    foreach (var t in toggleGroup.toggles.ToArray()) if (t != this) t.isOn = false;
                onValueChanged.Invoke(on);
            }
        }
    }

    /// <summary>
    /// Keeps the content's scroll offset in pixels: the content is as tall as its active children,
    /// the view as tall as this object, as a vertical layout would lay them out.
    /// </summary>
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        float offset;
        public RectTransform content;
        public float horizontalNormalizedPosition { get; set; }

        float Overflow
        {
            get
            {
                float height = 0;
                if (content != null)
                    foreach (var child in content.children)
                        if (child.gameObject.activeSelf) height += ((RectTransform)child).sizeDelta.y;
                return height - ((RectTransform)transform).sizeDelta.y;
            }
        }
        public float verticalNormalizedPosition
        {
            get => Overflow <= 0 ? 0 : 1 - Mathf.Clamp01(offset / Overflow);
            set => offset = Overflow <= 0 ? 0 : (1 - Mathf.Clamp01(value)) * Overflow;
        }
        public void OnBeginDrag(PointerEventData eventData) { }
        public void OnDrag(PointerEventData eventData) => offset = Mathf.Clamp(offset + eventData.delta.y, 0, System.Math.Max(0, Overflow));
        public void OnEndDrag(PointerEventData eventData) { }
    }

    public class LayoutGroup : MonoBehaviour { }
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour { }
    public class PointerEventData
    {
        public Vector2 delta;
        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace TMPro
{
    public class TMP_InputField : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}
