// Stand-in for the ZPlayerPrefs plug-in: PlayerPrefs whose keys and values are kept encrypted with
// a key made from the password and salt given to Initialize.
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Stores PlayerPrefs keys and values AES-CBC encrypted as Base64, with key and IV derived by
/// PBKDF2 from the password and salt given to Initialize.
/// </summary>
public static class ZPlayerPrefs
{
    static byte[] key, iv;

    public static void Initialize(string newPassword, string newSalt)
    {
        byte[] bytes = Rfc2898DeriveBytes.Pbkdf2(newPassword, Encoding.UTF8.GetBytes(newSalt), 1000, HashAlgorithmName.SHA256, 48);
        key = bytes[..32];
        iv = bytes[32..];
    }

    static string Encrypt(string text)
    {
        using Aes aes = Aes.Create();
        aes.Key = key;
        return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv));
    }

    static string Decrypt(string text)
    {
        using Aes aes = Aes.Create();
        aes.Key = key;
        return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), iv));
    }

    public static void SetString(string key, string value) => PlayerPrefs.SetString(Encrypt(key), Encrypt(value));

    public static string GetString(string key)
    {
        string value = PlayerPrefs.GetString(Encrypt(key));
        return value == string.Empty ? value : Decrypt(value);
    }

    public static void SetInt(string key, int value) => SetString(key, value.ToString());

    public static int GetInt(string key)
    {
        string value = GetString(key);
        return value == string.Empty ? 0 : int.Parse(value);
    }

    public static void Save() => PlayerPrefs.Save();
}
