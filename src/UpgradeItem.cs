/*
 * One upgrade row: it shows the level, the current effect and the next price for its upgrade type
 * and id, and buys the next level either with money or after a video. RefreshLevel is the single
 * redraw path. It runs when ID is set, after each upgrade and when the owning dialog calls it, and
 * it also caches the price that OnButtonCost charges. Finger hints on the buy and free buttons are
 * shown and then hidden again through TimerHelper.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeItem : BaseView
{
    [SerializeField]
    private Text textLevel;
    [SerializeField]
    private Text textValue;
    [SerializeField]
    private Text textCost;
    public Upgrade.UpgradeType type;
    private int id;
    /// <summary>
    /// Price of the next level as computed by the last RefreshLevel; OnButtonCost charges this
    /// cached value.
    /// </summary>
    private int cost;

    public int ID
    {
        set
        {
            id = value;
            // Setting the id redraws at once, so the row never shows another id's level.
            RefreshLevel();
        }
        get
        {
            return id;
        }
    }

    public void RefreshLevel()
    {
        int level = Singleton<UpgradeService>.Instance.GetLevel(type, id);
        textLevel.text = string.Format("Lv.{0}", level);
        // The current level must have an entry for every type except WaiterHire, whose value text
        // uses the level itself.
        UpgradeAsset.Property prop = Res.ConfigLoader.mUpgradeAsset.GetProperty(level);
        // Capacity types stop at capacityMax and hiring stops at waiterMax; at or past the cap,
        // both buy buttons are hidden.
        if (((type == global::Upgrade.UpgradeType.BossCapacity || type == global::Upgrade.UpgradeType.WaiterCapacity) && level >= Res.ConfigLoader.mCommonAsset.capacityMax)
            || (type == global::Upgrade.UpgradeType.WaiterHire && level >= Res.ConfigLoader.mCommonAsset.waiterMax))
        {
            GetButton("ButtonCost").gameObject.SetActive(false);
            GetButton("ButtonFree").gameObject.SetActive(false);
        }
        else
        {
            UpgradeAsset.Property nextProp = Res.ConfigLoader.mUpgradeAsset.GetProperty(level + 1);
            // A missing next entry, at the end of the table, also hides both buttons.
            if (nextProp != null)
            {
                GameObject btnCost = GetButton("ButtonCost").gameObject;
                btnCost.SetActive(true);
                GetButton("ButtonFree").gameObject.SetActive(true);
                cost = Singleton<UpgradeService>.Instance.GetUpgradeCost(type, nextProp);
                textCost.text = MathEx.FormatFloat(cost);
                // The buy button turns gray when money is below the cost but stays active, so a
                // press can still reach HintFree.
                UIHelper.SetGray(btnCost.transform, Object.FindObjectOfType<GameManager>().GetMoneyAmount() < cost);
            }
            else
            {
                GetButton("ButtonCost").gameObject.SetActive(false);
                GetButton("ButtonFree").gameObject.SetActive(false);
            }
        }
        switch (type)
        {
            case global::Upgrade.UpgradeType.BossCollect:
                // For example, collectOnce 10, collectTimes 3 and rateBossEarn 1.5 give an origin
                // of 30 and the text '+15'.
                int origin = Res.ConfigLoader.mCommonAsset.collectOnce * Res.ConfigLoader.mCommonAsset.collectTimes;
                textValue.text = string.Format("+{0}", MathEx.FixedDecimal((prop.rateBossEarn - 1) * origin));
                break;
            case global::Upgrade.UpgradeType.BossTime:
                // The time reduction is shown as a positive number after a minus sign, whatever
                // its sign in the table.
                textValue.text = string.Format("-{0}", MathEx.FixedDecimal(Mathf.Abs(prop.rateBossTime)));
                break;
            case global::Upgrade.UpgradeType.BossCapacity:
                textValue.text = string.Format("+{0}", prop.rateBossCap);
                break;
            case global::Upgrade.UpgradeType.WaiterHire:
                textValue.text = string.Format("+{0}", level);
                break;
            case global::Upgrade.UpgradeType.WaiterSpeed:
                textValue.text = string.Format("+{0}", MathEx.FixedDecimal(prop.rateWaiterSpeed));
                break;
            case global::Upgrade.UpgradeType.WaiterCapacity:
                textValue.text = string.Format("+{0}", prop.rateWaiterCap);
                break;
        }
    }

    private void Upgrade()
    {
        Singleton<UpgradeService>.Instance.UpgradeLevel(type, id);
        // Redrawing right after the level changes moves the cached cost on to the following level.
        RefreshLevel();
    }

    private void OnButtonCost()
    {
        var gameManager = Object.FindObjectOfType<GameManager>();
        // When there is not enough money, nothing is charged and the player is pointed at the free
        // button instead.
        if (gameManager.collectedMoney >= cost)
        {
            gameManager.CostMoney(cost);
            Upgrade();
        }
        else
            HintFree();
    }

    private void OnButtonFree()
    {
        // Only a successful video upgrades, and no money is spent.
        Singleton<AdsManager>.Instance.ShowVideo(null, (bool ret) =>
        {
            if (ret)
            {
                Upgrade();
            }
        }, this, true);
    }

    public void HintFree()
    {
        MessageManager.Instance.PopMessage("哎呀~没资金了，这里可以免费升级哦！");
        var finger = GetButton("ButtonFree").transform.Find("Finger").gameObject;
        finger.SetActive(true);
        TimerHelper.CallDelay(3, () => finger.SetActive(false));
    }

    public void ShowFinger()
    {
        var finger = GetButton("ButtonCost").transform.Find("Finger").gameObject;
        finger.SetActive(true);
        TimerHelper.CallDelay(3, () => finger.SetActive(false));
    }
}
