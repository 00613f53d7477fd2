// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): the
// components keep their state (colour, sprite, fill, text, toggles); EventSystem.current holds the
// object a click selected (the host sets it) and RaycastAll finds the graphics under a point.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite;
        /// <summary>Kept between 0 and 1, as Unity does.</summary>
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        /// <summary>
        /// Unlike Unity's Toggle, setting isOn raises no onValueChanged and ignores toggle groups.
        /// </summary>
        public bool isOn;
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Unlike Unity's Slider, setting this neither clamps it to the slider's range nor raises
        /// onValueChanged.
        /// </summary>
        public float value;
    }

    public class Outline : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : Behaviour
    {
        [System.NonSerialized] GameObject m_Selected;

        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject => m_Selected;
        public void SetSelectedGameObject(GameObject selected) => m_Selected = selected;

        internal override void OnEnableInternal() => current = this;

        /// <summary>Active raycast-target graphics whose screen rectangle holds the point, top-most (last drawn) first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            var hits = World.Objects.Where(g => g.InScene && g.activeInHierarchy)
                .SelectMany(g => g.components).OfType<UI.Graphic>()
                .Where(gr => gr.enabled && gr.raycastTarget && gr.transform is RectTransform)
                .Where(gr =>
                {
                    var rt = (RectTransform)gr.transform;
                    Rect r = rt.rect;
                    Vector3 s = rt.lossyScale, p = rt.position;
                    return new Rect(p.x + r.x * s.x, p.y + r.y * s.y, r.width * s.x, r.height * s.y).Contains(eventData.position);
                })
                .Reverse();
            // Appends without clearing the list first, unlike Unity, which clears it.
            foreach (var gr in hits) raycastResults.Add(new RaycastResult { gameObject = gr.gameObject });
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        /// <summary>Records the event where the host can read it (Host.AnalyticsEvents).</summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Host.AnalyticsEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, eventData));
            // Always Ok here; Unity can return other results, such as AnalyticsDisabled.
            return AnalyticsResult.Ok;
        }
    }
}
