/*
 * Forwards a pointer click on this object to the display controller, which shows the attached
 * question's wrong answers.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AlphagramClicker : MonoBehaviour, IPointerClickHandler {
    public DisplayController displayController;
    public Question question;
    public void OnPointerClick(PointerEventData eventData) {
        displayController.PopulateWrongAnswersBox(question);
    }
}
