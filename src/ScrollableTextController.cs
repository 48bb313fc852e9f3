/*
 * Sets the padding of the vertical layout inside a scrollable text element from a FloatPadding of
 * screen fractions, and recomputes it whenever the padding changes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScrollableTextController : UIElement
{
    FloatPadding _padding;

    public FloatPadding Padding
    {
        get
        {
            return _padding;
        }
        set
        {
            _padding = value;
            UpdateSize();
        }
    }

    public void InitPadding(FloatPadding tempPadding)
    {
        Padding = tempPadding;
    }

    public override void UpdateSize()
    {
        VerticalLayoutGroup verticalLayoutGroupRef = base.GetComponentInChildren<VerticalLayoutGroup>();

        RectOffset newPadding = new RectOffset();
        // Top and bottom scale by screen height and left and right by screen width, truncated to
        // whole pixels; the padding is set before the base sizing runs.
        newPadding.top = (int)(Padding.top * displayController.screenHeight);
        newPadding.bottom = (int)(Padding.bottom * displayController.screenHeight);
        newPadding.left = (int)(Padding.left * displayController.screenWidth);
        newPadding.right = (int)(Padding.right * displayController.screenWidth);

        verticalLayoutGroupRef.padding = newPadding;

        base.UpdateSize();
    }
}
