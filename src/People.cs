/*
 * Base for waiters and customers that gives each instance an ID from a shared counter, assigned
 * lazily.
 */
using UnityEngine;

public class People : BaseView
{
    public Type type;

    private int id = -1;

    /// <summary>
    /// The first read takes the next value of a static counter, so IDs are unique and follow the
    /// order of first access.
    /// </summary>
    public int ID
    {
        get
        {
            if (id < 0)
            {
                id = GetID();
            }
            return id;
        }
    }
    private static int UID = 0;
    private static int GetID()
    {
        return UID++;
    }
    public enum Type
    {
        Waiter,
        Customer
    }
}
