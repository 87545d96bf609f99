// Stand-in for Unity's UI and event types (UnityEngine.UI: Graphic, Text, Image, Button, Slider, ScrollRect;
// UnityEngine: CanvasGroup; UnityEngine.Events: UnityEvent, UnityAction; UnityEngine.EventSystems:
// EventSystem, IPointerDownHandler, PointerEventData), written for this project's player: plain holders of
// what the game's code sets; a UnityEvent calls its listeners; the event system answers whether the host
// marked the current touch as over a UI object.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable] public abstract class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> m_calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_calls.Add(call);
        public void RemoveListener(UnityAction call) => m_calls.Remove(call);
        public void RemoveAllListeners() => m_calls.Clear();
        public void Invoke() { foreach (var c in m_calls.ToArray()) c(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
    }

    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static EventSystem s_current, s_detached;
        // The scene's enabled EventSystem, or a detached one when the scene has none.
        public static EventSystem current => s_current ? s_current : s_detached ??= new EventSystem();
        void OnEnable() { s_current = this; }
        void OnDisable() { if (s_current == this) s_current = null; }
        // A touch that began on UI stays over it while some object that takes pointer-down is still
        // shown there; once the panel is gone, the finger is over the game.
        public bool IsPointerOverGameObject(int pointerId) => Input.touchOverUI &&
            System.Linq.Enumerable.Any(Engine.AllGameObjects, go => go.activeInHierarchy && go.GetComponent<IPointerDownHandler>() != null);
    }
}

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
        // Placeholder sprites and fonts carry no pixel size, so the rect keeps its size.
        public virtual void SetNativeSize() { }
    }
    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public FontStyle fontStyle;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float m_fillAmount = 1;
        public float fillAmount { get => m_fillAmount; set => m_fillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        // As in Unity, the target graphic seen as an Image; the editor points it at the object's own Image.
        public Image image { get => (targetGraphic ? targetGraphic : targetGraphic = GetComponent<Image>()) as Image; set => targetGraphic = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float minValue = 0, maxValue = 1;
        float m_value;
        public float value { get => m_value; set => m_value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class ScrollRect : UIBehaviour
    {
        public Vector2 normalizedPosition;
    }
}
