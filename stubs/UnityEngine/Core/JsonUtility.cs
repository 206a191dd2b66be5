// Stand-in for UnityEngine.JsonUtility (Unity engine, not available here): the serialized fields
// of a value as a JSON object, and back.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return Serializer.ToJson(obj);
        }

        public static T FromJson<T>(string json)
        {
            return (T)Serializer.FromJson(json, typeof(T));
        }
    }
}
