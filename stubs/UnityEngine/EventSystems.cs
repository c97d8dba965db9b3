// Part of the Unity engine stand-in: UnityEngine.EventSystems (EventSystem, event data, handler interfaces, ExecuteEvents).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class BaseEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public int clickCount { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerEnter { get; set; }
        /// <summary>The UI is screen-space overlay, which has no camera.</summary>
        public Camera pressEventCamera { get { return null; } }
    }

    public class EventSystem : UIBehaviour
    {
        GameObject m_Selected;

        /// <summary>The EventSystem enabled last (null when none is).</summary>
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get { return m_Selected; } }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        /// <summary>Sends OnDeselect to the old selection and OnSelect to the new one.</summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // This stub has no re-entry guard: Unity refuses, with an error, a selection change
            // made from inside an OnSelect or OnDeselect handler, while here the nested call goes
            // ahead.
            if (selected == m_Selected) return;
            GameObject old = m_Selected;
            m_Selected = null;
            ExecuteEvents.Execute<IDeselectHandler>(old, pointer, (h, d) => h.OnDeselect(d));
            m_Selected = selected;
            ExecuteEvents.Execute<ISelectHandler>(selected, pointer, (h, d) => h.OnSelect(d));
        }

        /// <summary>
        /// Reads the flag that StandIn sets, instead of asking the current input module as Unity
        /// does.
        /// </summary>
        public bool IsPointerOverGameObject() { return StandIn.s_PointerOverUI; }

        /// <summary>As set by StandIn.SetPointerOverUI.</summary>
        public bool IsPointerOverGameObject(int pointerId) { return StandIn.s_PointerOverUI; }

        /// <summary>Nothing is drawn, so no UI element is hit: the list is left empty.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); }

        void OnEnable() { current = this; }

        /// <summary>
        /// When this EventSystem was current, current becomes null here even if another EventSystem
        /// is still enabled; Unity instead falls back to another enabled one.
        /// </summary>
        void OnDisable() { if (current == this) current = null; }
    }

    /// <summary>Delivers events to handler components. Nothing is drawn or raycast: StandIn.Click stands for a person's click.</summary>
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        /// <summary>Calls every enabled handler of type T on target; true if there was one.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (Object.IsNull(target)) return false;
            List<T> handlers = Handlers<T>(target);
            foreach (T h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        /// <summary>Executes on the first object up from root that has a handler, and returns that object.</summary>
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            GameObject go = GetEventHandler<T>(root);
            if (go != null) Execute(go, eventData, callbackFunction);
            return go;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            if (Object.IsNull(root)) return null;
            for (Transform t = root.m_Transform; t != null; t = t.m_Parent)
                if (Handlers<T>(t.m_GameObject).Count > 0) return t.m_GameObject;
            return null;
        }

        static List<T> Handlers<T>(GameObject go)
        {
            List<T> list = new List<T>();
            if (!go.activeInHierarchy) return list;
            foreach (Component c in go.m_Components)
            {
                Behaviour b = c as Behaviour;
                if (c is T && (b == null || b.isActiveAndEnabled)) list.Add((T)(object)c);
            }
            return list;
        }
    }
}
