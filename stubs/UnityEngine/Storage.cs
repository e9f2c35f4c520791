// Stand-in for Unity's engine: PlayerPrefs and the key-value save file under persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

// A file of key -> string under Application.persistentDataPath, read on each use, written on each change.
internal class KeyValueFile
{
    readonly string fileName;

    public KeyValueFile(string fileName) { this.fileName = fileName; }

    string FilePath => Path.Combine(Application.persistentDataPath, fileName);

    Dictionary<string, string> Read() => File.Exists(FilePath)
        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
        : new Dictionary<string, string>();

    void Write(Dictionary<string, string> values) =>
        File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));

    public bool Has(string key) => Read().ContainsKey(key);
    public string Get(string key) => Read().TryGetValue(key, out string value) ? value : null;

    public void Set(string key, string value)
    {
        Dictionary<string, string> values = Read();
        values[key] = value;
        Write(values);
    }

    public void Delete(string key)
    {
        Dictionary<string, string> values = Read();
        if (values.Remove(key))
            Write(values);
    }

    public void Clear() => Write(new Dictionary<string, string>());
}

public static class PlayerPrefs
{
    static readonly KeyValueFile file = new KeyValueFile("playerprefs.txt");
    static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

    public static int GetInt(string key, int defaultValue = 0) =>
        int.TryParse(file.Get(key), NumberStyles.Integer, invariant, out int v) ? v : defaultValue;
    public static void SetInt(string key, int value) => file.Set(key, value.ToString(invariant));
    public static float GetFloat(string key, float defaultValue = 0) =>
        float.TryParse(file.Get(key), NumberStyles.Float, invariant, out float v) ? v : defaultValue;
    public static void SetFloat(string key, float value) => file.Set(key, value.ToString("R", invariant));
    public static string GetString(string key, string defaultValue = "") => file.Get(key) ?? defaultValue;
    public static void SetString(string key, string value) => file.Set(key, value);
    public static bool HasKey(string key) => file.Has(key);
    public static void DeleteKey(string key) => file.Delete(key);
    public static void DeleteAll() => file.Clear();
    public static void Save() { }
}
