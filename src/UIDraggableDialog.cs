/*
 * Moves a dialog with the pointer: drag events on this object shift the localPosition of
 * dialogHandler, found among the parents if unassigned, by the mouse movement since the previous
 * event. The handler stays selected in the EventSystem while the drag lasts.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDraggableDialog : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public UIDepth dialogHandler;
    public RectTransform dialogContent;

    private RectTransform _rectTransform;
    private Vector3 _beginDragPosition;
    private Vector3 _dragPosition;
    private Vector3 _lastTouchOrMousePosition;

    private void Start()
    {
        if (!dialogHandler)
        {
            dialogHandler = GetComponentInParent<UIDepth>();
        }

        if (!_rectTransform)
        {
            _rectTransform = transform as RectTransform;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Baseline so the first OnDrag delta measures movement since the drag began.
        _lastTouchOrMousePosition = Input.mousePosition;

        if (dialogHandler)
        {
            _dragPosition = _beginDragPosition = dialogHandler.transform.localPosition;
            EventSystem.current.SetSelectedGameObject(dialogHandler.gameObject);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Delta comes from Input.mousePosition in screen pixels, not from eventData, and is added
        // unscaled.
        Vector3 delta = (Input.mousePosition - _lastTouchOrMousePosition);
        _lastTouchOrMousePosition = Input.mousePosition;

        // dialogContent only gates the move; nothing moves unless it is assigned.
        if (dialogHandler && dialogContent)
        {
            dialogHandler.transform.localPosition += delta;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Clears selection only if it is still the handler, keeping any selection changed during
        // the drag.
        if (dialogHandler && EventSystem.current.currentSelectedGameObject == dialogHandler.gameObject)
        {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
