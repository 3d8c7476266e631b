using System;
using UnityEngine;

/// <summary>
/// PlayerPrefs with booleans (1 or 0) and the saved ad times.
/// </summary>
public static class CPlayerPrefs
{
    public const int AD_BOX_COOL_DOWN_TIME = 600;

    public static bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static void RecordInterstialShowTime()
    {
        SetInt(PrefKeys.LAST_SHOW_INTERSTIAL_AD_TIME, Utils.TimeUtil.GetCurentUnixTimeStamp());
        Save();
    }

    /// <summary>
    /// The ad box rests for ten minutes from now.
    /// </summary>
    public static void AddADBoxEnableEndTime()
    {
        SetInt(PrefKeys.PREF_KEY_AD_BOX_ENABLE_END_TIME, Utils.TimeUtil.GetCurentUnixTimeStamp() + AD_BOX_COOL_DOWN_TIME);
        Save();
    }

    public static bool IsInADBoxEnableTime()
    {
        return Utils.TimeUtil.GetCurentUnixTimeStamp() < GetInt(PrefKeys.PREF_KEY_AD_BOX_ENABLE_END_TIME, 0);
    }

    /// <summary>
    /// Time left in the ad box's rest as mm:ss, "00:00" once it is over.
    /// </summary>
    public static string GetADBoxClockTimeLeft()
    {
        int left = Math.Max(0, GetInt(PrefKeys.PREF_KEY_AD_BOX_ENABLE_END_TIME, 0) - Utils.TimeUtil.GetCurentUnixTimeStamp());
        return string.Format("{0:00}:{1:00}", left / 60, left % 60);
    }
}
