// Stand-in for the Easy Save 3 asset: keys saved as JSON in files under the data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES3
{
    static string PathOf(string filePath) => Path.Combine(Application.persistentDataPath, filePath);

    static Dictionary<string, string> Read(string filePath) => File.Exists(PathOf(filePath))
        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(PathOf(filePath)))
        : new Dictionary<string, string>();

    public static void Save<T>(string key, T value, string filePath)
    {
        Dictionary<string, string> keys = Read(filePath);
        keys[key] = JsonSerializer.Serialize(value);
        Directory.CreateDirectory(Path.GetDirectoryName(PathOf(filePath)));
        File.WriteAllText(PathOf(filePath), JsonSerializer.Serialize(keys));
    }

    public static T Load<T>(string key, string filePath, T defaultValue) =>
        Read(filePath).TryGetValue(key, out string json) ? JsonSerializer.Deserialize<T>(json) : defaultValue;

    public static void DeleteFile(string filePath)
    {
        if (File.Exists(PathOf(filePath))) File.Delete(PathOf(filePath));
    }
}
