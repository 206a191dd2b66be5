/*
 * Reuses instances of T: Get hands out a released one (or a new one), Release takes it back. The
 * optional callbacks run on each hand-out and each return.
 */
using System;
using System.Collections.Generic;

internal class ObjectPool<T> where T : new()
{
    private readonly Stack<T> pool = new Stack<T>();
    private readonly Action<T> onGet;
    private readonly Action<T> onRelease;

    public ObjectPool(Action<T> onGet, Action<T> onRelease)
    {
        this.onGet = onGet;
        this.onRelease = onRelease;
    }

    public T Get()
    {
        T item = pool.Count > 0 ? pool.Pop() : new T();
        onGet?.Invoke(item);
        return item;
    }

    public void Release(T item)
    {
        onRelease?.Invoke(item);
        pool.Push(item);
    }
}
