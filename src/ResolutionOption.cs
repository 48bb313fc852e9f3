/*
 * Holds a named screen resolution in pixels; the named constructor marks it valid and the empty
 * one marks it invalid.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResolutionOption
{
    public string name;
    public int x;
    public int y;
    public bool valid;

    public ResolutionOption(string tempName, int tempX, int tempY)
    {
        name = tempName;
        x = tempX;
        y = tempY;
        valid = true;
    }

    public ResolutionOption()
    {
        valid = false;
    }
}
