// Stand-in for the Easy Save 2 plug-in (ES2): one JSON file per key under Application.persistentDataPath,
// so a save survives a restart. Not rebuilt: no ES2 file format, tags, encryption or "file?tag=" paths.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
    static readonly JsonSerializerOptions json = new JsonSerializerOptions
    {
        IncludeFields = true,
        NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals
    };

    static string PathOf(string identifier)
    {
        var name = new System.Text.StringBuilder();
        foreach (char c in identifier)
            name.Append(Array.IndexOf(Path.GetInvalidFileNameChars(), c) >= 0 || c == '\\' ? '_' : c);
        return Path.Combine(Application.persistentDataPath, name + ".json");
    }

    public static bool Exists(string identifier) => File.Exists(PathOf(identifier));

    public static void Save<T>(T param, string identifier)
    {
        File.WriteAllText(PathOf(identifier), JsonSerializer.Serialize(param, json));
    }

    /// <summary>The saved value; default(T) when nothing is saved under the key.</summary>
    public static T Load<T>(string identifier)
    {
        string file = PathOf(identifier);
        if (!File.Exists(file)) return default(T);
        return JsonSerializer.Deserialize<T>(File.ReadAllText(file), json);
    }

    public static void Delete(string identifier)
    {
        string file = PathOf(identifier);
        if (File.Exists(file)) File.Delete(file);
    }
}
