using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One engine for the whole test run: a fresh data folder and the example's scenes.
/// </summary>
public static class TestGame
{
    static TestGame()
    {
        var folder = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
        Host.SetDataFolder(folder);
        Scenes.Register();
    }

    public static void Init() { }

    public static T Field<T>(object target, string name)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field != null) return (T)field.GetValue(target);
        }
        throw new System.ArgumentException(name);
    }

    public static T Create<T>() => (T)System.Activator.CreateInstance(typeof(T), true);
}
