/*
 * Stateless numeric helpers: ordinal labels, integer ranges and shuffles, abbreviated number
 * strings, point-in-polygon, weighted random picks, and small lerp, rounding and lookup routines.
 * All randomness comes from UnityEngine.Random. FormatFloat and FormatDouble hand large values to
 * FormatLong, and RandomListByWeight repeats RandomByWeight on a shrinking copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

public struct MathEx
{

    /// <summary>
    /// Orders 1 to 3 index the array, and 4 and up get "th", so 4 gives "4th". Zero or a negative
    /// order falls outside the array and throws.
    /// </summary>
    public static string GetOrderAbbr(int order)
    {
        // 2nd
        if (order > 3) return order.ToString() + "th";
        return (new string[3] { "1st", "2nd", "3rd" })[order - 1];
    }

    /// <summary>
    /// min is included and max is not, so (2, 5) gives [2, 3, 4]. When max is not above min the
    /// list is empty.
    /// </summary>
    public static List<int> GenerateIntList(int min, int max)
    {
        int len = max - min;
        List<int> ret = new List<int>();

        for (int i = 0; i < len; i++)
        {
            ret.Add(min + i);
        }

        return ret;
    }

    public static List<int> RandomIntList(int min, int max)
    {
        List<int> list = GenerateIntList(min, max);
        UnOrderList(list);
        return list;
    }

    /// <summary>
    /// Shuffles in place by swapping each position with a random index anywhere in the list. The
    /// int overload of Random.Range excludes its upper bound, so the index is always valid.
    /// </summary>
    public static void UnOrderList<T>(List<T> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            int randIndex = UnityEngine.Random.Range(0, list.Count);
            T temp = list[i];
            list[i] = list[randIndex];
            list[randIndex] = temp;
        }
    }


    /// <summary>
    /// Keeps the leading digit group, one more digit cut rather than rounded, and a unit. For
    /// 1234567 the length is 7, the unit index (7-1)/3 = 2 gives "M" and 7 % 3 = 1 leading digit,
    /// so the result is "1.2M". Numbers with up to minLen digits come back unchanged.
    /// </summary>
    public static string FormatLong(long number, int minLen = 3)
    {
        string str = number.ToString();
        int len = str.Length;
        if (len <= minLen) return str;
        string[] units = { "", "K", "M", "B", "T", "aa", "bb", "cc", "dd", "ee", "ff", "gg", "hh", "ii", "jj", "kk", "ll", "mm", "nn", "oo" };

        int index = Mathf.FloorToInt((len - 1) / minLen);
        int leadingDigits = len % minLen;
        // A zero remainder means a full group, so 123456 keeps three digits and becomes "123.4K".
        leadingDigits = leadingDigits == 0 ? minLen : leadingDigits;

        string result = "";
        for (int i = 0; i < leadingDigits; ++i)
        {
            result += str[i].ToString();
        }
        result += ".";
        result += str[leadingDigits].ToString();
        result += units[index];

        return result;
    }

    /// <summary>
    /// Same grouping as FormatLong, so 12345 gives "12.3K".
    /// </summary>
    public static string FormatInt(int number, int minLen = 3)
    {
        string str = number.ToString();
        int len = str.Length;
        if (len <= minLen) return str;
        string[] units = { "", "K", "M", "B", "T", "aa", "bb", "cc", "dd", "ee", "ff", "gg", "hh", "ii", "jj", "kk", "ll", "mm", "nn", "oo" };

        int index = Mathf.FloorToInt((len - 1) / minLen);
        int leadingDigits = len % minLen;
        leadingDigits = leadingDigits == 0 ? minLen : leadingDigits;

        string result = "";
        for (int i = 0; i < leadingDigits; ++i)
        {
            result += str[i].ToString();
        }
        result += ".";
        result += str[leadingDigits].ToString();
        result += units[index];

        return result;
    }

    /// <summary>
    /// Values up to 10^minLen keep their ToString text cut to minLen + 2 characters, so 3.14159
    /// gives "3.141". Larger values are truncated to long and grouped by three.
    /// </summary>
    public static string FormatFloat(float number, int minLen = 3)
    {
        if (number <= Mathf.Pow(10, minLen))
        {
            string str = number.ToString();
            if (str.Length < minLen + 2) return str;
            return str.Substring(0, minLen + 2);
        }

        return FormatLong((long)number, 3);
    }

    /// <summary>
    /// Same rule as FormatFloat.
    /// </summary>
    public static string FormatDouble(double number, int minLen = 3)
    {
        if (number <= Mathf.Pow(10, minLen))
        {
            string str = number.ToString();
            if (str.Length < minLen + 2) return str;
            return str.Substring(0, minLen + 2);
        }
        return FormatLong((long)number, 3);
    }

    public static Vector2 Cross(Vector2 vector)
    {
        if (vector.x == 0)
        {
            return new Vector2(1, 0);
        }
        // For nonzero x, (-y/x, 1) dotted with (x, y) is zero, so this is a unit perpendicular
        // with positive y. For example, (1, 1) gives about (-0.707, 0.707).
        return new Vector2(-vector.y / vector.x, 1).normalized;
    }

    /// <summary>
    /// 判断点是否在多边形内
    /// </summary>
    /// <param name="p">检测点</param>
    /// <param name="vertexs">多边形顶点数组</param>
    public static bool IsPointInPolygon(Vector2 p, List<Vector2> vertexs)
    {
        int count = 0;
        int vertexLen = vertexs.Count;

        for (int i = 0; i < vertexLen; i++)
        {
            Vector2 v1 = vertexs[i];
            Vector2 v2 = vertexs[(i + 1) % vertexLen];
            // Half-open test: one end of the edge is on or below p.y and the other is above. This
            // way a shared vertex counts once, and horizontal edges, which would divide by zero
            // below, are skipped.
            if ((v1.y <= p.y && v2.y > p.y) || (v1.y > p.y && v2.y <= p.y))
            {
                // Counts the crossing only where the edge meets p's row to the right of p. An odd
                // total means inside, and an empty list gives 0, so false.
                if (p.x < v1.x + (p.y - v1.y) / (v2.y - v1.y) * (v2.x - v1.x))
                {
                    count++;
                }
            }
        }
        if (count % 2 == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public delegate float GetWeight<in T>(T x);

    /// <summary>
    /// A negative totalWeight, the default, makes the method sum the weights first. Each weight is
    /// then subtracted from a draw in [0, total]: with weights [1, 3] and a draw of 2.5, the value
    /// goes to 1.5, then -1.5, so index 1 is returned.
    /// </summary>
    public static int RandomByWeight<T>(List<T> list, GetWeight<T> getWeight, float totalWeight = -1)
    {
        if (totalWeight < 0)
        {
            totalWeight = 0;
            foreach (var item in list)
            {
                totalWeight += getWeight(item);
            }
        }

        float rand = Random.Range(0, totalWeight);

        for (int i = 0; i < list.Count; i++)
        {
            rand -= getWeight(list[i]);
            if (rand <= 0)
            {
                return i;
            }
        }

        // Reached for an empty list or when the passed total is above the real sum.
        return 0;
    }

    public static int RandomByWeight<T>(T[] list, GetWeight<T> getWeight, float totalWeight = -1)
    {
        if (totalWeight < 0)
        {
            totalWeight = 0;
            foreach (var item in list)
            {
                totalWeight += getWeight(item);
            }
        }

        float rand = Random.Range(0, totalWeight);

        for (int i = 0; i < list.Length; i++)
        {
            rand -= getWeight(list[i]);
            if (rand <= 0)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Removes each pick from the copy so no item repeats. Each recorded index is the pick's
    /// position in the original. A count above the length makes RemoveAt throw once the copy is
    /// empty.
    /// </summary>
    public static List<int> RandomListByWeight<T>(T[] list, int count, GetWeight<T> getWeight)
    {
        List<T> clone = new List<T>();
        List<int> indices = new List<int>();
        foreach (var item in list)
        {
            indices.Add(clone.Count);
            clone.Add(item);
        }
        List<int> result = new List<int>();

        for (int i = 0; i < count; i++)
        {
            int ret = MathEx.RandomByWeight(clone, getWeight);
            result.Add(indices[ret]);
            clone.RemoveAt(ret);
            indices.RemoveAt(ret);
        }

        return result;
    }

    public static List<int> RandomListByWeight<T>(List<T> list, int count, GetWeight<T> getWeight)
    {
        List<T> clone = new List<T>();
        List<int> indices = new List<int>();
        foreach (var item in list)
        {
            indices.Add(clone.Count);
            clone.Add(item);
        }
        List<int> result = new List<int>();

        for (int i = 0; i < count; i++)
        {
            int ret = MathEx.RandomByWeight(clone, getWeight);
            result.Add(indices[ret]);
            clone.RemoveAt(ret);
            indices.RemoveAt(ret);
        }

        return result;
    }
    /// <summary>
    /// Mathf.Lerp clamps t to 0..1, and the default 0.5 gives the midpoint.
    /// </summary>
    public static UnityEngine.Vector3 Lerp(UnityEngine.Vector3 src, UnityEngine.Vector3 target, float t = 0.5f)
    {
        return new UnityEngine.Vector3(Mathf.Lerp(src.x, target.x, t), Mathf.Lerp(src.y, target.y, t), Mathf.Lerp(src.z, target.z, t));
    }

    /// <summary>
    /// The int Range excludes 2, so A and B have equal chance.
    /// </summary>
    public static T RandomBetween<T>(T A, T B)
    {
        return Random.Range(0, 2) == 0 ? A : B;
    }

    /// <summary>
    /// Floors to bit decimal places: 3.14159 with bit 2 gives 3.14, and -1.23 with bit 1 gives
    /// -1.3.
    /// </summary>
    public static float FixedDecimal(float src, int bit = 2)
    {
        return Mathf.Floor(src * Mathf.Pow(10, bit)) / Mathf.Pow(10, bit);
    }

    /// <summary>
    /// Uses Unity's Object equality and returns the first matching key in enumeration order, or -1
    /// when none matches.
    /// </summary>
    public static int IndexOf<T>(Dictionary<int, T> dict, T obj) where T : UnityEngine.Object
    {
        foreach (var pair in dict)
        {
            if (pair.Value == obj)
            {
                return pair.Key;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns null when no value matches.
    /// </summary>
    public static K KeyOf<K, T>(Dictionary<K, T> dict, T obj) where T : UnityEngine.Object where K : UnityEngine.Object
    {
        foreach (var pair in dict)
        {
            if (pair.Value == obj)
            {
                return pair.Key;
            }
        }
        return null;
    }
}
