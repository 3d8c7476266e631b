/*
 * Builds the level-select map when the scene starts. It fades the transition image to transparent
 * over 0.3 s, then places one item per level in the scroll container: a lit item showing its
 * number for levels up to MaxAvailableLevel, a locked item after that. Items follow a zigzag that
 * climbs upward, and the player figure sits on the current level, where the scroll view starts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelList : MonoBehaviour
{
    public ScrollRect scroll;
    public RectTransform container;
    [SerializeField]
    private GameObject levelLockPrefab;
    [SerializeField]
    private GameObject levelLightPrefab;
    [SerializeField]
    private GameObject playerPrefab;

    /// <summary>
    /// Holds the item created most recently; GenerateItem sets it so that CreateLevelList can
    /// position it right afterward.
    /// </summary>
    GameObject obj;
    public Image transitionImage;

    /// <summary>
    /// Odd levels step up 368, while each even lane steps 735, about twice that, because each even
    /// lane gets only every fourth level.
    /// </summary>
    Vector3 offset1 = new Vector3(0f, 368f, 0f);
    Vector3 offset2 = new Vector3(0f, 735f, 0f);

    Vector3 recordPos1 = new Vector3(0, 0, 0);
    Vector3 recordPos2 = new Vector3(-238f, 175f, 0f);
    Vector3 recordPos3 = new Vector3(241f, 542f, 0f);

    void Start()
    {
        this.transitionImage.DOColor(new Color(0f, 0f, 0f, 0f), 0.3f);
        CreateLevelList();
    }

    void CreateLevelList()
    {
         // Example trace: level 1 at (0,0), 2 at (-238,175), 3 at (0,368), 4 at (241,542), 5 at
         // (0,736), 6 at (-238,910).
         for (int i = 1; i <= GameRecord.MaxLevelCount; i++)
          {
            // 奇数号关卡
            if (i % 2 == 1)
            {
                if (i <= GameRecord.MaxAvailableLevel)
                {
                    GenerateItem(i);
                }
                else
                {
                    obj = Instantiate(levelLockPrefab, container);
                }
                obj.transform.GetComponent<RectTransform>().localPosition = recordPos1;
                recordPos1 += offset1;
            }

            //偶数号关卡
            if (i % 2 == 0 && i % 4 != 0)
            {
                if (i <= GameRecord.MaxAvailableLevel)
                {
                    GenerateItem(i);
                }
                else
                {
                    obj = Instantiate(levelLockPrefab, container);
                }
                obj.transform.GetComponent<RectTransform>().localPosition = recordPos2;
                recordPos2 += offset2;
            }

            //4倍数号关卡
            if (i % 2 == 0 && i % 4 == 0)
            {
                if (i <= GameRecord.MaxAvailableLevel)
                {
                    GenerateItem(i);
                }
                else
                {
                    obj = Instantiate(levelLockPrefab, container);
                }
                obj.transform.GetComponent<RectTransform>().localPosition = recordPos3;
                recordPos3 += offset2;
            }
        }
    }

    void GenerateItem(int i)
    {
        obj = Instantiate(levelLightPrefab, container);
        if (i == GameRecord.CurrentLevel)
        {
            // The figure becomes a child of the lit item, so it moves with the list; its particle
            // scale is then halved by SetScale.
            GameObject player = Instantiate(playerPrefab, obj.transform);
            player.transform.localPosition = new Vector3(0, 80, 10);
            player.transform.localScale = new Vector3(100, 100, 100);
            player.GetComponent<Player>().SetScale(0.5f);
            // Example: level 5 of 20 gives 0.25. In a ScrollRect 0 is the bottom, and levels climb
            // upward, so the view opens near the current level.
            scroll.verticalNormalizedPosition =  (float)i / GameRecord.MaxLevelCount;

            obj.gameObject.name = "CurrentLevel";
        }
        
        obj.GetComponent<ListLevelLight>().levelText.text = i.ToString();
    }

    public void GoHome()
    {
        SoundManager.ClickSound();
        SceneNavigator.GoHome();
    }
}
