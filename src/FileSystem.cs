using System.IO;
using UnityEngine;

/// <summary>
/// Save files under Application.persistentDataPath, the PlayerPrefs copy of the save, and the
/// bundled text tables in Resources.
/// </summary>
public static class FileSystem
{
    private static readonly string playerPrefsSaveKey = "saveDataCopy";

    /// <summary>
    /// Returns an empty string when the file does not exist.
    /// </summary>
    public static string ReadFile(string name)
    {
        string path = Path.Combine(Application.persistentDataPath, name);
        if (!File.Exists(path))
            return string.Empty;
        return File.ReadAllText(path);
    }

    public static void WriteFile(string name, string content)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(Path.Combine(Application.persistentDataPath, name), content);
    }

    public static string GetPlayerPrefsData()
    {
        return PlayerPrefs.GetString(playerPrefsSaveKey);
    }

    public static void SavePlayerPrefs(string content)
    {
        PlayerPrefs.SetString(playerPrefsSaveKey, content);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The whole text of a bundled table; an empty string when it is missing, never null.
    /// </summary>
    public static string ReadResourceOriginalFile(string fileName)
    {
        TextAsset asset = Resources.Load<TextAsset>(fileName);
        if (asset == null)
            return string.Empty;
        return asset.text;
    }
}
