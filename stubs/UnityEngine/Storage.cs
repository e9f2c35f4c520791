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
}

public static class PlayerPrefs
{
    static readonly KeyValueFile file = new KeyValueFile("playerprefs.txt");
    static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

    public static int GetInt(string key, int defaultValue) =>
        int.TryParse(file.Get(key), NumberStyles.Integer, invariant, out int v) ? v : defaultValue;
    /// <summary>
    /// The file is written at once, whereas Unity's PlayerPrefs keeps changes in memory until Save
    /// is called or the application quits.
    /// </summary>
    public static void SetInt(string key, int value) => file.Set(key, value.ToString(invariant));
}
