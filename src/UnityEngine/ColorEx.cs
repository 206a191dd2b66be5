/*
 * Parses an HTML colour string such as #FF8800; failures are not reported.
 */
using UnityEngine;

namespace UnityEngine
{
    public class ColorEx
    {
        public static Color Color16(string html)
        {
            ColorUtility.TryParseHtmlString(html, out Color c);
            return c;
        }
    }
}
