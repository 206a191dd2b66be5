/*
 * Marker that shows stateOn or stateOff to match mIsOn; mValue is the threshold StageBar compares
 * against, and Awake starts it off.
 */
using UnityEngine;

public class StageToggle : MonoBehaviour
{
    [SerializeField] GameObject stateOn;
    [SerializeField] GameObject stateOff;
    public float mValue;

    private bool isOn;
    public bool mIsOn
    {
        get
        {
            return isOn;
        }
        set
        {
            isOn = value;
            stateOn.SetActive(value);
            stateOff.SetActive(!value);
        }
    }

    private void Awake()
    {
        mIsOn = false;
    }
}
