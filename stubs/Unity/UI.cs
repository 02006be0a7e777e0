// Stand-in for Unity's UI package (UnityEngine.UI), UnityEngine.Events and UnityEngine.EventSystems.
// Not rebuilt: nothing is drawn or laid out; pointer events come from the host through Engine.SendPointer.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) calls.Add(call); }
        public void Invoke()
        {
            foreach (UnityAction a in calls.ToArray()) a();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    /// <summary>
    /// This class carries no fields and needs no EventSystem, whereas Unity's constructor takes
    /// one.
    /// </summary>
    public class PointerEventData
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Text : Graphic
    {
        string m_Text = "";
        int m_FontSize = 14;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }

    public class Image : Graphic
    {
        Sprite m_Sprite;
        float m_FillAmount = 1f;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : MonoBehaviour
    {
        bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The event data is ignored here, while Unity's Button reacts only to the left button
            // and also checks parent canvas groups.
            if (interactable && isActiveAndEnabled) m_OnClick.Invoke();
        }
    }
}
