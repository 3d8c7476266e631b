/*
 * Tracks play through challenge mode. The constructor builds ChallengeConfig entries from a JSON
 * array, sorts them by order, loads a ChallengeProgress from a local file and publishes itself as
 * the static Instance. StartChallenge or Restart picks the level to resume from the stored
 * progress, and Win records the passed level, saves it and advances currentLevelOrder. The chapter
 * helpers derive the chapter and the position inside it from that 1-based order. Most
 * current-challenge members expect StartChallenge to have set currentChallenge first; the getters
 * that check for null fall back to placeholder values instead.
 */
using System;
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ChallengeInfos {

	/// <summary>
	/// Assigned at the end of the constructor, so it is only set once progress has been loaded.
	/// </summary>
	public static ChallengeInfos Instance;

	public const string progressFileName = "/ch_progress.dat";

	ChallengeProgress progress;

	public List<ChallengeConfig> challenges = new List<ChallengeConfig>();

	public ChallengeConfig currentChallenge;
	/// <summary>
	/// currentLevelOrder is the 1-based position in the current challenge's levels list, and
	/// currentLevelId is the level id at that position; continueCount counts continues used in the
	/// current chapter and is reset by StartChallenge, Restart and a chapter-ending Win.
	/// </summary>
	public int currentLevelOrder;
	public int currentLevelId;
	public int continueCount;

	public ChallengeInfos (JSONNode challengeNode) {
		challenges.Clear ();
		foreach (JSONNode node in challengeNode.AsArray) {
			challenges.Add (new ChallengeConfig (node));
		}
		// Sorting by order makes the Challenges list follow the configured order rather than the
		// order of the JSON array.
		challenges.Sort (delegate(ChallengeConfig x, ChallengeConfig y) {
			return x.order.CompareTo(y.order);
		});
		LoadProgress ();
		Instance = this;
	}

	void VerifyChallenges(){
		var results =
			(from c1 in challenges
			 group c1 by c1.id into g
			 where g.Count() > 1
			 select g).ToList();

		foreach (var group in results) {
			Debug.LogError("challengeId = " + group.Key + " has duplicated config");
		}

		foreach (var challenge in challenges) {
			foreach (var level in challenge.levels) {
			}
		}
	}

	/// <summary>
	/// A null load result and any exception both fall back to empty progress, so progress is never
	/// null after construction.
	/// </summary>
	void LoadProgress(){
		try {
			//Load from local
			progress = CacheUtil<ChallengeProgress>.Load (progressFileName);
			if (null == progress) {
				progress = new ChallengeProgress ();
			}
		} catch (Exception) {
			//Just new one
			progress = new ChallengeProgress ();
		}		
	}

	/// <summary>
	/// Failures are reported as a "save_failed" event with the file name and message rather than
	/// rethrown, so Win carries on after a failed save.
	/// </summary>
	public void SaveProgress(){
		try{
			CacheUtil<ChallengeProgress>.Save(progress, progressFileName);
		} catch (Exception e) {
			PlatformUtils.ReportEvent("save_failed", progressFileName, e.Message);
		}
	}

	public ChallengeConfig GetCurrentChallengeConfig(){
		return currentChallenge;
	}

	/// <summary>
	/// Divides the 1-based order by the level count per chapter, rounding up: with 5 per chapter,
	/// order 7 gives 7/5 = 1 plus 1 for the remainder 2, so chapter 2, and order 10 gives exactly
	/// 2.
	/// </summary>
	public int GetCurrentChapter(){
		if (null != currentChallenge) {
			int chapter = currentLevelOrder / currentChallenge.levelCountPerChapter;
			if ((currentLevelOrder % currentChallenge.levelCountPerChapter) > 0) {
				chapter++;
			}
			return chapter;
		} else {
			return 1;
		}
	}

	/// <summary>
	/// Returns a value from 1 to levelCountPerChapter, and a remainder of 0 maps to the last slot:
	/// with 5 per chapter, order 10 gives 5 and order 7 gives 2.
	/// </summary>
	public int GetCurrentLevelInChapter(){
		if (null != currentChallenge) {
			int levelInChapter = currentLevelOrder % currentChallenge.levelCountPerChapter;
			if (levelInChapter == 0) {
				levelInChapter = currentChallenge.levelCountPerChapter;
			}
			return levelInChapter;
		} else {
			return 1;
		}
	}

	public string GetCurrentChallengeNamePrefix(){
		if (null != currentChallenge) {
			return currentChallenge.namePrefix;
		} else {
			return "?";
		}
	}

	public string GetCurrentChallengeName(){
		if (null != currentChallenge) {
			return currentChallenge.DisplayName;
		} else {
			return "X";
		}
	}
	public int GetCurrentChapterId(){
		if (null != currentChallenge) {
			return currentChallenge.id;
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Lowercases the name and joins its space-separated words with underscores, so "Blue Sky"
	/// becomes "blue_sky"; the sprite loaders below build Resources paths from this.
	/// </summary>
	static string GetAssetName(string challengeName){
		var names = challengeName.ToLower().Split (' ');
		return string.Join("_", names);
	}

	static public Sprite GetChallengeSprite(string challengeName){
		return Resources.Load<Sprite>("Images/" + GetAssetName(challengeName));
	}


	static public Sprite GetChallengeItemBgSprite(string challengeName){
		return Resources.Load<Sprite>("Images/Challenge/ic_" + GetAssetName(challengeName) + "_item_bg");
	}

	static public Sprite GetChallengeItemLineSprite(string challengeName){
		return Resources.Load<Sprite>("Images/Challenge/ic_" + GetAssetName(challengeName) + "_line");
	}

	static public Sprite GetChallengeItemPlayBgSprite(string challengeName){
		return Resources.Load<Sprite>("Images/Challenge/ic_" + GetAssetName(challengeName) + "_play_bg");
	}

	/// <summary>
	/// With 5 per chapter, orders 1, 6 and 11 count as chapter starts, and orders 5, 10 and 15
	/// count as chapter ends below.
	/// </summary>
	public bool IsCurrentLevelChapterStart(){
		return (currentLevelOrder % currentChallenge.levelCountPerChapter) == 1;
	}

	public bool IsCurrentLevelChapterLast(){
		return (currentLevelOrder % currentChallenge.levelCountPerChapter) == 0;
	}

	public bool IsCurrentChallengeLast(){
		return currentLevelOrder == currentChallenge.GetLevelCount ();
	}

	/// <summary>
	/// The passed level is stored and saved before currentLevelOrder moves, and the chapter-last
	/// check uses the level just won, so continueCount resets only when a chapter is completed.
	/// After the final level, MoveToNextLevel wraps back to order 1.
	/// </summary>
	public void Win(){
		progress.SetPassedLevel (currentChallenge.id, currentLevelOrder);
		SaveProgress ();
		if (IsPassAllChallengeLevel ()) {
			PlatformUtils.SetPassAllChallengeLevel ();
		}
		if (IsCurrentLevelChapterLast ()) {
			continueCount = 0;
		}
		MoveToNextLevel ();
	}

	/// <summary>
	/// Going past the level count wraps to order 1, and the level id is re-read from the config for
	/// the new order.
	/// </summary>
	public void MoveToNextLevel(){
		currentLevelOrder++;
		if(currentLevelOrder > currentChallenge.GetLevelCount()){
			currentLevelOrder = 1;
		}
		currentLevelId = currentChallenge.GetLevelId (currentLevelOrder);
	}

	/// <summary>
	/// A continue is offered while the continues used stay below the per-chapter maximum, and never
	/// on the first level of a chapter.
	/// </summary>
	public bool IsShowContinue(){
		return continueCount < currentChallenge.maxReviveCountPerChapter && !IsCurrentLevelChapterStart();
	}

	public int GetLeftContinueCount(){
		return currentChallenge.maxReviveCountPerChapter - continueCount;
	}

	public void RecordContinueCount(){
		continueCount++;
	}

	/// <summary>
	/// Resumes at the start of the chapter after the latest passed level: with 5 per chapter,
	/// passed 7 gives 7 - 2 + 1 = 6 and passed 10 gives 11. A passed level at or above the level
	/// count restarts at 1.
	/// </summary>
	public void Restart(){
		int currentPassedLevel = progress.GetCurrentPassedLevel (currentChallenge.id);
		if (currentPassedLevel >= currentChallenge.GetLevelCount ()) {
			currentLevelOrder = 1;
		} else {
			currentLevelOrder = currentPassedLevel - currentPassedLevel % currentChallenge.levelCountPerChapter + 1;
		}
		currentLevelId = currentChallenge.GetLevelId(currentLevelOrder);
		continueCount = 0;
	}

	public List<ChallengeConfig> Challenges{
		get{
			return challenges;
		}
	}

	/// <summary>
	/// Only a switch to a different id looks up the config and stores the id as "last_challenge_id"
	/// in PlayerPrefs; the resume position is recomputed on every call, the same way as in Restart.
	/// </summary>
	public void StartChallenge(int challengeId){
		if (null == currentChallenge || currentChallenge.id != challengeId) {
			currentChallenge = GetChallengeConfig (challengeId);
			PlayerPrefs.SetInt ("last_challenge_id", challengeId);
			PlayerPrefs.Save ();
		}
		var currentPassedLevel = progress.GetCurrentPassedLevel(challengeId);
		if (currentPassedLevel >= currentChallenge.GetLevelCount ()) {
			currentLevelOrder = 1;
		} else {
			currentLevelOrder = currentPassedLevel - currentPassedLevel % currentChallenge.levelCountPerChapter + 1;
		}
		currentLevelId = currentChallenge.GetLevelId(currentLevelOrder);
		continueCount = 0;
	}

	/// <summary>
	/// Returns null when no challenge has the id.
	/// </summary>
	public ChallengeConfig GetChallengeConfig(int challengeId){
		return challenges.Find (x => x.id == challengeId);
	}

	/// <summary>
	/// Works without a current challenge. The next level to play is passed + 1, kept at passed once
	/// the whole challenge is passed, with 5 levels per chapter assumed for an unknown id: passed 7
	/// gives order 8 and (8-1)/5+1 = 2, and passed 20 of 20 gives chapter 4.
	/// </summary>
	public int GetPlayingChapter(int challengeId){
		var currentPassedLevel = progress.GetCurrentPassedLevel(challengeId);
		var config = GetChallengeConfig (challengeId);
		var levelCountPerChapter = config != null ? config.levelCountPerChapter : 5;
		var currentLevelOrder = currentPassedLevel + 1;
		if (config != null && currentPassedLevel == config.GetLevelCount()) {
			currentLevelOrder = currentPassedLevel;
		}
		return (currentLevelOrder - 1) / levelCountPerChapter + 1;
	}

	/// <summary>
	/// Uses the highest level ever passed, so a challenge stays finished even when its latest
	/// passed level is lower.
	/// </summary>
	public bool IsEverChallengeFinished(int challengeId) {
		var maxPassedLevel = progress.GetMaxPassedLevel (challengeId);
		var config = GetChallengeConfig (challengeId);
		return config.GetLevelCount () <= maxPassedLevel;
	}

	public int GetMaxPassedLevel(int challengeId){
		return progress.GetMaxPassedLevel (challengeId);
	}

	/// <summary>
	/// Goes through SetPassedLevel, so it also overwrites the latest passed level; nothing is saved
	/// to disk here.
	/// </summary>
	public void RestoreMaxPassedLevel(int challengeId, int level){
		progress.SetPassedLevel (challengeId, level);
	}

	/// <summary>
	/// True only when every challenge's highest passed level reaches its level count; an empty list
	/// yields true.
	/// </summary>
	public bool IsPassAllChallengeLevel (){
		bool isAllPassed = true;
		foreach (var challenge in challenges) {
			if (!progress.IsPassedCurrentChallenge(challenge.id, challenge.levels.Count)) {
				isAllPassed = false;
				break;
			}
		}
		return isAllPassed;
	}

}

public class ChallengeConfig {
	public int order;
	public int id;

	private string name;
	public string nameKey;
	public string namePrefix;

	public int levelCountPerChapter;
	/// <summary>
	/// Level ids in play order; 1-based order n maps to levels[n-1].
	/// </summary>
	public List<int> levels;

	public int maxReviveCountPerChapter;
	public int failCountShowBack;

	public ChallengeConfig(JSONNode jsonNode){
		id = jsonNode ["id"].AsInt;
		order = jsonNode ["order"].AsInt;
		levels = new List<int> ();
		name = jsonNode ["name"].Value;
		nameKey = jsonNode ["name_key"].Value;
		namePrefix = jsonNode ["name_prefix"].Value;
		levelCountPerChapter = jsonNode ["level_count_per_chapter"].AsInt;
		maxReviveCountPerChapter = jsonNode ["max_revive_count_per_chapter"].AsInt;
		failCountShowBack = jsonNode["fail_count_show_back"].AsInt;
		foreach (JSONNode node in jsonNode["levels"].AsArray) {
			levels.Add (node.AsInt);
		}
	}

	/// <summary>
	/// Uses localized text when nameKey is set, and the raw name otherwise.
	/// </summary>
	public string DisplayName{
		get{
			if (!string.IsNullOrEmpty (nameKey)) {
				return LocalizedText.Text (nameKey);
			} else {
				return name;
			}
		}
	}

	public int GetLevelCount(){
		return levels.Count;
	}
		
	/// <summary>
	/// Order is 1-based; orders beyond the list fall back to the first level id, or to 1 for an
	/// empty list.
	/// </summary>
	public int GetLevelId(int order){
		if (order > levels.Count) {
			return levels.Count > 0 ? levels [0] : 1;
		} else {
			return levels [order - 1];
		}
	}

	/// <summary>
	/// Integer division drops a partial chapter: 23 levels with 5 per chapter gives 4.
	/// </summary>
	public int GetChapterCount(){
		return levels.Count / levelCountPerChapter;
	}

}

/// <summary>
/// Serializable so CacheUtil can persist it; currentPassedDict holds the latest passed level per
/// challenge id, and maxPassedDict holds the highest ever.
/// </summary>
[Serializable]
class ChallengeProgress{
	Dictionary<int, int> maxPassedDict;
	Dictionary<int, int> currentPassedDict;

	public ChallengeProgress(){
		maxPassedDict = new Dictionary<int, int> ();
		currentPassedDict = new Dictionary<int, int> ();
	}

	public int GetMaxPassedLevel(int challengeId){
		if (maxPassedDict.ContainsKey (challengeId)) {
			return maxPassedDict [challengeId];
		} else {
			return 0;
		}
	}

	/// <summary>
	/// Tolerates a null dictionary; a missing id reads as 0, meaning nothing passed.
	/// </summary>
	public int GetCurrentPassedLevel(int challengeId){
		if (null == currentPassedDict) {
			return 0;
		} else {
			if (currentPassedDict.ContainsKey (challengeId)) {
				return currentPassedDict [challengeId];
			} else {
				return 0;
			}
		}
	}

	/// <summary>
	/// The latest value is always overwritten, while the maximum only rises: with max 8, passing 3
	/// sets current to 3 and leaves max at 8.
	/// </summary>
	public void SetPassedLevel(int challengeId, int passedLevel){
		if (null == currentPassedDict) {
			currentPassedDict = new Dictionary<int, int> ();
		}
		currentPassedDict [challengeId] = passedLevel;
		if (maxPassedDict.ContainsKey (challengeId) && maxPassedDict [challengeId] >= passedLevel) {
			return;
		}
		maxPassedDict [challengeId] = passedLevel;
	}

	public bool IsPassedCurrentChallenge(int id, int levelCount){
		if (maxPassedDict.ContainsKey (id) && maxPassedDict [id] >= levelCount) {
			return true;
		} else {
			return false;
		}
	}
}
