/*
 * Gathers string constants and one enum that other code uses in place of literals. CacheKey holds
 * key strings, DialogID names dialogs, and EventID and GuideID name global events and tutorial
 * steps, so a sender and a receiver using the same constant always agree on the text. Every value
 * spells its identifier exactly. Because they are const, each value is copied into every assembly
 * that uses it at compile time, so a changed value only reaches code rebuilt against it.
 */
using System;

/// <summary>
/// Keys are bare strings with no prefix, so no two may share a value; all ten here differ. Data
/// written under a key's old value is not found once that value changes.
/// </summary>
public static class CacheKey
{
    /// <summary>
    /// Values are compared as case-sensitive text, so "doubleDeadline" would be a different key.
    /// </summary>
    public const string DoubleDeadline = "DoubleDeadline";

    public const string AutoDeadline = "AutoDeadline";

    public const string PointRecords = "PointRecords";

    public const string UnlockPoints = "UnlockPoints";

    public const string BossLevels = "BossLevels";

    public const string WaiterLevels = "WaiterLevels";

    public const string MoneyAmount = "MoneyAmount";

    public const string ExitTime = "ExitTime";

    public const string GuideRecord = "GuideRecord";

    /// <summary>
    /// Shares the string "AgeTips" with DialogID.AgeTips. The classes keep the two constants apart
    /// only by name, so a plain string comparison cannot tell them apart.
    /// </summary>
    public const string AgeTips = "AgeTips";
}

/// <summary>
/// Dialogs are told apart only by these strings, so each value must stay unique in the class.
/// Spelling is kept exactly as written, including the lower-case s in "Luckyspin", and DoRedeem and
/// Redeem are separate entries.
/// </summary>
public static class DialogID
{

    /// <summary>
    /// 规则
    /// </summary>
    public const string RuleHelp = "RuleHelp";

    /// <summary>
    /// 推荐奖励
    /// </summary>
    public const string RecommendReward = "RecommendReward";

    /// <summary>
    /// 幸运大转盘
    /// </summary>
    public const string Luckyspin = "Luckyspin";

    /// <summary>
    /// 兑换
    /// </summary>
    public const string Redeem = "Redeem";

    /// <summary>
    /// 兑换Do
    /// </summary>
    public const string DoRedeem = "DoRedeem";

    /// <summary>
    /// 兑换记录
    /// </summary>
    public const string RedeemRecord = "RedeemRecord";

    /// <summary>
    /// 设置
    /// </summary>
    public const string Setting = "Setting";

    /// <summary>
    /// 兑换可领取的卷
    /// </summary>
    public const string RedeemCards = "RedeemCards";

    /// <summary>
    /// 绑定paypal账号
    /// </summary>
    public const string PaypalCard = "PaypalCard";

    /// <summary>
    /// 签到
    /// </summary>
    public const string Checkin = "Checkin";

    /// <summary>
    /// 倒计时
    /// </summary>
    public const string CountDown = "CountDown";

    /// <summary>
    /// 道具
    /// </summary>
    public const string Item = "Item";

    /// <summary>
    /// 任务
    /// </summary>
    public const string Task = "Task";

    /// <summary>
    /// 频道
    /// </summary>
    public const string Channel = "Channel";

    /// <summary>
    /// 离线总结
    /// </summary>
    public const string Summary = "Summary";

    /// <summary>
    /// 宝箱
    /// </summary>
    public const string Box = "Box";

    /// <summary>
    /// 金币奖励
    /// </summary>
    public const string CoinReward = "CoinReward";

    /// <summary>
    /// 联系客服
    /// </summary>
    public const string Contact = "Contact";

    public const string GM = "GM";

    /// <summary>
    /// 登录绑定
    /// </summary>
    public const string Login = "Login";

    /// <summary>
    /// 自动充值卡
    /// </summary>
    public const string Auto = "Auto";

    /// <summary>
    /// 额度卡
    /// </summary>
    public const string Limit = "Limit";

    /// <summary>
    /// 双倍卡
    /// </summary>
    public const string Double = "Double";

    /// <summary>
    /// 栈满卡
    /// </summary>
    public const string UpgradeBoss = "UpgradeBoss";

    /// <summary>
    /// 服务员卡
    /// </summary>
    public const string UpgradeWaiter = "UpgradeWaiter";

    /// <summary>
    /// 离线收益
    /// </summary>
    public const string Offline = "Offline";

    /// <summary>
    /// 年龄提示框
    /// </summary>
    public const string AgeTips = "AgeTips";

    /// <summary>
    /// 三倍卡
    /// </summary>
    public const string Triple = "Triple";

    /// <summary>
    /// 转盘奖励
    /// </summary>
    public const string Reward = "Reward";
}

// 全局事件
public static class EventID
{
    /// <summary>
    /// 进入下一天
    /// </summary>
    public const string NextDate = "NextDate";

    /// <summary>
    /// 编辑期限
    /// </summary>
    public const string EditDate = "EditDate";

    /// <summary>
    /// 完成指引
    /// </summary>
    public const string GuideCompleted = "GuideCompleted";

    /// <summary>
    /// 货币更新
    /// </summary>
    public const string CurrencyUpdate = "CurrencyUpdate";

    /// <summary>
    /// 更新限制
    /// </summary>
    public const string RefreshLimit = "RefreshLimit";

    /// <summary>
    /// 刷新双倍
    /// </summary>
    public const string RefreshDouble = "RefreshDouble";

    /// <summary>
    /// 添加服务员
    /// </summary>
    public const string AddWaiter = "AddWaiter";

    /// <summary>
    /// 更新速度
    /// </summary>
    public const string RefreshSpeed = "RefreshSpeed";

    /// <summary>
    /// 更新体验时间
    /// </summary>
    public const string RefreshEatingTime = "RefreshEatingTime";

    /// <summary>
    /// 销毁顾客
    /// </summary>
    public const string DestroyCustomer = "DestroyCustomer";

    /// <summary>
    /// 食物被吃
    /// </summary>
    public const string CollectedFood = "CollectedFood";

    /// <summary>
    /// 顾客就餐
    /// </summary>
    public const string CustomerSitdown = "CustomerSitdown";

    /// <summary>
    /// 开启服务员
    /// </summary>
    public const string OpenWaiter = "OpenWaiter";
}

// 引导
public static class GuideID
{
    /// <summary>
    /// 收集食物
    /// </summary>
    public const string Collect = "Collect";

    /// <summary>
    /// 送餐
    /// </summary>
    public const string Delivery = "Delivery";

    /// <summary>
    /// 收款
    /// </summary>
    public const string AutoCash = "AutoCash";

    /// <summary>
    /// 解锁层
    /// </summary>
    public const string Unlock = "Unlock";

    /// <summary>
    /// 垃圾桶
    /// </summary>
    public const string Trash = "Trash";
}

/// <summary>
/// Members take implicit values in declaration order: zh_CN is 0, zh_TW is 1 and en_US is 2. If a
/// Language is saved or compared as a number, inserting or reordering members changes which
/// language that number means.
/// </summary>
public enum Language
{
    /// <summary>
    /// ToString() on these members yields text with an underscore, such as "zh_CN", not the
    /// hyphenated culture-tag form.
    /// </summary>
    zh_CN,
    zh_TW,
    en_US,
}
