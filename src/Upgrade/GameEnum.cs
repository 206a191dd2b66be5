/// <summary>
/// Declares enums for music tracks, sound cues, upgrade kinds, network error codes and pooled
/// object kinds; all except the two audio enums sit in their own namespace.
/// </summary>
public enum BGM_ID
{
    Main,
    Fight,
    Battle
}

public enum AudioID
{
    Notice, // 提示
    Collect, // 收集
    Cash, // 收款
    Click, // 点击
    Popup, // 弹出
    Spin, // 转盘
    Count, // 计数
    Countdown, //倒计时
    WaiterSpawned, //人员生成
    BuyPoint, //购买点
    Unlock, //解锁
    MoneyCollect, //收集金钱
    FoodServe, //食物接住
    FoodCollect, //食物消失
}

namespace Upgrade
{
    /// <summary>
    /// 升级类型枚举
    /// 定义可升级的各类属性
    /// </summary>
    public enum UpgradeType
    {
        BossCapacity, //老板容量
        BossCollect, //老板收集速度
        BossTime, //老板加速时间
        WaiterHire, //员工雇佣数量
        WaiterSpeed, //服务员移动速度
        WaiterCapacity,//服务员容量
    }
}



namespace Server
{
    /// <summary>
    /// 网络请求错误码枚举
    /// 定义不同类型网络异常的标识值
    /// </summary>

    public enum NetErrorCode
    {
        /// <summary>
        /// Explicit negative values keep these codes apart from zero and from positive numbers, so
        /// -1 through -5 can be told from other results.
        /// </summary>
        NetworkError = -1, // 网络连接异常
        EmptyData = -2, //请求数据为空
        AuthFailed = -3, // 身份认证异常
        FormatError = -4, //格式异常
        ReqDuplicate = -5, //重复请求
    }
}

namespace Pool
{
    /// <summary>
    /// 对象池类型枚举
    /// 定义游戏中需要池化管理的可复用对象类型
    /// </summary>
    public enum GroupID
    {
        Customer, // 食客对象
        Food, //食物
        Money,//金钱
    }
}
