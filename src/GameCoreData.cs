/*
 * Keeps the player's coin count and island level as a scene singleton. The record is loaded from a
 * cache file on Awake and written back when the app pauses. Other scripts reach it through
 * Instance and change values through the add, consume and upgrade methods, which only change
 * memory until the next pause.
 */
using UnityEngine;

[System.Serializable]
public class GameRecordData
{
    public int coins;
    public int islandLevel;
}

public class GameCoreData : MonoBehaviour
{
    private static GameCoreData _instance;

    const string RECORD_FILE_NAME = "gcd.dt";
    private GameRecordData recordData;

    public static GameCoreData Instance { get => _instance; set => _instance = value; }
    public int Coins { get => recordData.coins; }
    public int IslandLevel { get => recordData.islandLevel; }

    private void Awake()
    {
        Instance = this;
        RestoreData();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Save();
        }
    }

    void RestoreData()
    {
		recordData = CacheUtil<GameRecordData>.Load(RECORD_FILE_NAME);
        // When Load returns null, start fresh with zero coins and level zero.
        if (recordData == null)
        {
            recordData = new GameRecordData();
        }
    }

    public void AddCoins(int num)
    {
        recordData.coins += num;
    }

    public void CosumeCoins(int num)
    {
        // Reuses AddCoins with the negated amount, so 10 coins followed by consuming 3 leaves 7.
        AddCoins(-num);
    }

    public void UpgradeIslandLevel()
    {
        recordData.islandLevel++;
    }

    void Save()
    {
        PlayerPrefs.Save();
        try
        {
            CacheUtil<GameRecordData>.Save(recordData, RECORD_FILE_NAME);
        }
        catch (System.Exception e)
        {
            // Write errors are reported instead of rethrown, so pausing goes on.
            PlatformUtils.ReportEvent("save_failed", RECORD_FILE_NAME, e.Message);
        }
    }
}
