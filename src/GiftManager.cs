/*
 * Chooses rewards for win pages and scratch cards from the level number. Rules on the level's last
 * digit decide whether the win page offers a video button or a scratch card. Below level 30, when
 * the player is at or past the highest passed level, gifts come from a fixed table; otherwise they
 * come from a 40/60 random split. Scratcher gifts come from a weighted draw over a chance table
 * that the private constructor fills when the singleton is first used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftManager
{
    /// <summary>
    /// In each table the weights add up to 100 (20+10+5+50+15), so each chance reads as a
    /// percentage.
    /// </summary>
    private List<ScratcherRewardItemValue> luckyCardValues = new List<ScratcherRewardItemValue>();
    private List<ScratcherRewardItemValue> dreamCardValues = new List<ScratcherRewardItemValue>();

    private GiftManager()
    {
        GenerateCashCardValues();
        GenerateLuckyCardValues();
        GenerateDreamCardValues();
    }

    private static GiftManager instance = null;

    public static GiftManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GiftManager();
            }
            return instance;
        }
    }

    private void GenerateCashCardValues()
    {
    }

    private void GenerateLuckyCardValues()
    {
        luckyCardValues.Add(new ScratcherRewardItemValue() { itemType = GiftType.Box1, chance = 20 });
        luckyCardValues.Add(new ScratcherRewardItemValue() { itemType = GiftType.Box3, chance = 10 });
        luckyCardValues.Add(new ScratcherRewardItemValue() { itemType = GiftType.RareBox, chance = 5 });
        luckyCardValues.Add(new ScratcherRewardItemValue() { itemType = GiftType.Coin_150_250, chance = 50 });
        luckyCardValues.Add(new ScratcherRewardItemValue() { itemType = GiftType.Coin_250_400, chance = 15 });
    }

    private void GenerateDreamCardValues()
    {
        dreamCardValues.Add(new ScratcherRewardItemValue() { itemType = GiftType.Box1, chance = 20 });
        dreamCardValues.Add(new ScratcherRewardItemValue() { itemType = GiftType.Box3, chance = 10 });
        dreamCardValues.Add(new ScratcherRewardItemValue() { itemType = GiftType.RareBox, chance = 5 });
        dreamCardValues.Add(new ScratcherRewardItemValue() { itemType = GiftType.Coin_150_250, chance = 50 });
        dreamCardValues.Add(new ScratcherRewardItemValue() { itemType = GiftType.Coin_250_400, chance = 15 });
    }

    public bool IsShowWinpageVideoButton()
    {
        int _displayLevel = GameRecord.CurrentLevel;
        // Level 9 qualifies, then from 10 on every level ending in 2, 4, 7 or 9: 12, 14, 17 and 19
        // give true, while 10, 11 and 13 give false.
        return _displayLevel == 9 || (_displayLevel >= 10 && (_displayLevel % 10 == 2 || _displayLevel % 10 == 4 || _displayLevel % 10 == 7 || _displayLevel % 10 == 9));
    }

    public bool IsShowWinpageVideoButton(int displayLevel)
    {
        return displayLevel == 9 || (displayLevel >= 10 && (displayLevel % 10 == 2 || displayLevel % 10 == 4 ||
    displayLevel % 10 == 7 || displayLevel % 10 == 9));
    }

    public GiftType GetWinpageGiftType()
    {
        int _displayLevel = GameRecord.CurrentLevel;
        return GetNormalGiftType(_displayLevel);
    }

    public GiftType GetWinpageGiftType(int displayLevel)
    {
        return GetNormalGiftType(displayLevel);
    }

    public bool IsShowScratchCard()
    {
        int _displayLevel = GameRecord.CurrentLevel;
        // _displayLevel is CurrentLevel itself, so this asks whether the player is on the frontier
        // level. Level 17 shows the card only then; from 30 on, any level ending in 7 (37, 47,
        // ...) shows it.
        if (_displayLevel == 17 && GameRecord.CurrentLevel >= GameRecord.MaxPassedLevel)
        {
            return true;
        }

        if (_displayLevel >= 30 && _displayLevel % 10 == 7)
        {
            return true;
        }

        return false;
    }

    private GiftType GetNormalGiftType(int displayLevel)
    {
        // The frontier test reads GameRecord.CurrentLevel even when a displayLevel is passed in.
        // For example, level 12 played for the first time gives SpinReward, while a replay of
        // level 12 falls through to the random split.
        if (displayLevel < 30 && GameRecord.CurrentLevel >= GameRecord.MaxPassedLevel)
        {
            switch (displayLevel)
            {
                case 5: return GiftType.SpinReward_Box;
                case 9: return GiftType.Coin_240;
                case 12: return GiftType.SpinReward;
                case 14: return GiftType.Coin_240;
                case 17: return GiftType.SpinReward_Box;
                case 19: return GiftType.Coin_240;
                case 22: return GiftType.SpinReward_Box;
                case 24: return GiftType.Coin_240;
                case 27: return GiftType.Coin_240;
                case 29: return GiftType.SpinReward;
                default: return GiftType.Coin_240;
            }
        }

        // Range(0, 100) gives 0 to 99: values 0 to 39 (40%) pick a spin type, and values 40 to 99
        // give Coin_240.
        int random = UnityEngine.Random.Range(0, 100);
        if (random < 40)
        {
            return GetRandomSpinType();
        }
        else if (random < 100)
        {
            return GiftType.Coin_240;
        }

        return GiftType.Coin_240;
    }

    private GiftType GetRandomSpinType()
    {
        // The integer Range excludes its upper bound, so this is 0 or 1, each half the time.
        int random = UnityEngine.Random.Range(0, 2);
        return random == 1 ? GiftType.RandomAttack : GiftType.Oil;
    }

    public GiftType[] GetScatcherGiftTypeList()
    {
        // Only index 1 is filled; index 0 keeps GiftType's default value (0).
        GiftType[] retList = new GiftType[2];
        List<GiftType> removeGiftTypeList = new List<GiftType>();

        retList[1] = GetScatcherGiftType(dreamCardValues, removeGiftTypeList);
        return retList;
    }

    private GiftType GetScatcherGiftType(List<ScratcherRewardItemValue> list, List<GiftType> removeGiftTypeList)
    {
        if (list == null || list.Count == 0)
        {
            return GiftType.None;
        }

        List<ScratcherRewardItemValue> allGiftValueInfo = new List<ScratcherRewardItemValue>(list);
        int allChance = 0;
        int itemIndex = 0;

        foreach (var itemValue in allGiftValueInfo)
        {
            allChance += itemValue.chance;
        }

        // Range excludes allChance, so the draw always lands in some entry. With the table's
        // weights and a draw of 32: 32 ≥ 20 leaves 12, 12 ≥ 10 leaves 2, and 2 < 5 picks RareBox.
        // If every weight were 0, itemIndex would stay 0 and the first entry would be returned.
        int randomValue = UnityEngine.Random.Range(0, allChance);

        for (int i = 0; i < allGiftValueInfo.Count; i++)
        {
            ScratcherRewardItemValue itemValue = allGiftValueInfo[i];
            if (randomValue < itemValue.chance)
            {
                itemIndex = i;
                break;
            }
            else
            {
                randomValue -= itemValue.chance;
            }
        }

        return allGiftValueInfo[itemIndex].itemType;
    }

    /// <summary>
    /// Keeps the entries whose itemType appears in giftTypeList, in cardValues order. A null or
    /// empty input gives an empty list.
    /// </summary>
    private List<ScratcherRewardItemValue> GetGiftTypeIndex(List<ScratcherRewardItemValue> cardValues, List<GiftType> giftTypeList)
    {
        List<ScratcherRewardItemValue> retGiftType = new List<ScratcherRewardItemValue>();

        if (cardValues != null && cardValues.Count > 0)
        {
            foreach (var item in cardValues)
            {
                if (giftTypeList != null && giftTypeList.Contains(item.itemType))
                {
                    retGiftType.Add(item);
                }
            }
        }

        return retGiftType;
    }

}
