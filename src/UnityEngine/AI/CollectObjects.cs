/*
 * Source-collection modes with fixed values 0, 1 and 2.
 */
namespace UnityEngine.AI
{
    public enum CollectObjects
    {
        All = 0,
        Volume = 1,
        Children = 2,
    }
}
