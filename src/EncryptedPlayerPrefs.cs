using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// PlayerPrefs with a tamper check: each value is stored beside an MD5 of its key, type, value and
/// the secret keys (set by scGoMainScene). A value whose check does not match reads as 0.
/// encryptionInt/decodingInt hide a number in memory with the per-launch RndKey; decodingInt undoes
/// encryptionInt.
/// </summary>
public static class EncryptedPlayerPrefs {

    public static string[] keys;
    public static int RndKey = 0;

    private const string CHECK_SUFFIX = "_encryption_check";

    public static void SetInt(string key, int value) {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.SetString(key + CHECK_SUFFIX, check(key, "int", value.ToString(), keys));
    }

    // 0 when the key is missing or its value fails the check.
    public static int GetInt(string key) {
        if (!PlayerPrefs.HasKey(key)) return 0;
        int value = PlayerPrefs.GetInt(key, 0);
        return verify(key, "int", value.ToString()) ? value : 0;
    }

    public static int encryptionInt(int value) {
        return value ^ mask();
    }

    public static int decodingInt(int value) {
        return value ^ mask();
    }

    private static int mask() {
        return unchecked(RndKey * 73856093);
    }

    private static bool verify(string key, string type, string value) {
        string stored = PlayerPrefs.GetString(key + CHECK_SUFFIX, null);
        if (string.IsNullOrEmpty(stored)) return false;
        return stored == check(key, type, value, keys);
    }

    private static string check(string key, string type, string value, string[] secret) {
        string text = type + "_" + key + "_" + (secret == null ? "" : string.Join("_", secret)) + "_" + value;
        using (MD5 md5 = MD5.Create()) {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
