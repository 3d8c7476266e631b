/*
 * Home screen: applies the saved sound setting, starts home music unless it is muted, and routes
 * the settings, play and collection buttons. Opening the collection also starts loading the
 * chest-shop video if it is not already loaded.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HomeController : BasePageController {
  public Image transitionImage;

  void Start () {
    SoundManager.isQuiet = CPlayerPrefs.GetBool(PrefKeys.IS_QUIET_SOUND, false);
    if(!CPlayerPrefs.GetBool(PrefKeys.IS_QUIET_MUSIC, false)) {
      SoundManager.PlayHomeMusic();
    }
  }

  public void OnSettingsClicked() {
    SoundManager.ClickSound();
    DialogUtil.ShowDialog("SettingDialog");
  }

  public void OnPlayButtonClicked() {
    SoundManager.ClickSound();
    // Play waits for the fade to black before it moves to the next level.
    transitionImage.DOColor(new Color(0, 0, 0, 1), 0.3f).OnComplete(() => {
      SceneNavigator.GotoNextLevel();
    });
  }

  public void OnCollectionClicked() {
    SoundManager.ClickSound();
    SceneNavigator.GotoCollection();

    // 提前加载广告
    if (!AppHintRewardAd.BoxShop.IsLoaded())
    {
      AppHintRewardAd.BoxShop.LoadAd();
    }
  }
}
