/*
 * Replaces Shadow's mesh step: copies the mesh into a pooled triangle list, lets subclasses edit
 * it through ModifyVertices, then rebuilds the mesh from that list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModifiedShadow : Shadow
{
	public override void ModifyMesh(VertexHelper vh)
	{
		if (!this.IsActive())
			return;

		var verts = ListPool<UIVertex>.Get();
		vh.GetUIVertexStream(verts);

		ModifyVertices(verts);

		vh.Clear();
		vh.AddUIVertexTriangleStream(verts);
		ListPool<UIVertex>.Release(verts);
	}

	// override to modify vertices
	public virtual void ModifyVertices(List<UIVertex> verts)
	{
	}
}
