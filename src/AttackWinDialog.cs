using UnityEngine.UI;

/// <summary>
/// Shown when a level is won; Next opens the level after it.
/// </summary>
public class AttackWinDialog : Dialog<AttackWinDialogContext>
{
    public Text levelText;

    public override void Show()
    {
        base.Show();
        levelText.text = string.Format("LEVEL {0}", dialogContext.level);
    }

    public void OnNextClicked()
    {
        SoundManager.ClickSound();
        SceneNavigator.GotoNextLevel();
    }
}
