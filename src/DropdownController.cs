using UnityEngine;

/// <summary>
/// Sits on the dropdown prefab and knows the display it belongs to.
/// </summary>
public class DropdownController : MonoBehaviour
{
    public DisplayController displayController;
}
