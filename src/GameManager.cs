/*
 * Holds the player's money. Awake reads the amount saved under MoneyAmount and Start shows it.
 * Every change is saved at once, shown on the CanvasUiManager and announced with
 * "CurrencyUpdate". EarnTimes turns collected cash units into money through the common config,
 * the boss earn buff and the double bonus.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public int collectedMoney;

    private void Awake()
    {
        collectedMoney = LocalCache.GetInt(CacheKey.MoneyAmount);
    }

    private void Start()
    {
        FindObjectOfType<CanvasUiManager>().SetMoneyText(collectedMoney);
    }

    public int GetMoneyAmount()
    {
        return collectedMoney;
    }

    public void AddMoney(int amount)
    {
        collectedMoney += amount;
        OnMoneyChanged();
    }

    public void CostMoney(int amount)
    {
        collectedMoney -= amount;
        OnMoneyChanged();
    }

    /// <summary>
    /// Pays times x collectOnce x collectTimes x earn buff, twice that while double is effective,
    /// truncated to an int.
    /// </summary>
    public void EarnTimes(int times)
    {
        CommonAsset common = Res.ConfigLoader.mCommonAsset;
        float earn = times * common.collectOnce * common.collectTimes * Singleton<UpgradeService>.Instance.GetEarnBuff();
        if (Singleton<RewardService>.Instance.IsDoubleEffective)
        {
            earn *= 2;
        }
        AddMoney((int)earn);
    }

    private void OnMoneyChanged()
    {
        LocalCache.SetInt(CacheKey.MoneyAmount, collectedMoney);
        FindObjectOfType<CanvasUiManager>().SetMoneyText(collectedMoney);
        Singleton<CustomEvent>.Instance.Emit("CurrencyUpdate");
    }
}
