/*
 * Switches the collection screen between the card list and the chest page by choosing which scroll
 * view is active, with isShowingCard tracking the current tab. A card tile can also force the
 * chest tab through the switch-to-chest event.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionController : MonoBehaviour {
  public Toggle cardToggle;
  public Toggle chestToggle;
  public GameObject cardScrollView;
  public GameObject chestScrollView;

  private bool isShowingCard;

  void Start () {
    isShowingCard = true;
    chestToggle.isOn = !isShowingCard;
    cardToggle.isOn = isShowingCard;
    SwitchSegment(isShowingCard);
    CollectionEvents.SwitchToChestEvent.AddListener(SwitchToChest);
  }

  private void OnDestroy() {
    CollectionEvents.SwitchToChestEvent.RemoveListener(SwitchToChest);
  }

  public void OnCardToggleChanged() {
    SoundManager.ClickSound();
    // Returns early when the toggle fires without a real change, so only an actual tab change
    // swaps the views.
    if(cardToggle.isOn == isShowingCard) return;
    SwitchSegment(cardToggle.isOn);
  }

  public void OnBackClicked() {
    SoundManager.ClickSound();
    SceneNavigator.GoHome();
  }

  private void SwitchToChest() {
    chestToggle.isOn = true;
    SwitchSegment(false);
  }

  private void SwitchSegment(bool isCardOn) {
    isShowingCard = isCardOn;
    cardScrollView.SetActive(isShowingCard);
    chestScrollView.SetActive(!isShowingCard);
  }
}
