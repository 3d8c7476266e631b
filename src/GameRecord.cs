/*
 * Keeps the player's persistent static state: coins, candies, energy, level progress and island,
 * loaded from preferences by the static constructor on first use. Coin and candy changes are
 * written and flushed at once and raise Reg change notifications. Energy uses a stored
 * next-restore timestamp and a last-restored timestamp to decide when a restore is due. Level data
 * comes from a JSON resource that maps 1-based play order to level ids and ids to LevelInfo, with
 * the current and max-passed levels kept in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using System.Linq;

public class GameRecord {

	public const string PREF_CANDYS_VOLUME = "candys_volume";
	public const string PREF_COINS_VOLUME = "coins_volume";

	public static int retryCount = 0;

	public static float CandysVolume{ get; private set;}

	public const int BASIC_COINS_REWARDED = 40;
	public const int MORE_COINS_REWARDED_EVERY_CHAPTER = 20;

	public const int HINT_COST = 200;
	public const int ERASER_COST = 100;

	public const int COINS_IN_GAME = 5;

	public static readonly int[] PercentRewardForStars = { 0, 25, 60, 100 };
	/// <summary>
	/// New players start with HINT_COST candies, enough for exactly one hint.
	/// </summary>
	static void InitCandys(){
		CandysVolume = PlayerPrefs.GetInt (PREF_CANDYS_VOLUME, HINT_COST);
	}

	/// <summary>
	/// Volumes are held as floats but stored truncated to int, so 12.7 is saved as 12.
	/// </summary>
	public static void AddCandys(int candysToBeAdded) {
		CandysVolume += candysToBeAdded;
		PlayerPrefs.SetInt (PREF_CANDYS_VOLUME, (int)CandysVolume);
		PlayerPrefs.Save ();
		Reg.OnCandyCountChanged ();
	}

	public static  void CostCandys(float candysToBeCost)
	{	
		CandysVolume -= candysToBeCost;
		PlayerPrefs.SetInt (PREF_CANDYS_VOLUME, (int)CandysVolume);
		PlayerPrefs.Save ();
		Reg.OnCandyCountChanged ();
	}


	public static float CoinsVolume{ get; private set;}

	static void InitCoins(){
		CoinsVolume = PlayerPrefs.GetInt (PREF_COINS_VOLUME, 0);
		PlatformUtils.RecordCoinVolume((int)CoinsVolume);
	}

	public static void AddCoins(int coinsToBeAdded) {
		CoinsVolume += coinsToBeAdded;
		PlayerPrefs.SetInt (PREF_COINS_VOLUME, (int)CoinsVolume);
		PlayerPrefs.Save ();
		Reg.OnCoinCountChanged ();
		PlatformUtils.RecordCoinVolume((int)CoinsVolume);
	}

	/// <summary>
	/// Reports the spend and the new balance to the platform before raising the change event.
	/// </summary>
	public static  void CostCoins(float coinsToBeCost)
	{	
		CoinsVolume -= coinsToBeCost;
		PlayerPrefs.SetInt (PREF_COINS_VOLUME, (int)CoinsVolume);
		PlayerPrefs.Save ();
		PlatformUtils.RecordCostCoin ();
		PlatformUtils.RecordCoinVolume ((int)CoinsVolume);
		Reg.OnCoinCountChanged ();
	}

	#region energy
	public const int ENERGY_VOLUME_MAX = 50;
	public const int ENERGY_RESTORE_TIME_INERVAL = 60;
	public const int ENERGY_RESTORE_MAX = 5;

	public static int EnergyVolume{ get; private set;}

	public static void InitEnergies(){
		EnergyVolume = PlayerPrefs.GetInt (PrefKeys.ENERGY_VOLUME, ENERGY_VOLUME_MAX);
	}

	/// <summary>
	/// Refuses only when the volume is already at the cap, checking it before the energies are
	/// added.
	/// </summary>
	public static bool AddEnergy(int energies) {
		if (EnergyVolume >= ENERGY_VOLUME_MAX) {
			return false;
		}
		EnergyVolume += energies;
		PlayerPrefs.SetInt (PrefKeys.ENERGY_VOLUME, EnergyVolume);
		PlayerPrefs.Save ();
		return true;
	}

	/// <summary>
	/// Returns false at zero. After spending, a new restore timer starts if the stored one has run
	/// out.
	/// </summary>
	public static bool UseEnergy(){
		if (EnergyVolume == 0) {
			return false;
		}
		Debug.Log ("Energies Before use:" + EnergyVolume);
		EnergyVolume--;
		Debug.Log ("Energies After use:" + EnergyVolume);
		PlayerPrefs.SetInt (PrefKeys.ENERGY_VOLUME, EnergyVolume);
		PlayerPrefs.Save ();
		CountEnergyRestoreTimeLeft ();
		return true;
	}
	/// <summary>
	/// Restarts the 60-second timer only when energy is below max and the stored restore time has
	/// passed; a running timer is left alone.
	/// </summary>
	public static void CountEnergyRestoreTimeLeft(){
		if (EnergyVolume >= ENERGY_VOLUME_MAX) {
			return;
		}
		int endTime = GetNextEnergyRestoreTime();
		int currentTime = Utils.TimeUtil.GetCurentUnixTimeStamp ();

		Debug.Log ("endTime:" + endTime);
		Debug.Log ("currentTime:" + currentTime);
		if (currentTime >= endTime) {
			SetNextEnergyRestoreTime ();
		} 
	}

	public static void SetNextEnergyRestoreTime(){
		int currentTime = Utils.TimeUtil.GetCurentUnixTimeStamp ();
		PlayerPrefs.SetInt (PrefKeys.ENERGY_RESTORE_NEXT_TIME, currentTime + ENERGY_RESTORE_TIME_INERVAL);
		PlayerPrefs.Save ();
	}

	public static int GetNextEnergyRestoreTime(){
		return PlayerPrefs.GetInt (PrefKeys.ENERGY_RESTORE_NEXT_TIME, 0);
	}

	/// <summary>
	/// Formats the remaining seconds as mm:ss. With hour fixed at 0, min is floor(left/60) and sec
	/// is the remainder, so 125 seconds left gives "02:05". A deadline already passed gives
	/// "00:00".
	/// </summary>
	public static string GetNextEnergyRestoreTimeLeft() {
		int endTime = GetNextEnergyRestoreTime();
		int currentTime = Utils.TimeUtil.GetCurentUnixTimeStamp ();

		if (currentTime > endTime) {
			return "00:00";
		} else {
			int totalTimeLeft = endTime - currentTime;
			int hour = 0;
			int min = Mathf.FloorToInt( (totalTimeLeft - hour * ENERGY_RESTORE_TIME_INERVAL * ENERGY_RESTORE_TIME_INERVAL) / 60f);
			int sec = Mathf.FloorToInt (totalTimeLeft - Mathf.FloorToInt(totalTimeLeft / 60f) * ENERGY_RESTORE_TIME_INERVAL);
			return string.Format ("{0:00}:{1:00}", min, sec);
		}
	}

	/// <summary>
	/// Marks the current restore time as used; IsEnergyNeedRestored compares against this mark.
	/// </summary>
	public static void SetEnergyRestored() {
		int endTime = GetNextEnergyRestoreTime ();
		PlayerPrefs.SetInt (PrefKeys.ENERGY_RESTORED_TIME, endTime);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// True when energy is below max, the restore time has arrived, and that time is at least 60
	/// seconds after the last used mark, so one timer grants at most one restore: endTime 1000 with
	/// restored 1000 gives false, and with restored 940 gives true.
	/// </summary>
	public static bool IsEnergyNeedRestored(){
		if (EnergyVolume >= ENERGY_VOLUME_MAX) {
			return false;
		}

		int endTime = GetNextEnergyRestoreTime ();
		int currentTime = Utils.TimeUtil.GetCurentUnixTimeStamp ();

		if (currentTime >= endTime) {
			int restoredTime = PlayerPrefs.GetInt (PrefKeys.ENERGY_RESTORED_TIME, 0);
			return (endTime - restoredTime) >= ENERGY_RESTORE_TIME_INERVAL;
		}
		return false;
	}
	#endregion

	#region levels
	public const string PROGRESS_FILE = "/progress.dat";

	public const string LEVLES_CONFIG_FILE = "Configs/level_config";

	static int mNormalCurrentLevel;
	static int mNormalMaxPassedLevel;
	/// <summary>
	/// levelInfos is keyed by level id; LevelOrder lists level ids in play order, at index order -
	/// 1.
	/// </summary>
	static Dictionary<int, LevelInfo> levelInfos = new Dictionary<int, LevelInfo>();
	static List<int> LevelOrder = new List<int>();

	public static int CurrentLevel {
		get {
			return mNormalCurrentLevel;
		}
		set {
			mNormalCurrentLevel = value;
		}
	}

	public static int MaxLevelCount {
		get {
			return LevelOrder.Count;
		}
	}

	/// <summary>
	/// The level after the highest one passed is the furthest playable level.
	/// </summary>
	public static int MaxAvailableLevel {
		get {
			return mNormalMaxPassedLevel + 1;
		}
	}

	public static int MaxPassedLevel {
		get {
			return mNormalMaxPassedLevel;
		}
		set {
			mNormalMaxPassedLevel = value;
		}
	}

	static  void InitLevelsConfig()
	{
		LoadLevelConfig ();
		mNormalCurrentLevel = PlayerPrefs.GetInt ("new_current_level", 1);
		mNormalMaxPassedLevel = PlayerPrefs.GetInt ("new_max_passed_level", 0);
	}

	/// <summary>
	/// Reads "levels" into levelInfos, where later duplicate ids overwrite earlier ones, and reads
	/// "levels_orders" into LevelOrder. Both are cleared first, so a reload replaces the old data.
	/// </summary>
	public static void LoadLevelConfig()
	{
		TextAsset ta = Resources.Load<TextAsset> (LEVLES_CONFIG_FILE);
		JSONNode root = JSON.Parse (ta.text);

		levelInfos.Clear ();
		foreach (JSONNode n in root["levels"].AsArray) {
			LevelInfo info = LevelInfo.ParseLevelInfo (n);
			if (info != null) {
				levelInfos [info.Id] = info;
			} 
		}

		LevelOrder.Clear ();
		foreach (JSONNode n in root ["levels_orders"].AsArray) {
			LevelOrder.Add (n.AsInt);
		}

	}

	/// <summary>
	/// Logs levels whose two-star ink threshold is not above the three-star one, and ids other than
	/// 0 that appear more than once in the play order.
	/// </summary>
	static void VerifyLevels(){
		var results2Star =
			(from c1 in levelInfos.Values
				where c1.TwoStarInk <= c1.ThreeStarInk
				select c1.Id).ToList();

		foreach (var id in results2Star) {
			Debug.LogError("Level" + id + " : 2star Ink <= 3star Ink");
		}

		var results =
			(from c1 in LevelOrder
			 group c1 by c1 into g
			 where g.Count() > 1
			 select g.Key).ToList();

		foreach (var key in results) {
			if (key != 0) {
				Debug.LogError (key + " appear 1+ times in level list");
			}
		}

		foreach (var value in LevelOrder) {
			if (value != 0) {
				string name = string.Format ("{0:000}", value);
			}
		}

		foreach (var value in LevelOrder) {
			if (value != 0) {
			}
		}
	}
		
	/// <summary>
	/// The max passed level only rises and is written at once; the platform record and the retry
	/// reset happen only outside challenge mode. CurrentLevel then moves to the next level, and
	/// Save flushes both keys.
	/// </summary>
	public static void Win(int level) {
		if (MaxPassedLevel < level) {
			MaxPassedLevel = level;
			PlayerPrefs.SetInt ("new_max_passed_level", MaxPassedLevel);

			if (!SceneNavigator.mIsChallenge) {
				PlatformUtils.RecordMaxPassedLevel (mNormalMaxPassedLevel);
				UserStrategy.ResetCurLevelRetryTimes ();
			}
		}
		CurrentLevel = level + 1;
		Save ();
	}

	public static void Save() {
		PlayerPrefs.SetInt ("new_current_level", CurrentLevel);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Orders past the end of the list give id 0.
	/// </summary>
	public static int GetRealLevelId(int order) {
		return order <= LevelOrder.Count ? LevelOrder[order - 1] : 0;
	}

	/// <summary>
	/// Returns the 1-based order, or 1 when the id is not listed.
	/// </summary>
	public static int GetOrderById(int levelId) {
		for (int i = 0; i < LevelOrder.Count; i++) {
			if (LevelOrder [i] == levelId) {
				return i + 1;
			}
		}
		return 1;
	}
		
	/// <summary>
	/// Order 7 with id 42 gives "L007_042". Challenge mode without a ChallengeInfos instance, or an
	/// order below 1, gives "Unknown".
	/// </summary>
	public static string GetLevelName(int order) {
		if (SceneNavigator.mIsChallenge) {
			if (null == ChallengeInfos.Instance) {
				return "Unknown";
			}
		}
		if (order < 1) {
			return "Unknown";
		}

		return string.Format("L{0:D3}_{1:D3}", order, GetRealLevelId(order));
	}

	/// <summary>
	/// Returns null when the id at that order has no LevelInfo.
	/// </summary>
	public static LevelInfo GetLevelInfo(int order){
		var levelId = GetRealLevelId (order);
		if (levelInfos.ContainsKey (levelId)) {
			return levelInfos [levelId];
		} else {
			return null;
		}
	}

	#endregion

	#region theme island
	public static int currentIsland;
	public static void InitIslands(){
		currentIsland = CPlayerPrefs.GetInt (PrefKeys.CURRENT_ISLAND, 1);
	}

	/// <summary>
	/// Stores the next island order; currentIsland reads this key in InitIslands.
	/// </summary>
	public static void CompleteIsland(int islandOrder){
		CPlayerPrefs.SetInt (PrefKeys.CURRENT_ISLAND, islandOrder + 1);
	}
	#endregion

	/// <summary>
	/// Runs once before the class is first used; the level config is loaded before the saved level
	/// numbers are read.
	/// </summary>
	static GameRecord(){
		InitCoins ();
		InitCandys ();
		InitEnergies ();
		InitLevelsConfig ();
		InitIslands ();
	}
}
