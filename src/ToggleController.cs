/*
 * Turns a Unity Toggle into a checkbox or radio button drawn with the game controller's sprites,
 * as a UIElement. InitToggle expects Position to be set already. It remembers that position, picks
 * the border and icon sprites, then nudges the toggle image down by an amount that depends on its
 * full or half size. Image and icon sizes are both fractions of screen height, and the UpdateSize
 * override reapplies them, along with the nudge, whenever the base element is resized.
 * MoveOffscreen and UnmoveOffscreen switch Position between the display's offscreen spot and the
 * remembered one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleController : UIElement
{
    public const string TOGGLE_TYPE_CHECKBOX = "checkbox";
    public const string TOGGLE_TYPE_RADIO = "radio";

    public const string TOGGLE_SIZE_FULL = "full";
    public const string TOGGLE_SIZE_HALF = "half";

    public Toggle toggle;
    public Image iconImage;
    public string toggleType;
    public string toggleSize;

    public Vector2 originalPosition;
    /// <summary>
    /// Holds the pixels the toggle image was last moved down; this is undone before each new nudge.
    /// </summary>
    public float previousAdjustmentAmount;

    public void InitToggle(GameController tempController, Toggle tempToggle, string tempToggleType, string tempToggleSize)
    {
        controller = tempController;

        originalPosition = this.Position;

        toggle = tempToggle;

        // Index 0 is the Image on the toggle graphic itself, so index 1 is the first Image nested
        // under it; if there are fewer than two Images, this throws.
        iconImage = toggle.image.GetComponentsInChildren<Image>()[1];

        SetToggleType(tempToggleType);

        toggleSize = tempToggleSize;

        AdjustTogglePosition();

        UpdateImageSize();
    }   

    public void SetToggleType(string toggleType)
    {
        this.toggleType = toggleType;


        // Both axes scale by screen height, so the icon keeps its shape on any screen width.
        Vector2 checkmarkSize = new Vector2(UIDefs.SETUP_TOGGLE_ICON_WIDTH, UIDefs.SETUP_TOGGLE_ICON_HEIGHT) * new Vector2(controller.displayController.screenHeight, controller.displayController.screenHeight);

        // Any other type string leaves the sprites and icon size unchanged, though toggleType
        // still records it.
        if (this.toggleType == TOGGLE_TYPE_CHECKBOX)
        {
            toggle.image.sprite = controller.checkboxBorderSprite;
            iconImage.sprite = controller.checkSprite;
        }

        else if (this.toggleType == TOGGLE_TYPE_RADIO)
        {
            toggle.image.sprite = controller.radioButtonBorderSprite;
            iconImage.sprite = controller.radioSprite;
        }

        else
            return;


        iconImage.GetComponent<RectTransform>().sizeDelta = checkmarkSize;
    }

    public void AdjustTogglePosition()
    {
        // This check lets UpdateSize run before InitToggle assigns toggle, for example from the
        // Size setter during UIElement.Init.
        if (toggle)
        {
            Image toggleImage = toggle.image;

            Vector2 newPosition = toggleImage.transform.position;

            // put back in place
            if (previousAdjustmentAmount != 0)
            {
                // Adding back the last nudge first keeps repeated calls from drifting: with a last
                // nudge of 10 and a new one of 12, the image moves a net 2 pixels down.
                newPosition.y += previousAdjustmentAmount;
            }

            float adjustmentAmount;

            // An unknown size returns before anything is written, so the image stays where it was.
            if (toggleSize == TOGGLE_SIZE_FULL)
            {
                adjustmentAmount = UIDefs.SETUP_TOGGLE_ADJUSTMENT * controller.displayController.screenHeight;
            }
            else if (toggleSize == TOGGLE_SIZE_HALF)
            {
                adjustmentAmount = UIDefs.SETUP_TOGGLE_HALF_ADJUSTMENT * controller.displayController.screenHeight;
            }
            else
                return;

            // move it down a bit
            newPosition.y -= adjustmentAmount;

            previousAdjustmentAmount = adjustmentAmount;

            // assign new position
            toggleImage.transform.position = newPosition;
        }

    }
 
    public override void UpdateSize()
    {
        // Base sizing runs first; then the toggle image and icon are resized and the nudge is
        // reapplied.
        base.UpdateSize();

        UpdateImageSize();

        AdjustTogglePosition();
    }

    public void UpdateImageSize()
    {
        if (toggle)
        {
            Vector2 toggleImageSize = new Vector2(UIDefs.SETUP_TOGGLE_WIDTH, UIDefs.SETUP_TOGGLE_HEIGHT) * new Vector2(controller.displayController.screenHeight, controller.displayController.screenHeight);
            toggle.image.GetComponent<RectTransform>().sizeDelta = toggleImageSize;

            Vector2 checkmarkSize = new Vector2(UIDefs.SETUP_TOGGLE_ICON_WIDTH, UIDefs.SETUP_TOGGLE_ICON_HEIGHT) * new Vector2(controller.displayController.screenHeight, controller.displayController.screenHeight);
            iconImage.GetComponent<RectTransform>().sizeDelta = checkmarkSize;
        }
    }

    public void MoveOffscreen()
    {
        // offscreenPosition is read as a screen fraction, since UpdatePosition scales Position by
        // screen size.
        this.Position = displayController.offscreenPosition;
    }

    public void UnmoveOffscreen()
    {
        this.Position = originalPosition;
    }
}
