/*
 * Tracks three upgrade levels in static fields. Each level starts at 1, is capped at 2, and is
 * reset to 1 when the singleton is first created. Each Add method raises its level by one and
 * returns true, or returns false once the cap is reached.
 */
using UnityEngine;

public class  StageRecord
{
    private static StageRecord instance;

    private static int MAX_LEVEL_HIIF = 2;
    private static int MAX_LEVEL_MIC = 2;
    private static int MAX_LEVEL_STICKMAN = 2;


    /// <summary>
    /// These values live only in memory; nothing in this class saves them.
    /// </summary>
    private static int hifiLevel = 1;
    private static int micLevel = 1;
    private static int stickmanLevel = 1;

    private StageRecord()
    {
        hifiLevel = 1;
        micLevel = 1;
        stickmanLevel = 1;
    }

    public static StageRecord Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StageRecord();
            }
            return instance;
        }
    }

    public int GetHiFiLevel {
        get {
            return hifiLevel;
        }
    }

    public bool AddHiFiLevel()
    {
        // Starting from 1, the first call raises the level to 2 and returns true; every later call
        // returns false and leaves it at 2.
        if(hifiLevel < MAX_LEVEL_HIIF)
        {
            hifiLevel++;
            return true;
        }
        return false;
        
    }

    public int GetMicLevel
    {
        get
        {
            return micLevel;
        }
    }

    public bool AddMicLevel()
    {
        if(micLevel < MAX_LEVEL_MIC)
        {
            micLevel++;
            return true;
        }
        return false;
        
    }

    public int GetStickmanLevel
    {
        get {
            return stickmanLevel;
        }
    }

    public bool AddStickmanLevel()
    {
        if(stickmanLevel < MAX_LEVEL_STICKMAN)
        {
            stickmanLevel++;
            return true;
        }
        return false;
        
    }
}
