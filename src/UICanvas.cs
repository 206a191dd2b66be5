/*
 * Size of the screen in UI units: the canvases scale the 720-wide design to the screen width.
 */
using UnityEngine;

public static class UICanvas
{
    public static Vector2 Size
    {
        get
        {
            return new Vector2(DesignSize.SIZE.x, DesignSize.SIZE.x * Screen.height / Screen.width);
        }
    }
}
