/*
 * Serializable value pairs that can be edited in the Unity Inspector; each constructor stores its
 * first argument in min or k and its second in max or v, as given.
 */
using System;

[Serializable]
public class RangeF
{
	public float min;
	public float max;

	public RangeF(float a, float b)
    {
		min = a;
		max = b;
    }
}

[Serializable]
public class RangeI
{
	public int min;
	public int max;

	public RangeI(int a, int b)
	{
		min = a;
		max = b;
	}
}

[Serializable]
public class PairF
{
	public float k;
	public float v;

	public PairF(float a, float b)
    {
		k = a;
		v = b;
	}
}

[Serializable]
public class PairI
{
	public int k;
	public int v;

	public PairI(int a, int b)
	{
		k = a;
		v = b;
	}
}
