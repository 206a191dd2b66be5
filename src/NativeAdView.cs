/*
 * Holds references to a native ad's images, texts and toucher object, plus four marker transforms
 * named for its sides.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class NativeAdView : MonoBehaviour
{
	[SerializeField] private Transform left;
	[SerializeField] private Transform top;
	[SerializeField] private Transform right;
	[SerializeField] private Transform bottom;

	public Image main;
	public Image icon;
	public Text head;
	public Text body;
	public Text install;
	public Text skipText;
	public GameObject toucher;
	private string nativeId;
	private void Start()
	{

	}
}
