/*
 * Holds one level's configuration, parsed from a JSON node: ink thresholds for two and three
 * stars, line and ink limits, pass rate, screenshot and tip keys. The tip properties turn their
 * keys into localized text each time they are read, so the text follows the current language.
 */
using SimpleJSON;

public class LevelInfo  
{
    public LevelInfo()
    {

    }

    public int Id { get; set; }  

    public int TwoStarInk { get; set; }

    public int ThreeStarInk { get; set; }

    public string ImgUrl { get; set; }

    public int LinesLimitedNum { get; set; }

    public int InkLimitedNum { get; set; }

    public float PassRate { get; set; }

    private string nextLevelTipKey;
    public string NextLevelTip
    {
        get{
            return LocalizedText.Text(nextLevelTipKey);
        }
    }

    private string enterLevelTipKey;
    public string EnterLevelTip
    {
        get
        {
            return LocalizedText.Text(enterLevelTipKey);
        }
    }

    private string titleTipKey;
    public string TitleTip
    {
        get { 
            // Only TitleTip checks for a null key; the other two tips pass their key straight to
            // LocalizedText.
            return titleTipKey == null ? null : LocalizedText.Text(titleTipKey);
        }
    }


    public static LevelInfo ParseLevelInfo(JSONNode jsonNode)
    {
        var id = jsonNode["id"].AsInt;
        var starConfig = jsonNode["star_config"].AsArray;
        var img = jsonNode["screen_shot"].Value;
        var linesLimited = jsonNode["lines_limited"].AsInt;
        var inkLimited = jsonNode["ink_limited"].AsInt;
        var passRate = jsonNode["pass_rate"].AsFloat;
        var nextLevelTipKey = jsonNode["next_level_tip"].Value;
        var enterLevelTipKey = jsonNode["enter_level_tip"].Value;
        var titleTipKey = jsonNode["title_tip"].Value;
        // Element 0 of star_config is not read. At least three elements are needed: [x, 1500, 800]
        // gives TwoStarInk 1500 and ThreeStarInk 800.
        if (starConfig != null && starConfig.Count > 2)
        {
            return new LevelInfo()
            {
                Id = id,
                TwoStarInk = starConfig[1].AsInt,
                ThreeStarInk = starConfig[2].AsInt,
                ImgUrl = img,
                LinesLimitedNum = linesLimited,
                InkLimitedNum = inkLimited,
                PassRate = passRate,
                nextLevelTipKey = nextLevelTipKey,
                enterLevelTipKey = enterLevelTipKey,
                titleTipKey = titleTipKey
            };
        }

        // Fallback ink limits of 2000 and 1000 when star_config is short or missing.
        return new LevelInfo()
        {
            Id = id,
            TwoStarInk = 2000,
            ThreeStarInk = 1000,
            ImgUrl = img,
            LinesLimitedNum = linesLimited,
            InkLimitedNum = inkLimited,
            PassRate = passRate,
            nextLevelTipKey = nextLevelTipKey,
            enterLevelTipKey = enterLevelTipKey,
            titleTipKey = titleTipKey
        };
    }
}
