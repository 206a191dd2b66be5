/*
 * Per-element-type static pool of lists, given a clearing callback; borrow with Get and hand back
 * with Release.
 */
using System;
using System.Collections.Generic;

internal static class ListPool<T>
{
	// Object pool to avoid allocations.
	private static readonly ObjectPool<List<T>> s_ListPool = new ObjectPool<List<T>>(null, l => l.Clear());

	public static List<T> Get()
	{
		return s_ListPool.Get();
	}

	public static void Release(List<T> toRelease)
	{
		s_ListPool.Release(toRelease);
	}
}
