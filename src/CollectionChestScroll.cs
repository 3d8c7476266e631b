/*
 * Chest page that opens chests by button and also gives a free chest through a rewarded video.
 * Every frame the ad button is refreshed. During the cooldown it shows the time left and stays
 * disabled; otherwise it reads FREE and is enabled only when the video is loaded. A reward event
 * only sets a flag, and the chest opens and the cooldown starts when the video-closed event
 * follows.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionChestScroll : BasePageController {
  [SerializeField]
  private Button adBoxBtn;
  [SerializeField]
  private Text adText;
  [SerializeField]
  private Image videoReadyImage;
  [SerializeField]
  private Image videoLoadingImage;

  private bool isRewarded;

  private void Start () {
    adBoxBtn.onClick.AddListener(AdOnClickEvent);
    RegisterAdCallback();
  }
  protected virtual void Update() {
    base.Update();
    UpdateAdButtonUI();
  }

  private void OnDestroy() {
    UnRegisterAdCallback();
  }

  public void OnVideoClicked() {
    SoundManager.ClickSound();
  }

  public void OnBuyChestClicked() {
    SoundManager.ClickSound();
    CollectionManager.Instance.OpenNormalChest();
  }

  public void OnBuyRareChestClicked() {
    SoundManager.ClickSound();
    CollectionManager.Instance.OpenRareChest();
  }

  private void UpdateAdButtonUI()
  {
    bool isCountingTime = false;
    string timeLeft = string.Empty;
    bool isLoaded = false;
    // While the cooldown runs, the ad load state is not checked, so isLoaded stays false.
    if (CPlayerPrefs.IsInADBoxEnableTime())
    {
      isCountingTime = true;
      timeLeft = CPlayerPrefs.GetADBoxClockTimeLeft();
    }
    else
    {
      isLoaded = AppHintRewardAd.BoxShop.IsLoadedWhenShow();
    }
    adText.text = isCountingTime ? timeLeft : "FREE";
    UpdateAdBtn(isLoaded, isCountingTime);
  }

  public void RegisterAdCallback()
  {
    Reg.EventDispatcher.AddEventListener<AppEvent<string>>("boxShopVideoRewarded", OnVideoReward);
    Reg.EventDispatcher.AddEventListener<AppEvent>("boxShopVideoLoaded", OnVideoLoaded);
    Reg.EventDispatcher.AddEventListener<AppEvent>("boxShopVideoClosed", OnVideoClosed);
  }

  public void UnRegisterAdCallback()
  {
    Reg.EventDispatcher.RemoveEventListener<AppEvent<string>>("boxShopVideoRewarded", OnVideoReward);
    Reg.EventDispatcher.RemoveEventListener<AppEvent>("boxShopVideoLoaded", OnVideoLoaded);
    Reg.EventDispatcher.RemoveEventListener<AppEvent>("boxShopVideoClosed", OnVideoClosed);
  }

  private void UpdateAdBtn(bool isLoaded, bool isCountingTime)
  {
    adBoxBtn.interactable = !isCountingTime && isLoaded;
    videoLoadingImage.gameObject.SetActive(!isCountingTime && !isLoaded);
    // The ready image also shows during the cooldown, so exactly one of the ready and loading
    // images is visible in every case.
    videoReadyImage.gameObject.SetActive(isCountingTime || isLoaded);
  }

  private void AdOnClickEvent()
  {
    SoundHelper.Button();
    if (AppHintRewardAd.BoxShop.IsLoadedWhenShow())
    {
      AppHintRewardAd.BoxShop.ShowAd();
    }
    else
    {
      // With no loaded video, the click asks for a new load and tells the player that no ad is
      // available.
      AppHintRewardAd.BoxShop.LoadAd();

      // show no ads toast
      PlatformUtils.showToastNoAds();
    }
  }

  private void OnVideoReward(AppEvent<string> evt)
  {
    isRewarded = true;
  }

  private void OnVideoLoaded (AppEvent evt) {
    // AD 已加载， 取消按钮交互不可以， 更换按钮图片

    UpdateAdButtonUI();
  }

  private void OnVideoClosed (AppEvent evt) {
    // The flag is cleared before the chest opens, so a second close event with no new reward opens
    // nothing.
    if(isRewarded) {
      isRewarded = false;
      // then show chest
      CollectionManager.Instance.OpenNormalChest();
      // start boxAD counting time
      CPlayerPrefs.AddADBoxEnableEndTime();
    }
  }
}
