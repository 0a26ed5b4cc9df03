/*
 * Passes each drag's pointer delta to the action set last. With no action set, drags do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class Dragable : MonoBehaviour, IDragHandler
{
    private Action<Vector2> actionOnDrag;

    public void SetActionOnDrag(Action<Vector2> action)
    {
        actionOnDrag = action;
    }

    public void OnDrag(PointerEventData eventData)
    {
        actionOnDrag?.Invoke(eventData.delta);
    }
}
