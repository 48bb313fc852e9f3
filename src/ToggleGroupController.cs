/*
 * Keeps one of its listed toggles checked: UpdateChecked clears every toggle in the list, then
 * checks the given one, without firing any value-changed events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ToggleGroupController
{
    public List<Toggle> toggles;

    public ToggleGroupController()
    {
        toggles = new List<Toggle>();
    }

    public void Init()
    {
    }

    public void UpdateChecked(Toggle checkedToggle)
    {
        foreach (Toggle toggle in toggles)
        {
            toggle.SetIsOnWithoutNotify(false);
        }

        checkedToggle.SetIsOnWithoutNotify(true);
    }
}
