/*
 * Relays Unity pointer events (down, up, click, begin drag, drag) from a UI element to callbacks
 * supplied through SetUp, discarding the event data. Any callback left null is skipped, so a
 * caller can register only the gestures it needs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ChapterClickArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IDragHandler, IBeginDragHandler
{
    public UnityAction Click;
    public UnityAction Up;
    public UnityAction Down;
    public UnityAction Drag;
    public UnityAction BeginDrag;
    
    /// <summary>
    /// Replaces all five callbacks at once; passing null for one silences that gesture.
    /// </summary>
    public void SetUp(UnityAction down, UnityAction up, UnityAction click, UnityAction beginDrag, UnityAction drag)
    {
        Down = down;
        Up = up;
        Click = click;
        BeginDrag = beginDrag;
        Drag = drag;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Down != null)
        {
            Down.Invoke();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Up != null)
        {
            Up.Invoke();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Click != null)
        {
            Click.Invoke();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (Drag != null)
        {
            Drag.Invoke();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (BeginDrag != null)
        {
            BeginDrag.Invoke();
        }
    }
}
