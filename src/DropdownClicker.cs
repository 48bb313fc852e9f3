/*
 * On each click, sets the scroll sensitivity to 80 on the first active ScrollRect on this object
 * or its descendants; nothing happens if there is none.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropdownClicker : MonoBehaviour, IPointerClickHandler {
    public void OnPointerClick(PointerEventData eventData) {
        ScrollRect scrollRect = GetComponentInChildren<ScrollRect>();
        if (scrollRect) {
            scrollRect.scrollSensitivity = 80.0f;
        }
    }
}
