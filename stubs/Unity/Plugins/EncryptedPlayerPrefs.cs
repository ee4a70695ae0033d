// Stand-in for EncryptedPlayerPrefs: the values are kept through PlayerPrefs, unencrypted.
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    public static string[] keys;

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        int v;
        return int.TryParse(PlayerPrefs.GetString(key, null), out v) ? v : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetString(key, value.ToString());
    }
}
