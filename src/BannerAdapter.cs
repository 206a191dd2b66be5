/*
 * Keeps the ads manager's banner active only while this component is enabled.
 */
using UnityEngine;

public class BannerAdapter : MonoBehaviour
{
	private void OnEnable()
	{
		Singleton<AdsManager>.Instance.SetBannerActive(true);
	}

	private void OnDisable()
	{
		Singleton<AdsManager>.Instance?.SetBannerActive(false);
	}
}
