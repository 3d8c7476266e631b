/*
 * Drives one level entry in a level list. Hovering swaps in the pressed sprite and moves its inner
 * image down, and it also lowers the player marker when this entry is the current level. Clicking
 * fades the player sprite and a transition overlay to black over 0.3 s, then loads the level whose
 * number is shown in levelText.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ListLevelLight : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    public Text levelText;
    public Button btnToLevel;
    public Sprite BtnToLevelSprite;
    public Sprite btnToLevelPressed;
    public Image transitionImage;

    private SpriteRenderer player;
    private Image image;

    void Start()
    {
        // Finds the player sprite by a fixed path under the parent, so the spawned player must
        // already be in the list when Start runs.
        player = transform.parent.transform.Find("CurrentLevel/Player(Clone)/Sprite").GetComponent<SpriteRenderer>();
        image = btnToLevel.transform.Find("Image").GetComponent<Image>();

        btnToLevel.onClick.AddListener(GoToLevel);
    }

    private void GoToLevel()
    {
        SoundManager.ClickSound();
        // The overlay is placed three levels up so it covers more than this list entry.
        var repImage = Instantiate(transitionImage, transform.parent.parent.parent);
        player.DOColor(new Color(0, 0, 0, 1), 0.3f);
        // levelText must hold a plain integer, because int.Parse reads the level number from it.
        repImage.DOColor(new Color(0, 0, 0, 1), 0.3f)
            .OnComplete(()=>SceneNavigator.GotoLevel(int.Parse(levelText.text), true));
    }

    void OnDestroy()
    {
	    btnToLevel.onClick.RemoveListener(GoToLevel);   
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
	    btnToLevel.GetComponent<Image>().sprite = btnToLevelPressed;
	    image.transform.GetComponent<RectTransform>().localPosition = new Vector3(0, 14, 0);
	    
	    // The current level is found by comparing the shown text with GameRecord.CurrentLevel, so
	    // a hovered current entry lowers the player marker from 80 to 64.
	    if (levelText.text == GameRecord.CurrentLevel.ToString())
	    {
		    player.transform.parent.transform.localPosition = new Vector3(0, 64, 10);
	    }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
	    btnToLevel.GetComponent<Image>().sprite = BtnToLevelSprite;
	    image.transform.GetComponent<RectTransform>().localPosition = new Vector3(0, 33, 0);
	    
	    if (levelText.text == GameRecord.CurrentLevel.ToString())
	    {
		    player.transform.parent.transform.localPosition = new Vector3(0, 80, 10);
	    }
    }
}
