/*
 * Raises OnFingerDown each time the UI event system reports a pointer pressing down on this
 * object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class FingerDownHandler : MonoBehaviour, IPointerDownHandler
{
    public UnityEvent OnFingerDown;

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        OnFingerDown.Invoke();
    }
}
