/*
 * Sets the display controller's flag for dragging the submitted answers box when a drag on this
 * object starts, and clears it when the drag ends.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectDragHandler : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public DisplayController displayController;

    public void OnBeginDrag(PointerEventData eventData)
    {
        displayController.isDraggingSubmittedAnswersBox = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        displayController.isDraggingSubmittedAnswersBox = false;
    }
}
