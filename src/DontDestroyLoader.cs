/*
 * Instantiates each listed prefab as a persistent object once per application run; the static flag
 * makes every later instance, such as one in a reloaded scene, do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class DontDestroyLoader : MonoBehaviour
{
    private static bool isLoaded;

    public GameObject[] prefabs;

    void Awake()
    {
        if (isLoaded) return;
        isLoaded = true;

        if (prefabs == null) return;
        foreach (var p in prefabs)
        {
            var obj = Instantiate(p);
            DontDestroyOnLoad(obj);
        }
    }
}
