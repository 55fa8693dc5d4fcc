using UnityEngine;

/// <summary>
/// Stores PlayerPrefs values AES-encrypted under one static password. Set the password before any
/// read or write: a value written under one password is decrypted with whatever password is
/// current.
/// </summary>
public class PlayerPrefsSecure
{
    private static string password = "YOUR_DEFAULT_PASSWORD";

    public static void SetPassword(string password)
    {
        PlayerPrefsSecure.password = password;
    }

    public static void SetString(string key, string value)
    {
        // encrypt the data
        string encryptedData = AES.Encrypt(
            value, password);

        // set player prefs
        PlayerPrefs.SetString(key, encryptedData);
    }

    /// <summary>
    /// A stored string equal to defaultValue counts as unset and is returned without decryption.
    /// </summary>
    public static string GetString(string key, string defaultValue = "")
    {
        // get the encrypted data
        string encryptedData = PlayerPrefs.GetString(key, defaultValue);

        // if nothing is stored then return the default
        if (encryptedData == defaultValue)
        {
            return defaultValue;
        }

        // decrypt the data
        return AES.Decrypt(encryptedData, password);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
}
