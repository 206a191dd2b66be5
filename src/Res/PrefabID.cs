/*
 * Ids of the prefabs ResourceLoader keeps in its PrefabPack list; none are listed yet.
 */
namespace Res
{
    public enum PrefabID
    {
    }
}
