/*
 * Holds the starting values and starting upgrade prices for the boss and waiter upgrades as a
 * ScriptableObject asset, with no logic of its own.
 */
using UnityEngine;

[System.Serializable]
public class BaseAsset : ScriptableObject
{
    public int baseBossEarnCost;//老板盈收基础升级价格
    public int baseBossTimeCost;//老板周转时间基础升级价格
    public int baseBossCapCost;//包厢位置基础升级价格
    public int baseWaiterCost;//招聘服务员基础价格
    public float baseWaiterSpeed;//服务员移动速度基础值
    public int baseWaiterSpeedCost;//升级服务员速度基础价格
    public int baseWaiterCap;//服务员上菜容量基础值
    public int baseWaiterCapCost;//升级服务员容量基础价格
}
