/*
 * Shows only the objects paired with the current LocalizedManager language and hides the others,
 * checking once on Awake, in the editor too.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class LocalizedNode : MonoBehaviour
{
	private void Awake()
	{
		Refresh(null);
	}

	private void Update()
	{
	}

	public void Refresh(object[] args = null)
	{
		// With no array assigned, every object keeps its current active state.
		if (nodes != null)
		{
			foreach (NodePair nodePair in nodes)
			{
				nodePair.node.SetActive(nodePair.type == LocalizedManager.language);
			}
		}
	}

	[SerializeField]
	private NodePair[] nodes;

	[Serializable]
	public class NodePair
	{
		public Language type;

		public GameObject node;
	}
}
