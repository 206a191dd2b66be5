/*
 * Holds a view reference; IsShow reports true once SetView has been given a non-null view.
 */
using UnityEngine;

public class NativeAd
{
	private NativeAdView nativeAdView;
	private string nativeId;
	public bool IsShow()
	{
		return nativeAdView != null;
	}

	public void SetView(NativeAdView view)
	{
		this.nativeAdView = view;
	}

	public void Register(RectInt rect)
	{
	}

	public void UnRegister()
	{
	}
}
