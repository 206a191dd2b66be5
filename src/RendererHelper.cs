/*
 * Extension methods on Transform that recolour SpriteRenderers, optionally across the whole
 * hierarchy by depth-first recursion over direct children. Nodes without a SpriteRenderer are
 * skipped, but their children are still visited.
 */
using UnityEngine;

public static class RendererHelper
{
    /// <summary>
    /// Keeps each sprite's RGB and replaces only its alpha.
    /// </summary>
    public static void SetSpriteOpacity(this Transform root, float opacity, bool containChildren = false)
    {
        var renderer = root.GetComponent<SpriteRenderer>();
        if (renderer != null)
        {
            var oldColor = renderer.color;
            oldColor.a = opacity;
            renderer.color = oldColor;
        }
        if (containChildren)
        {
            foreach (Transform trans in root)
            {
                SetSpriteOpacity(trans, opacity, containChildren);
            }
        }
    }

    /// <summary>
    /// Overwrites the full colour, alpha included.
    /// </summary>
    public static void SetSpriteColor(this Transform root, Color color, bool containChildren = false)
    {
        var renderer = root.GetComponent<SpriteRenderer>();
        if (renderer != null)
        {
            renderer.color = color;
        }
        if (containChildren)
        {
            foreach (Transform trans in root)
            {
                SetSpriteColor(trans, color, containChildren);
            }
        }
    }

}
