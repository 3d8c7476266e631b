/*
 * A singleton, created on first access, that loads a level's JSON TextAsset from Resources by its
 * order number and wraps it in a Level.
 */
using UnityEngine;

public class LevelManager
{
    private static LevelManager instance;

    public LevelManager()
    {
    }

    public static LevelManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LevelManager();
            }
            return instance;
        }
    }

    public int TotalLevels { get; private set; }

    public Level LoadLevel(int levelOrder)
    {
        // The {0:000} format pads to three digits: 7 gives level_007, and 1234 stays level_1234.
        string resourcesPath = string.Format("Configs/Levels/level_{0:000}", levelOrder);
        TextAsset levelTextAsset = Resources.Load<TextAsset>(resourcesPath);
        return new Level(levelTextAsset.text);
    }
}
