/*
 * Forwards UI pointer-click, select and deselect events on one GameObject to optional delegates,
 * each of which receives that GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 事件监听: hands pointer clicks and selection changes of a GameObject to delegates.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, ISelectHandler, IDeselectHandler
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;
    public VoidDelegate onSelect;
    public VoidDelegate onDeselect;

    /// <summary>
    /// Reuses an existing listener or adds one, so every Get on the same object shares one
    /// component; assigning a delegate with = replaces any earlier handler.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) onClick(gameObject);
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null) onSelect(gameObject);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (onDeselect != null) onDeselect(gameObject);
    }
}
