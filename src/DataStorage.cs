using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Obfuscater's actual purpose is to change the internal representation of a variable 
/// from what is presented in the game. It is meant to prevent someone using a memory editor, 
/// like Game Guardian, from finding and manupulating the value in the game.
/// </summary>
public static class Obfuscator
{
    public static string Encode(string data) { 
        return Encode(data, Encoding.UTF8);
    }

    public static string Decode(string data) {
        return Decode(data, Encoding.UTF8);
    }

    public static string Encode(string data, Encoding fromEncoding) {
        return System.Convert.ToBase64String(fromEncoding.GetBytes(data));
    }

    /// <summary>
    /// Throws FormatException if the stored text is not valid base64.
    /// </summary>
    public static string Decode(string data, Encoding toEncoding) {
        var encodedDataAsBytes = System.Convert.FromBase64String(data);
        return toEncoding.GetString(encodedDataAsBytes);
    }
}

public static class DataHash
{
    /// <summary>
    /// return SHA256 hash for given text
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static string CreateCheck(string text)
    {
        return CreateSHA256(text);
    }

    private static string CreateSHA256(string text)
    {
        using (SHA256 sha256 = SHA256.Create())
        {
            byte[] textForHash = Encoding.UTF8.GetBytes(text);
            byte[] hash = sha256.ComputeHash(textForHash);

            // SHA-256 yields 32 bytes, and two lowercase hex digits per byte make exactly 64
            // characters, the capacity reserved here.
            StringBuilder stringBuilder = new StringBuilder(64);

            foreach (var b in hash)
            {
                stringBuilder.AppendFormat("{0:x2}", b);
            }

            return stringBuilder.ToString();
        }
    }
}

public static class StorageUtility
{
    /// <summary>
    /// Add encode and check logic before save to PlayerPrefs
    /// </summary>
    /// <param name="text"></param>
    /// <param name="key"></param>
    public static void Save(string text, string key)
    {
        var storageData = new StorageData();

        // The digest is taken over this encoded string, not over the original text.
        storageData.data = Obfuscator.Encode(text);

        SaveToPrefs(key, storageData);
    }

    /// <summary>
    /// Add decode and check logic after load from PlayerPrefs
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string Load(string key)
    {
        var storageData = LoadFromPrefs(key);
        if (storageData != null)
        {
            return Obfuscator.Decode(storageData.data);
        }

        return null;
    }

    /// <summary>
    /// Direct save data to PlayerPrefs
    /// </summary>
    /// <param name="data"></param>
    /// <param name="key"></param>
    private static void SaveToPrefs(string key, StorageData data)
    {
        // Save always passes a fresh record, so the check is computed on every save; a record that
        // already carries a check keeps it as given.
        if (data.check == null)
        {
            data.ComputeCheck();
        }

        var serializedData = JsonUtility.ToJson(data);
        PlayerPrefs.SetString(key, serializedData);
        // Writes the preferences to disk now instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Direct load data from PlayerPrefs
    /// </summary>
    /// <param name="key"></param>
    /// <returns> value / null </returns>
    private static StorageData LoadFromPrefs(string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return null;
        }

        var loadedData = JsonUtility.FromJson<StorageData>(PlayerPrefs.GetString(key));
        // A record whose data no longer matches its check is treated the same as a missing key.
        if (loadedData.IsValid())
        {
            return loadedData;
        }

        return null;
    }

    /// <summary>
    /// The object's JSON text goes through the same encoding and check as a plain string.
    /// </summary>
    public static void Save(object obj, string key)
    {
        Save(JsonUtility.ToJson(obj), key);
    }

    public static T Load<T>(string key)
    {
        return JsonUtility.FromJson<T>(Load(key));
    }

    public static void Delete(string key)
    {
        if (PlayerPrefs.HasKey(key))
            PlayerPrefs.DeleteKey(key);
    }

    [System.Serializable]
    public class StorageData
    {
        public string data;
        public string check;

        public void ComputeCheck()
        {
            check = DataHash.CreateCheck(data);
        }

        public bool IsValid()
        {
            return DataHash.CreateCheck(data).Equals(check);
        }
    }
}
