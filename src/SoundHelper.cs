/// <summary>
/// Short names for the sounds of common actions.
/// </summary>
public static class SoundHelper
{
    public static void Button()
    {
        SoundManager.ClickSound();
    }

    public static void Collect()
    {
        SoundManager.KeySound();
    }

    public static void StartBackground()
    {
        SoundManager.PlayHomeMusic();
    }

    public static void StopBackground()
    {
        SoundManager.StopHomeMusic();
        SoundManager.StopLevelMusic();
    }
}
