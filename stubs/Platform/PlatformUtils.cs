// Stand-in for the phone's platform layer (analytics, purchases, toasts, the app market,
// notifications). Nothing leaves this machine: reports and toasts are printed, no app counts as
// installed, and the player is never paid (ad-free or bundle); only a test's own call may change that.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

public static class PlatformUtils
{
    private static bool notificationOn = true;
    internal static bool adFreeUser;
    internal static bool superiorBundleUnlocked;

    private static void Print(string line) => Console.WriteLine("[platform] " + line);

    public static void ReportEvent(string category, string action, string label) => Print($"event {category} {action} {label}");

    public static void ReportRealTimeEvent(string category, string action, string label) => Print($"realtime event {category} {action} {label}");

    public static void TrackTrVideoAdClickLog(string appId, string pkg) => Print($"video ad click {appId} {pkg}");

    public static void RecordCoinVolume(int coins) => Print($"coins {coins}");

    public static void RecordCostCoin() => Print("cost coin");

    public static void RecordMaxPassedLevel(int level) => Print($"max passed level {level}");

    public static void SetPassAllChallengeLevel() => Print("passed all challenge levels");

    public static void showToastNoAds() => Print("toast: No ads available now, please try again later");

    public static void OpenInMarket(string pkg) => Print($"open market {pkg}");

    public static bool IsNotificationOn() => notificationOn;

    public static void SetIsNotificationOn(bool isOn) => notificationOn = isOn;

    public static bool IsAppInstalled(string pkg) => false;

    public static bool IsAdFreeUser() => adFreeUser;

    public static bool IsSuperiorBundleUnlocked() => superiorBundleUnlocked;
}
