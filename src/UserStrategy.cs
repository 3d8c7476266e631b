using System;

/// <summary>
/// When ads are loaded and shown, and how many coins fly in an animation.
/// </summary>
public static class UserStrategy
{
    public const int INTERSTIAL_AD_INTERVAL = 60;

    public static string GetHomeSceneName()
    {
        return SceneNavigator.SCENE_HOME;
    }

    /// <summary>
    /// One icon for every ten coins, at least one and at most twenty.
    /// </summary>
    public static int CalculateAnimCoins(int coins)
    {
        return Math.Max(1, Math.Min(20, coins / 10));
    }

    public static void RecordRetryTimes()
    {
        GameRecord.retryCount++;
    }

    public static void ResetCurLevelRetryTimes()
    {
        GameRecord.retryCount = 0;
    }

    public static bool IsLoadInterstialAd()
    {
        return GameRecord.MaxPassedLevel >= 2;
    }

    /// <summary>
    /// Needs two level starts and a minute since the last interstitial.
    /// </summary>
    public static bool IsShowInterstialAd()
    {
        int lastShowTime = CPlayerPrefs.GetInt(PrefKeys.LAST_SHOW_INTERSTIAL_AD_TIME, 0);
        return IsLoadInterstialAd() && GameRecord.retryCount >= 2
            && Utils.TimeUtil.GetCurentUnixTimeStamp() - lastShowTime >= INTERSTIAL_AD_INTERVAL;
    }

    public static bool IsShowFloatAd()
    {
        return !PlatformUtils.IsAdFreeUser();
    }
}
