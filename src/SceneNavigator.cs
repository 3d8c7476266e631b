using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes. mIsChallenge is false while the normal levels are played.
/// </summary>
public static class SceneNavigator
{
    public const string SCENE_SPLASH = "Splash";
    public const string SCENE_HOME = "Home";
    public const string SCENE_LEVEL_LIST = "LevelList";
    public const string SCENE_GAME = "Game";
    public const string SCENE_COLLECTION = "Collection";

    public static bool mIsChallenge;

    public static void GoHome()
    {
        SceneManager.LoadScene(UserStrategy.GetHomeSceneName());
    }

    public static void GotoLevelList()
    {
        StayOnLastLevel();
        SceneManager.LoadScene(SCENE_LEVEL_LIST);
    }

    public static void GotoCollection()
    {
        SceneManager.LoadScene(SCENE_COLLECTION);
    }

    public static void GotoLevel(int order, bool isNormal)
    {
        mIsChallenge = !isNormal;
        GameRecord.CurrentLevel = order;
        SceneManager.LoadScene(SCENE_GAME);
    }

    public static void GotoNextLevel()
    {
        StayOnLastLevel();
        SceneManager.LoadScene(SCENE_GAME);
    }

    /// <summary>
    /// Once every level is passed, the current level stays on the last one.
    /// </summary>
    private static void StayOnLastLevel()
    {
        if (GameRecord.CurrentLevel > GameRecord.MaxLevelCount)
        {
            GameRecord.CurrentLevel = GameRecord.MaxLevelCount;
        }
    }
}
