using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the input field prefab and sets its placeholder hint.
/// </summary>
public class InputFieldController : MonoBehaviour
{
    /// <summary>
    /// The font size is a fraction of the screen height, as for every UIElement.
    /// </summary>
    public void InitPlaceholderText(string text, float targetFontSize)
    {
        Text placeholderText = gameObject.GetComponent<InputField>().placeholder.GetComponent<Text>();
        placeholderText.text = text;
        placeholderText.fontSize = Mathf.FloorToInt(targetFontSize * gameObject.GetComponent<UIElement>().displayController.screenHeight);
    }
}
