/*
 * Manages the display's full-screen state, window resolution, clearing of panel contents and
 * refreshing of resizable and dynamic UI. The full-screen flag is saved through the settings
 * controller, and both resolution methods only act when it is off; otherwise they show a dialog.
 * Typed width and height are applied at once, while a dropdown choice is only stored in
 * selectedResolution with a flag set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class DisplayController : MonoBehaviour
{
    //Display things
    public Vector2 offscreenPosition = new Vector2(50, 50);
    public int maxTeamNameLength = 15;
    public bool isFullScreen = true;
    public bool showBorders = true;
    public bool showQuestionAlerts = true;

    public void ToggleFullScreen()
    {
        isFullScreen = !isFullScreen;
        // The new value is saved before it is applied to Screen.
        controller.settingsController.SaveSetting("isFullScreen", isFullScreen);

        Screen.fullScreen = isFullScreen;
        if(isFullScreen == true)
        {
            // On entering full screen, the window is resized to the monitor's current resolution.
            Resolution screen = Screen.currentResolution;
            Screen.SetResolution(screen.width, screen.height, isFullScreen);
        }
    }

    public void ClearPanels()
    {
        foreach (var tempPanel in controller.settingsPanels)
        {
            DestroyAllObjectsInPanel(tempPanel);
        }
        foreach (var tempPanel in panels)
        {
            DestroyAllObjectsInPanel(tempPanel);
        }
    }

    public void DestroyAllObjectsInPanel(GameObject targetPanel)
    {
        foreach (Transform child in targetPanel.transform)
        {
            // A child that is itself a settings panel is kept, so settings panels nested in a
            // cleared panel survive.
            if(controller.settingsPanels.Contains(child.gameObject) == false)
                Destroy(child.gameObject);
        }
    }
    public void UpdateAllResizableUIElements()
    {
        int i = 0;
        foreach (var resizable in resizableUIElements)
        {
            resizable.Resize();
            i++;
        }
    }

    public void ApplyResolutionFromDropdown()
    {
        if (isFullScreen == false)
        {
            // Only looks up and records the chosen resolution; Screen.SetResolution is not called
            // here.
            int resIndex = resolutionDropdown.value;
            selectedResolution = controller.resolutionController.getResolutionByIndex(resIndex);
            resolutionChangedFromDropdown = true;

        }
        else
        {
            UpdateDialogBox($"You must turn off full-screen mode before setting resolutions.", "OK");
            ShowDialogBoxPanel();

        }
    }

    public void ApplyResolution()
    {    
        if (isFullScreen == false)
        {
            // Convert.ToInt32 throws on non-numeric text, so no resolution is set in that case.
            screenWidth = System.Convert.ToInt32(screenWidthBox.text);
            screenHeight = System.Convert.ToInt32(screenHeightBox.text);

            Screen.SetResolution(screenWidth, screenHeight, isFullScreen);
            doScreenUpdate = true;
        }
        else
        {
            UpdateDialogBox($"You must turn off full-screen mode before setting resolutions.", "OK");
            ShowDialogBoxPanel();

        }
    }

    //There is some intermittent bug where the resolution will mix and match between the width and height. 
    //This is to catch it and fix it when it does.
    IEnumerator ResolutionObserver()
    {
        // Runs a single comparison and then yields once, so each start of the coroutine checks
        // only once; the stored size is made to follow the actual screen.
        if (Screen.width != screenWidth || Screen.height != screenHeight)
        {
            screenWidth = Screen.width;
            screenHeight = Screen.height;

        }
        yield return null;
    }

    public void UpdateDynamicPanels()
    {
        InitQuestionsPanel();
        UpdateStatsPanel();
    }
}
