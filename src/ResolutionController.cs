/*
 * Lists the screen resolutions Unity reports, both as Resolution values and as display strings,
 * and looks one up by its position in that list. Init must run first, since it fills both the list
 * and the index map.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResolutionController : MonoBehaviour {

    public GameController controller;

    private Dictionary<int, Resolution> resolutionIndexes;
    private List<Resolution> resolutionList;

    public void Init(GameController tempController)
    {
        controller = tempController;
        resolutionList = new List<Resolution>(Screen.resolutions);
        int index = 0;
        // The map keys are list positions, so key 0 is the first entry of Screen.resolutions and
        // matches option 0 of GetResolutionOptions.
        resolutionIndexes = new Dictionary<int, Resolution>();
        foreach (Resolution res in resolutionList)
        {
            resolutionIndexes.Add(index, res);
            index++;
        }
    }

    public List<Resolution> GetResolutions()
    {
        return resolutionList;
    }

    public List<string> GetResolutionOptions()
    {
        List<string> options = new List<string>();
        foreach (Resolution res in resolutionList)
        {
            
            // A 1920 by 1080 mode at 60 Hz becomes "1920 x 1080 @ 60hz".
            options.Add(res.width.ToString() + " x " + res.height.ToString() + " @ " + res.refreshRate.ToString() + "hz");
        }

        return options;
    }

    public Resolution getResolutionByIndex(int index)
    {
        Resolution outResolution;
        if (resolutionIndexes.ContainsKey(index))
        {
            outResolution = resolutionIndexes[index];
            Debug.Log(outResolution.ToString());
        } else
        {
            // An unknown index, such as -1 or the list's count, yields a default Resolution with
            // every field zero instead of throwing.
            outResolution = new Resolution();

        }

        return outResolution;
    }
}
