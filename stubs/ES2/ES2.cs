// Replacement for Easy Save 2: values kept as invariant text in a key-value file under persistentDataPath.
using System;
using System.Globalization;
using UnityEngine;

public static class ES2
{
    static readonly KeyValueFile file = new KeyValueFile("es2.txt");

    public static bool Exists(string key)
    {
        return file.Has(key);
    }

    public static T Load<T>(string key)
    {
        return (T)Convert.ChangeType(file.Get(key), typeof(T), CultureInfo.InvariantCulture);
    }

    public static void Save<T>(T value, string key)
    {
        file.Set(key, Convert.ToString(value, CultureInfo.InvariantCulture));
    }

    public static void Delete(string key)
    {
        file.Delete(key);
    }
}
