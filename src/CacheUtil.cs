using System;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Saves objects in files under persistentDataPath; a leading "/" in the name is ignored.
/// </summary>
public static class CacheUtil<T> where T : class
{
    private static string GetPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName.TrimStart('/'));
    }

    /// <summary>
    /// Null when the file is missing or unreadable.
    /// </summary>
    public static T Load(string fileName)
    {
        string path = GetPath(fileName);
        if (!File.Exists(path))
        {
            return null;
        }
        try
        {
            using (var stream = File.OpenRead(path))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
            }
        }
        catch (Exception)
        {
            return null;
        }
    }

    public static void Save(T obj, string fileName)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        using (var stream = File.Create(GetPath(fileName)))
        {
            new DataContractSerializer(typeof(T)).WriteObject(stream, obj);
        }
    }
}
