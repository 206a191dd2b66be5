/*
 * Draws a soft outline by stamping shadow copies of the graphic's mesh in concentric elliptical
 * rings. Ring i of circleCount sits at i/circleCount of effectDistance and holds firstSample plus
 * (i-1)*sampleIncrement copies spaced evenly by angle.
 */
using System.Collections.Generic;
using UnityEngine;

public class CircleOutline : ModifiedShadow
{
    [SerializeField]
    private int m_circleCount = 2;
    [SerializeField]
    private int m_firstSample = 4;
    [SerializeField]
    private int m_sampleIncrement = 2;

    public int circleCount
    {
        get { return m_circleCount; }
        set
        {
            // Each setter clamps to its minimum and marks the vertices dirty so the mesh is
            // rebuilt.
            m_circleCount = Mathf.Max(value, 1);
            if (graphic != null) graphic.SetVerticesDirty();
        }
    }

    public int firstSample
    {
        get { return m_firstSample; }
        set
        {
            m_firstSample = Mathf.Max(value, 2);
            if (graphic != null) graphic.SetVerticesDirty();
        }
    }

    public int sampleIncrement
    {
        get { return m_sampleIncrement; }
        set
        {
            m_sampleIncrement = Mathf.Max(value, 1);
            if (graphic != null) graphic.SetVerticesDirty();
        }
    }

    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;

        // Total copies over all rings as an arithmetic series: defaults 4 and 6 give (8+2)*2/2 =
        // 10, and capacity reserves the original plus 10 copies.
        int cnt = ((m_firstSample * 2) + (m_sampleIncrement * (m_circleCount - 1))) * m_circleCount / 2;
        int neededCapacity = verts.Count * (cnt + 1);
        if (verts.Capacity < neededCapacity)
            verts.Capacity = neededCapacity;

        int start = 0;
        int end = verts.Count;

        int sampleCount = m_firstSample;
        float circleDX = effectDistance.x / circleCount;
        float circleDY = effectDistance.y / circleCount;

        for (int i = 1; i <= m_circleCount; i++)
        {
            float dx = circleDX * i;
            float dy = circleDY * i;

            float rad = (2 * Mathf.PI) / sampleCount;
            // Odd rings turn half a step so their copies fall between those of the even rings.
            float offs = (i % 2) * rad * 0.5f;

            for (int s = 0; s < sampleCount; s++)
            {
                int newStart = start + end;

                Color32 color = effectColor;
                float x = dx * Mathf.Cos(offs);
                float y = dy * Mathf.Sin(offs);

                ApplyShadow(verts, color, start, newStart, x, y);
                // The next pass begins at the block this ApplyShadow appended, so the list grows
                // by the original vertex count per sample.
                start = newStart;

                offs += rad;
            }
            sampleCount += m_sampleIncrement;
        }
    }
}
