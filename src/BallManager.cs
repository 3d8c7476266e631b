using UnityEngine;

/// <summary>
/// Loads the ball effect prefabs and sprites from Resources.
/// </summary>
public class BallManager
{
    private static BallManager instance;

    public static BallManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BallManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Null when there is no prefab for the type.
    /// </summary>
    public GameObject GetBallEffectPrefab(BallType ballType, Transform parent)
    {
        var prefab = Resources.Load<GameObject>("Prefabs/Balls/" + ballType);
        if (prefab == null)
        {
            return null;
        }
        return Object.Instantiate(prefab, parent);
    }

    public Sprite GetBallSprite(BallType ballType)
    {
        return Resources.Load<Sprite>("Images/Balls/" + ballType);
    }
}
