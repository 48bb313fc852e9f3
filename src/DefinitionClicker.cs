/*
 * On a pointer click, passes this object's stored word and definition to the display controller to
 * show as definition text.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DefinitionClicker : MonoBehaviour, IPointerClickHandler {
    public DisplayController displayController;
    public string def;
    public string word;

    public void OnPointerClick(PointerEventData eventData) {
        displayController.PopulateDefinitionText(word, def);
    }
}
