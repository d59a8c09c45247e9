// Stand-in for the save plug-in: every key in one JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
    static string File { get { return Path.Combine(Application.persistentDataPath, "save.json"); } }

    static string loadedFile;
    static Dictionary<string, JsonElement> keys;

    /// <summary>The save file's keys, read once for each save folder.</summary>
    static Dictionary<string, JsonElement> Read()
    {
        if (loadedFile == File) return keys;
        loadedFile = File;
        keys = System.IO.File.Exists(File)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, JsonElement>();
        return keys;
    }

    public static void Save<T>(T data, string key)
    {
        Dictionary<string, JsonElement> all = Read();
        all[key] = JsonSerializer.SerializeToElement(data);
        Directory.CreateDirectory(Application.persistentDataPath);
        System.IO.File.WriteAllText(File, JsonSerializer.Serialize(all));
    }

    public static bool Exists(string key) { return Read().ContainsKey(key); }

    /// <summary>A key never saved gives the type's default.</summary>
    public static T Load<T>(string key)
    {
        JsonElement value;
        return Read().TryGetValue(key, out value) ? value.Deserialize<T>() : default(T);
    }

    public static T[] LoadArray<T>(string key) { return Load<T[]>(key); }
    public static List<T> LoadList<T>(string key) { return Load<List<T>>(key); }
}
