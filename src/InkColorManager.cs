/*
 * Holds the ink colour used for lines and keeps it in PlayerPrefs. There are two kinds of colour:
 * a chosen colour, and a gift colour with a timestamp that applies only for 24 hours after it was
 * set. The singleton's constructor decides which one is in force at start. The class also builds
 * the shop's bottle list, with purchase flags read through CPlayerPrefs, and draws random
 * non-black colours other than the current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InkColorManager
{
    public const string PREF_CURRENT_COLOR_TYPE = "current_color_type";
    /// <summary>
    /// The key is this prefix plus the enum member's name, since string + enum uses ToString, for
    /// example "paid_color_type_Red".
    /// </summary>
    public const string PREF_PAID_COLOR_TYPE = "paid_color_type_";
    public const string PREF_LAST_USE_COLOR_TIME = "last_use_color_time";
    public const string PREF_CURRENT_GIFT_COLOR_TYPE = "current_gift_color_type";

    private List<InkColorType> randomTypeList = new List<InkColorType>();

    private InkColorManager()
    {
        // Unix seconds from SelectGiftColor; 0 when a gift colour was never set.
        int lastUseColorTime = PlayerPrefs.GetInt(PREF_LAST_USE_COLOR_TIME, 0);

        InkColorType currColorType = (InkColorType)PlayerPrefs.GetInt(PREF_CURRENT_COLOR_TYPE, 0);
        InkColorType colorType = (InkColorType)PlayerPrefs.GetInt(PREF_CURRENT_GIFT_COLOR_TYPE, 0);
        // A gift set 10 hours ago (36000 s < 86400) overrides the chosen colour. After 25 hours
        // the gift key is cleared and the chosen colour is used. A stored Black gift never
        // overrides.
        if (colorType != InkColorType.Black && Utils.TimeUtil.GetCurentUnixTimeStamp() - lastUseColorTime < 24*60*60)
        {
            currColorType = colorType;
        }
        else
        {
            PlayerPrefs.SetInt(PREF_CURRENT_GIFT_COLOR_TYPE, 0);
            PlayerPrefs.Save();
        }

        CurrentColorType = currColorType;
        LineColor = GetColor(currColorType);

        // Distinct removes enum members that share a value. Black is removed so that random picks
        // never return it.
        randomTypeList = Enum.GetValues(typeof(InkColorType)).Cast<InkColorType>().Distinct().ToList();
        randomTypeList.Remove(InkColorType.Black);
    }

    private static InkColorManager instance = null;

    public static InkColorManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new InkColorManager();
            }
            return instance;
        }
    }

    public Color LineColor { get; private set; }

    public InkColorType CurrentColorType { get; private set; }

    public void SelectColor(InkColorType colorType)
    {
        // Choosing the colour already in use returns early: nothing is saved and no change event
        // fires.
        if (CurrentColorType == colorType)
        {
            return;
        }

        CurrentColorType = colorType;
        LineColor = GetColor(colorType);

        PlayerPrefs.SetInt(PREF_CURRENT_COLOR_TYPE, (int)colorType);
        // A chosen colour ends any gift colour, so the next start does not bring the gift back.
        PlayerPrefs.SetInt(PREF_CURRENT_GIFT_COLOR_TYPE, 0);
        Reg.OnBottleColorChanged();
    }

    /// <summary>
    /// The chosen-colour key is left untouched, so once the 24 hours pass, the next start goes back
    /// to the last chosen colour.
    /// </summary>
    public void SelectGiftColor(InkColorType colorType)
    {
        if (CurrentColorType == colorType)
        {
            return;
        }

        CurrentColorType = colorType;
        LineColor = GetColor(colorType);

        PlayerPrefs.SetInt(PREF_CURRENT_GIFT_COLOR_TYPE, (int)colorType);
        // This timestamp starts the 24-hour window that the constructor checks.
        PlayerPrefs.SetInt(PREF_LAST_USE_COLOR_TIME, Utils.TimeUtil.GetCurentUnixTimeStamp());
        PlayerPrefs.Save();
        Reg.OnBottleColorChanged();
    }

    public List<InkBottleInfo> GetBottleInfos()
    {
        List<InkBottleInfo> retList = new List<InkBottleInfo>();
        // Black is always owned and free. The other bottles read their paid flag from prefs on
        // every call, so the list reflects purchases made since the last call.
        retList.Add(new InkBottleInfo() { ColorType = InkColorType.Black, IsPaid = true });
        retList.Add(new InkBottleInfo() { ColorType = InkColorType.Red,
            IsPaid = IsPaidForColor(InkColorType.Red), CostCoin = 500 });
        retList.Add(new InkBottleInfo() { ColorType = InkColorType.Blue,
            IsPaid = IsPaidForColor(InkColorType.Blue), CostCoin = 1000 }) ;
        retList.Add(new InkBottleInfo() { ColorType = InkColorType.Orange,
            IsPaid = IsPaidForColor(InkColorType.Orange), CostCoin = 1000 });
        retList.Add(new InkBottleInfo() { ColorType = InkColorType.Green,
            IsPaid = IsPaidForColor(InkColorType.Green), CostCoin = 2000 }) ;
        retList.Add(new InkBottleInfo() { ColorType = InkColorType.Purple,
            IsPaid = IsPaidForColor(InkColorType.Purple), CostCoin = 2000 }) ;
        return retList;
    }

    private Color GetColor(InkColorType colorType)
    {
        switch (colorType)
        {
            // Each channel is a hex byte divided by 255; for example, 0x1A = 26, and 26/255 ≈
            // 0.102.
            case InkColorType.Black: return new Color(0.101960786f, 0.101960786f, 0.101960786f, 1.0f); //#1A1A1A
            case InkColorType.Red: return new Color(0.6f, 0.13333334f, 0.14509805f, 1.0f); //#992225
            case InkColorType.Blue: return new Color(0.0f, 0.3137255f, 0.83137256f, 1.0f); //#0050D4
            case InkColorType.Orange: return new Color(0.9254902f, 0.41568628f, 0.09019608f, 1.0f); //#EC6A17
            case InkColorType.Green: return new Color(0.18431373f, 0.68235296f, 0.21176471f, 1.0f); //#2FAE36
            case InkColorType.Purple: return new Color(0.7176471f, 0.27058825f, 0.58431375f, 1.0f); //#B74595
            default: return new Color(0.101960786f, 0.101960786f, 0.101960786f, 1.0f); //#1A1A1A
        }
    }

    public InkColorType GetRandomInkColorType()
    {
        if (randomTypeList != null && randomTypeList.Count > 0)
        {
            // The copy lets the current colour be removed without shrinking the shared list. With
            // Red current, the pick is among all colours except Black and Red. Black comes back
            // only when nothing is left.
            List<InkColorType> list = new List<InkColorType>(randomTypeList);
            if (list != null && list.Contains(CurrentColorType))
            {
                list.Remove(CurrentColorType);
            }

            int indexRand = 0;
            if (list.Count > 0)
            {
                indexRand = UnityEngine.Random.Range(0, list.Count);
                return list[indexRand];
            }
        }

        return InkColorType.Black;
    }

    public List<InkColorType> GetRandomInkColorTypeList()
    {
        if (randomTypeList != null && randomTypeList.Count > 0)
        {
            // Each call returns a fresh list that the caller may change. It returns null when no
            // colour other than the current one remains.
            List<InkColorType> list = new List<InkColorType>(randomTypeList);
            if (list != null && list.Contains(CurrentColorType))
            {
                list.Remove(CurrentColorType);
            }

            if (list != null && list.Count > 0)
            {
                return list;
            }
        }

        return null;
    }

    public bool IsPaidForColor(InkColorType colorType)
    {
        // Defaults to false, so a colour counts as unbought until PaidForColor stores true.
        return CPlayerPrefs.GetBool(PREF_PAID_COLOR_TYPE + colorType, false);
    }

    public void PaidForColor(InkColorType colorType)
    {
        CPlayerPrefs.SetBool(PREF_PAID_COLOR_TYPE + colorType, true);
        CPlayerPrefs.Save();
    }
}
