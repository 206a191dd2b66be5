/*
 * Settings of the store channel the build is made for, read from the Resources data asset
 * Channel: the age rating shown on the start screen and whether ads run in test mode.
 */
using UnityEngine;

public class Channel : ScriptableObject
{
    public int ageLimit;
    public bool isAdTest;

    private static Channel _current;
    public static Channel current
    {
        get
        {
            if (_current == null)
            {
                _current = Resources.Load<Channel>("Channel");
            }
            return _current;
        }
    }
}
