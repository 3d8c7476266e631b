/*
 * Runs a puzzle level scene. It fades in from black, loads the current level onto the board,
 * starts music unless it is muted, shows the guide on levels 1 and 2, and prepares ads. The hint
 * button plays a rewarded video. The reward event only sets a flag, and on the close event a
 * replay of the answer steps is scheduled one second later.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
  [SerializeField]
  private GameBoard gameBoard;
  [SerializeField]
  private Canvas canvas;
  [SerializeField]
  private GameObject useHintPrefab;
  [SerializeField]
  private GameObject hintButton;
  public Image transitionImage;

  private Level level;

  private bool hasRewarded = false;

  void Start () {
    transitionImage.color = Color.black;
    transitionImage.DOColor(new Color(0, 0, 0, 0), 0.3f);
    // The level number comes from GameRecord.CurrentLevel, which also decides whether the guide
    // appears.
    level = LevelManager.Instance.LoadLevel(GameRecord.CurrentLevel);
    gameBoard.PrepareBoard(level.Board);
    if(!CPlayerPrefs.GetBool(PrefKeys.IS_QUIET_MUSIC, false)) {
      SoundManager.PlayLevelMusic();
    }

    ShowUserGuide();
    LoadAd();
    RegisterAdCallback();
  }

  private void OnDestroy() {
    UnRegisterAdCallback();
  }

  public void OnPauseClicked() {
    SoundManager.ClickSound();
  }

  public void OnBackClicked() {
    // Back waits for the fade to black to finish before it plays the click and leaves the scene.
    transitionImage.DOColor(new Color(0, 0, 0, 1), 0.3f).OnComplete(() => {
      SoundManager.ClickSound();
      SceneNavigator.GotoLevelList();
    });
  }

  public void OnBackwardClicked() {
    SoundManager.ClickSound();
    gameBoard.GoBackward();
  }

  public void OnRestartClicked() {
    SoundManager.ClickSound();
    gameBoard.ResetBoard(level.Board);
  }

  public void OnHintClicked() {
    SoundManager.HintSound();
    if(AppHintRewardAd.Hint.IsLoadedWhenShow()) {
      AppHintRewardAd.Hint.ShowAd();
    } else {
      PlatformUtils.showToastNoAds();
    }
  }

  // ---- private method ----

  private void UseHint() {
    // A hint is ignored while the board is already showing the answer, so a second hint does not
    // start an overlapping replay.
    if(!gameBoard.IsShowingAnswer()) {
      Instantiate(useHintPrefab, canvas.transform);
      gameBoard.ShowAnswerSteps(level.Board.AnswerSteps, 2f);
    }
  }

  // 显示新手指导
  private void ShowUserGuide() {
    if (IsShowUserGuide()) {
      // The guide hides the hint button and plays the answer steps with 0.3 in place of the 2 that
      // a hint uses.
      hintButton.gameObject.SetActive(false);
      gameBoard.ShowAnswerSteps(level.Board.AnswerSteps, 0.3f);
      UserGuideMsg.Show(canvas, GameRecord.CurrentLevel);
    }
  }

  private bool IsShowUserGuide () {
    return GameRecord.CurrentLevel == 1 || GameRecord.CurrentLevel == 2;
  }

  private void LoadAd() {
    // The retry count is recorded on each level load, before the interstitial decision is made.
    UserStrategy.RecordRetryTimes();
    float delayToLoad = 2f;
    if(UserStrategy.IsLoadInterstialAd()) {
      Timer.Schedule(delayToLoad, () => {
          AppInterstialAd.LoadAd(AdViewIDConstants.Win);
      }, this);
    }
    if(!AppHintRewardAd.Hint.IsLoaded()) {
      AppHintRewardAd.Hint.LoadAd();
    }
    if(!AppHintRewardAd.Double.IsLoaded()) {
      AppHintRewardAd.Double.LoadAd();
    }
  }

  public void RegisterAdCallback()
  {
    // 监听广告播放成功这个状态
    Reg.EventDispatcher.AddEventListener<AppEvent<string>>("hintVideoRewarded", OnHintVideoReward);
    Reg.EventDispatcher.AddEventListener<AppEvent>("hintVideoLoaded", OnHintVideoLoaded);
    Reg.EventDispatcher.AddEventListener<AppEvent>("hintVideoClosed", OnHintVideoClosed);
  }

  public void UnRegisterAdCallback()
  {
    Reg.EventDispatcher.RemoveEventListener<AppEvent<string>>("hintVideoRewarded", OnHintVideoReward);
    Reg.EventDispatcher.RemoveEventListener<AppEvent>("hintVideoLoaded", OnHintVideoLoaded);
    Reg.EventDispatcher.RemoveEventListener<AppEvent>("hintVideoClosed", OnHintVideoClosed);
  }

  public void OnHintVideoReward(AppEvent<string> appEvent) {
    hasRewarded = true;
  }
  public void OnHintVideoLoaded(AppEvent appEvent) {
  }
  public void OnHintVideoClosed(AppEvent appEvent) {
    if(hasRewarded) {
      // The flag is cleared right after scheduling, so a later close without a new reward gives no
      // hint.
      Timer.Schedule(1f, ()=> {
          UseHint();
      }, this);
      hasRewarded = false;
    }
  }
}
