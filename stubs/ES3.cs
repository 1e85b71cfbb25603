// Stand-in for the Easy Save 3 asset: keys saved as JSON in files under the data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES3
{
    static Dictionary<string, string> Read(string filePath) => DataFile.Read<Dictionary<string, string>>(filePath);

    public static void Save<T>(string key, T value, string filePath)
    {
        Dictionary<string, string> keys = Read(filePath);
        keys[key] = JsonSerializer.Serialize(value);
        DataFile.Write(filePath, keys);
    }

    public static T Load<T>(string key, string filePath, T defaultValue) =>
        Read(filePath).TryGetValue(key, out string json) ? JsonSerializer.Deserialize<T>(json) : defaultValue;

    public static void DeleteFile(string filePath)
    {
        if (File.Exists(DataFile.PathOf(filePath))) File.Delete(DataFile.PathOf(filePath));
    }
}
