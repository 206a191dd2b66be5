/*
 * Keeps the native ad list and remembers the last visible rectangle so ReRegisterAll can register
 * every ad against it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class NativeAdLoader
{
	private bool isDebug;
	private string nativeId;
	//广告预加载数量
	private int PRELAD_TARGET = 1;
	private int preloadCount;
	bool isLoading;

	private RectInt visibleRect;

	public void Initialize(AdsConfig.AdsProperty property)
	{
		// Only logs and stores the native ID.
		Debug.Log("初始化Mintegral原生广告:" + property.otherParams.appKey);
		nativeId = property.nativeId;

	}

	public void SetTargetAmount(int amount)
	{
	}

	private List<NativeAd> nativeList = new List<NativeAd>();
	public List<NativeAd> GetDataList()
	{
		return nativeList;
	}

	public void RegisterAll(RectInt rect)
	{
		// Saved so that ReRegisterAll can reuse it without being given a rectangle.
		visibleRect = rect;
		foreach (var nativeAd in nativeList)
		{
			nativeAd.Register(rect);
		}
	}

	public void ReRegisterAll()
	{
		foreach (var nativeAd in nativeList)
		{
			nativeAd.Register(visibleRect);
		}
	}

	public void UnRegisterAll()
	{
		foreach (var nativeAd in nativeList)
		{
			nativeAd.UnRegister();
		}
	}
}
