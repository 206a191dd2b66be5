/*
 * Typed key-value store over PlayerPrefs in which every value is saved as text encrypted by
 * EncryptHelper. Numbers are stored in their ToString form and parsed back. Lists and dictionaries
 * go through JSON. Each getter passes the default's text as the PlayerPrefs fallback, so for a
 * missing key the returned string equals the default and decryption is skipped.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public static class LocalCache
{
    public static string GetString(string key, string defaultValue = "")
    {
        string result = defaultValue;

        string encString = PlayerPrefs.GetString(key, defaultValue);
        // PlayerPrefs hands back defaultValue itself when the key is absent, and this comparison
        // detects that case. Any stored ciphertext is decrypted.
        if (encString != null && !defaultValue.Equals(encString))
        {
            result = EncryptHelper.Decrypt(encString);
        }

        return result;
    }

    public static void SetString(string key, string value)
    {
        string encString = EncryptHelper.Encrypt(value);
        PlayerPrefs.SetString(key, encString);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        // For example, GetInt("AgeTips", 0) with no saved key gets "0" back from PlayerPrefs,
        // skips decryption and parses it to 0.
        string result = GetString(key, defaultValue.ToString());
        int value = defaultValue;
        // If parsing fails, TryParse writes 0 into value, so the result is 0 rather than
        // defaultValue. The same holds for the long, double and float getters.
        int.TryParse(result, out value);

        return value;
    }

    public static void SetInt(string key, int value)
    {
        SetString(key, value.ToString());
    }

    public static long GetLong(string key, long defaultValue = 0)
    {
        string result = GetString(key, defaultValue.ToString());
        long value = defaultValue;
        long.TryParse(result, out value);

        return value;
    }

    public static void SetLong(string key, long value)
    {
        SetString(key, value.ToString());
    }

    public static double GetDouble(string key, double defaultValue = 0)
    {
        // ToString here and TryParse below both use the current culture, so the decimal separator
        // written is the one expected when reading.
        string result = GetString(key, defaultValue.ToString());
        double value = defaultValue;
        double.TryParse(result, out value);

        return value;
    }

    public static void SetDouble(string key, double value)
    {
        SetString(key, value.ToString());
    }

    public static float GetFloat(string key, float defaultValue = 0)
    {
        string result = GetString(key, defaultValue.ToString());
        float value = defaultValue;
        float.TryParse(result, out value);

        return value;
    }

    public static void SetFloat(string key, float value)
    {
        SetString(key, value.ToString());
    }

    public static List<T> GetList<T>(string key, List<T> defaultValue = null)
    {
        // A missing key yields "" and the default, which may be null, is returned. A stored empty
        // list is kept as "[]" and comes back as an empty list.
        string ret = GetString(key, "");

        if (!string.IsNullOrEmpty(ret))
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<List<T>>(ret);
        }

        return defaultValue;
    }

    public static void SetList<T>(string key, List<T> value)
    {
        string ret = Newtonsoft.Json.JsonConvert.SerializeObject(value);
        SetString(key, ret);
    }

    public static Dictionary<T, T1> GetDictionary<T, T1>(string key, Dictionary<T, T1> defaultValue = null)
    {
        string ret = GetString(key);

        if (!string.IsNullOrEmpty(ret))
        {
            // Logs the key and the decrypted JSON on every successful read.
            Debug.LogFormat("读缓存：{0},{1}",key, ret);
            return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<T, T1>>(ret);
        }

        return defaultValue;
    }

    public static void SetDictionary<T, T1>(string key, Dictionary<T, T1> value)
    {
        string ret = Newtonsoft.Json.JsonConvert.SerializeObject(value);
        SetString(key, ret);
    }
}
