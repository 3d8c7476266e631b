/*
 * Keeps in-memory play statistics for one level at a time: ink used, retries, fails, wins, hint
 * uses, and a retry counter that decides when a floating hint appears. A Record call for a
 * different level first zeroes these counters, so getters asked about any other level return
 * defaults. The class also counts challenge fails per challenge and chapter and holds several UI
 * flags. A level start time saved in PlayerPrefs supports elapsed-time checks.
 */
using UnityEngine;

public class UserBehaviour
{
    private int currentLevel;
    private int currentConsumedInk;
    private int retryCount;
    private int failCount;
    private int useHintCount;
    private int passCount;
    private int passTotalInk;
    /// <summary>
    /// Counts attempts since the floating hint was last hidden; wins do not add to it.
    /// </summary>
    private int retryCountForShowHint;
    /// <summary>
    /// 0 means not yet computed. Otherwise it is 4 in normal play or -1 in challenge mode.
    /// </summary>
    private int curLevelRetryIntervalForShowHint;
    private int freeUseHintCount;
    private bool isFloatHintShow;
    private bool isSpinButtonShow;
    private bool isFreeHintEnable;
    private bool isSkipLevelEnable;

    private int curChallengeId;
    private int curChapterId;
    private int challengeFailCount;

    public UserBehaviour()
    {

    }

    private static UserBehaviour instance = null;

