/*
 * Debug panel whose handlers wipe saved prefs, shift or reset the clock offset, grant money and
 * flip the ads pass switch, while the shown date is re-read from TimeHelper every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMDialog : Dialog
{
    [SerializeField]
    private Text textTime;

    private void Update()
    {
        textTime.text = TimeHelper.NowDate.ToString();
    }

    public void OnToggleAds(bool isOn)
    {
        // The switch gets the inverse of the toggle, so an on toggle sets PassSwitch to false.
        Singleton<AdsManager>.Instance.PassSwitch = !isOn;
    }

    public void OnButtonClear()
    {
        PlayerPrefs.DeleteAll();
        TimerHelper.CallDelay(1, () => {
            Application.Quit();
        });
    }

    public void OnButtonTime()
    {
        // Each press adds 24*3600*1000 = 86,400,000 to the offset, and the 'EditDate' event then
        // tells listeners that the date changed.
        TimeHelper.LocalTimeDiff += 24 * 3600 * 1000;
        Singleton<CustomEvent>.Instance.Emit("EditDate");
    }

    public void OnButtonResetTime()
    {
        TimeHelper.LocalTimeDiff = 0;
        Singleton<CustomEvent>.Instance.Emit("EditDate");
    }

    public void OnButtonMoney()
    {
        Object.FindObjectOfType<GameManager>().AddMoney(5000);
    }

    private void OnButtonChinese()
    {
        LocalizedManager.Instance.SetLanguage(Language.zh_CN);
    }
}
