/*
 * Holds the sound, music and notification switches in a lazily created singleton. Sound and music
 * are read from PlayerPrefs, defaulting to on, and notification is read from the platform layer on
 * first access.
 */
using UnityEngine;

public class GameOptions {
	private bool isSoundOn;
	private bool isMusicOn;
	private bool isNotificationOn;

	GameOptions(){
		isSoundOn = PlayerPrefs.GetInt ("game_option_sound_on", 1) == 1;
		isMusicOn = PlayerPrefs.GetInt ("game_option_music_on", 1) == 1;
		isNotificationOn = PlatformUtils.IsNotificationOn ();
	}

	private static GameOptions instance = null;

	public static GameOptions Instance{
		get { 
			if (instance == null) {
				instance = new GameOptions ();
			}
			return instance;
		}
	}

	#region Sound
	public bool IsSoundOn{
		get{
			return isSoundOn;
		}
		// Writes 1 or 0 to PlayerPrefs only when the value actually changes.
		set{
			if (isSoundOn != value) {
				isSoundOn = value;
				PlayerPrefs.SetInt ("game_option_sound_on", isSoundOn ? 1 : 0);
			}
		}
	}

	public void ToggleSound(){
		IsSoundOn = !isSoundOn;
	}
	#endregion

	#region Music
	public bool IsMusicOn{
		get{ 
			return isMusicOn;
		}
		set{
			if (isMusicOn != value) {
				isMusicOn = value;
				PlayerPrefs.SetInt ("game_option_music_on", isMusicOn ? 1 : 0);
			}
		}
	}

	/// <summary>
	/// Besides flipping the flag, starts or stops the background music immediately.
	/// </summary>
	public void ToggleMusic(){
		IsMusicOn = !isMusicOn;
		if (IsMusicOn) {
			SoundHelper.StartBackground ();
		} else {
			SoundHelper.StopBackground ();
		}
	}
	#endregion

	#region Notification
	public bool IsNotificationOn{
		get{
			return isNotificationOn;
		}
		// Stored through PlatformUtils rather than PlayerPrefs.
		set{
			if (isNotificationOn != value) {
				isNotificationOn = value;
				PlatformUtils.SetIsNotificationOn (isNotificationOn);
			}
		}
	}

	#endregion
}