    public static UserBehaviour Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserBehaviour();
            }
            return instance;
        }
    }

    public void RecordFloatHintShow(bool isFloatHintShow)
    {
        this.isFloatHintShow = isFloatHintShow;
        // Hiding the floating hint restarts the count of retries toward its next showing.
        if (!this.isFloatHintShow)
        {
            retryCountForShowHint = 0;
        }
    }

    public bool IsFloatHintShow()
    {
        return isFloatHintShow;
    }

    public void SetFreeHintEnable(bool isFreeHintEnable)
    {
        this.isFreeHintEnable = isFreeHintEnable;
    }

    public bool IsFreeHintEnable()
    {
        return isFreeHintEnable;
    }

    public void SetSkipLevelEnable(bool isEnbale)
    {
        isSkipLevelEnable = isEnbale;
    }

    public bool IsSkipLevelEnable()
    {
        return isSkipLevelEnable;
    }

    public void RecordSpinButtonShow(bool isSpinButtonShow)
    {
        this.isSpinButtonShow = isSpinButtonShow;
    }

    public bool IsSpinButtonShow()
    {
        return isSpinButtonShow;
    }

    public int GetRandomRetryIntervalForShowHint(int level)
    {
        // Computed once and cached; -1 is nonzero, so it is cached too. A Record call for a new
        // level recomputes it.
        if (curLevelRetryIntervalForShowHint == 0)
        {
            curLevelRetryIntervalForShowHint = GetShowHintInterval(level);
        }
        return curLevelRetryIntervalForShowHint;
    }

    private int GetShowHintInterval(int level)
    {
        if (SceneNavigator.mIsChallenge)
        {
            return -1;
        }
        return 4;
    }

    private int GetRandomCount(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public void RecordUnfinishedLevel(int level, int ink)
    {
        // Recording level 3 twice and then level 4 zeroes every counter, so level 4 starts at a
        // retry count of 1.
        if (level != currentLevel)
        {
            currentConsumedInk = 0;
            retryCountForShowHint = 0;
            retryCount = 0;

            failCount = 0;
            useHintCount = 0;
            passCount = 0;
            passTotalInk = 0;
            curLevelRetryIntervalForShowHint = GetShowHintInterval(level);
        }
        currentLevel = level;
        currentConsumedInk += ink;

        // An unfinished attempt counts as a retry but not as a fail or a pass.
        ++retryCount;
        ++retryCountForShowHint;
    }

    public void RecordFailLevel(int level, int ink)
    {
        if (level != currentLevel)
        {
            currentConsumedInk = 0;
            retryCount = 0;
            retryCountForShowHint = 0;

            failCount = 0;
            useHintCount = 0;
            passCount = 0;
            passTotalInk = 0;
            curLevelRetryIntervalForShowHint = GetShowHintInterval(level);
        }
        currentLevel = level;

        ++failCount;
        ++retryCount;
        ++retryCountForShowHint;
        currentConsumedInk += ink;
    }

    public void RecordWinLevel(int level, int ink)
    {
        if (level != currentLevel)
        {
            currentConsumedInk = 0;
            retryCount = 0;
            retryCountForShowHint = 0;

            failCount = 0;
            useHintCount = 0;
            passCount = 0;
            passTotalInk = 0;
            curLevelRetryIntervalForShowHint = GetShowHintInterval(level);
        }
        currentLevel = level;

        // A win counts as a retry and a pass but does not move the hint retry count.
        ++retryCount;
        currentConsumedInk += ink;
        ++passCount;
        passTotalInk += ink;
    }

    public void RecordUseHint(int level)
    {
        // Unlike the other Record methods, a level change here leaves the hint interval as it was.
        if (level != currentLevel)
        {
            currentConsumedInk = 0;
            retryCount = 0;
            retryCountForShowHint = 0;

            failCount = 0;
            useHintCount = 0;
            passCount = 0;
            passTotalInk = 0;
        }
        currentLevel = level;
        ++useHintCount;
    }

    public int GetTotalConsumedInk(int level)
    {
        if (currentLevel != level)
        {
            return 0;
        }
        return currentConsumedInk;
    }

    public int GetRetryCount(int level)
    {
        if (currentLevel != level)
        {
            // Unlike the other getters, this returns 1 for any other level, counting the first
            // attempt.
            return 1;
        }
        return retryCount;
    }

    public int GetRetryCountForShowHint(int level)
    {
        if (currentLevel != level)
        {
            return 0;
        }
        return retryCountForShowHint;
    }

    public int GetUseHintCount(int level)
    {
        if (currentLevel != level)
        {
            return 0;
        }
        return useHintCount;
    }

    public int GetFailCount(int level)
    {
        if (currentLevel != level)
        {
            return 0;
        }
        return failCount;
    }

    public int GetPassCount(int level)
    {
        if (currentLevel != level)
        {
            return 0;
        }
        return passCount;
    }

    public int GetPassTotalInk(int level)
    {
        if (currentLevel != level)
        {
            return 0;
        }
        return passTotalInk;
    }

    public void RecoredChallengeFailInCurrentChapter(int challengeId, int chapterId)
    {
        // A new challenge or chapter restarts the count, so its first fail gives 1.
        if (curChallengeId != challengeId || curChapterId != chapterId)
        {
            curChallengeId = challengeId;
            curChapterId = chapterId;
            challengeFailCount = 0;
        }
        ++challengeFailCount;
    }

    public int GetChallengeFailCountInCurrentChapter(int challengeId, int chapterId)
    {
        if (curChallengeId != challengeId || curChapterId != chapterId)
        {
            return 0;
        }
        return challengeFailCount;
    }

    public void RecordLevelStartTime()
    {
        int timestamp = Utils.TimeUtil.GetCurentUnixTimeStamp();
        PlayerPrefs.SetInt(PrefKeys.LEVEL_START_TIME, timestamp);
        PlayerPrefs.Save();
    }

    public bool IsOutFloatHintEndTime()
    {
        // Gives true once more than 30 s have passed since RecordLevelStartTime: a start 20 s ago
        // gives false, 31 s ago gives true. With no stored start time, the timestamp reads as 0
        // and the check is true.
        int levelPassTimestamp = PlayerPrefs.GetInt(PrefKeys.LEVEL_START_TIME, 0);
        int endTime = 30;
        return Utils.TimeUtil.GetCurentUnixTimeStamp() - levelPassTimestamp > endTime;
    }

    public int GetLevelConsumeTime()
    {
        int levelPassTimestamp = PlayerPrefs.GetInt(PrefKeys.LEVEL_START_TIME, 0);
        // Seconds since RecordLevelStartTime, or the full current timestamp if no start was
        // recorded.
        return Utils.TimeUtil.GetCurentUnixTimeStamp() - levelPassTimestamp;
    }

}
