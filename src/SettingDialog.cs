using UnityEngine.UI;

/// <summary>
/// Sound and music switches. Each change is saved under the keys the home and game screens read,
/// and applied at once.
/// </summary>
public class SettingDialog : Dialog
{
    public Toggle soundToggle;
    public Toggle musicToggle;

    public override void Show()
    {
        base.Show();
        soundToggle.isOn = !CPlayerPrefs.GetBool(PrefKeys.IS_QUIET_SOUND, false);
        musicToggle.isOn = !CPlayerPrefs.GetBool(PrefKeys.IS_QUIET_MUSIC, false);
    }

    public void OnSoundToggleChanged()
    {
        bool isQuiet = !soundToggle.isOn;
        CPlayerPrefs.SetBool(PrefKeys.IS_QUIET_SOUND, isQuiet);
        CPlayerPrefs.Save();
        SoundManager.isQuiet = isQuiet;
    }

    public void OnMusicToggleChanged()
    {
        bool isQuiet = !musicToggle.isOn;
        CPlayerPrefs.SetBool(PrefKeys.IS_QUIET_MUSIC, isQuiet);
        CPlayerPrefs.Save();
        if (isQuiet)
        {
            SoundHelper.StopBackground();
        }
        else
        {
            SoundHelper.StartBackground();
        }
    }

    public void OnCloseClicked()
    {
        SoundManager.ClickSound();
        Close();
    }
}
