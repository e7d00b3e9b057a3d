/*
 * Client for the tournament server, built on WebAccess. It posts scores, fetches the user's rank
 * and then the leaderboard, and checks the time left. Each request stores its completion handler
 * in RequestEnd and its reply in response, so a new call replaces any pending handler and
 * callback. Results are written to TournamentData and pushed to TournamentQuestControl.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using SimpleJSON;

public class TournamentWebData : WebAccess {

	private static readonly string SendScroreURL = "getuserscore";
	private static readonly string GetUserRankURL = "getuserrank";
	private static readonly string GetAllRankURL = "getLeaderboard";
	private static readonly string GetLeftTimeURL = "getlefttime";

	public static TournamentWebData current;

	/// <summary>
	/// The nickname is read from GameData on every request.
	/// </summary>
	private string nickName {
		get { return GameData.nickName; }
	}

	private System.Action<bool> SendScoreDataCallBack;
	
	private void Awake() {
		current = this;
	}

	void Start () {
	
	}

	/// <summary>
	/// The test helpers post random scores under the nicknames "0" up to testUserCount-1, chaining
	/// each post 0.1 s after the previous reply.
	/// </summary>
	private int testUserCount = 10;
	private int nickInt = 0;

	private void testSendCurrentData() {
		SendScoreData (1747, null);
	}

	private void testSendData() {
		int rdm = UnityEngine.Random.Range (1, 15000);

		string nick = nickInt.ToString ();
		Debug.Log ("nickName : " + nickInt);
		Dictionary<string, string > postParam = new Dictionary<string, string > ();
		postParam.Add ("nickName", nick);
		postParam.Add ("score", rdm.ToString ());
		RequestEnd = testSendDataEnd;
		response = POST (SendScroreURL, postParam);
	}

	private void testSendDataEnd() {
		nickInt++;

		if (nickInt < testUserCount) {
			Invoke("testSendData", 0.1f);
		}

		Debug.Log ("testSendDataEnd : " + response.text);
	}

	private string encodeBase64String(string inputText) {
		byte[] bytesToEncode = Encoding.UTF8.GetBytes (inputText);
		return Convert.ToBase64String (bytesToEncode);
	}

	private string decodeBase64String(string encodedText) {
		byte[] decodedBytes = Convert.FromBase64String (encodedText);
		return Encoding.UTF8.GetString (decodedBytes);
	}

	public void SendScoreData(int score, System.Action<bool> callBack) {

		// Replacing the callback drops any callback still waiting from an earlier call.
		SendScoreDataCallBack = null;
		SendScoreDataCallBack = callBack;

		Dictionary<string, string > postParam = new Dictionary<string, string > ();
		postParam.Add ("nickName", nickName);
		postParam.Add ("score", score.ToString ());
		postParam.Add ("atLv", GameData.HeroAttackLV.ToString ());
		postParam.Add ("hpLv", GameData.HeroHpLv.ToString ());
		postParam.Add ("faLv", FairyAttackData.FairyAttackLv.ToString ());

		RequestEnd = SendScroreEnd;
		response = POST (SendScroreURL, postParam);
	}

	private void SendScroreEnd() {
		Debug.Log (response.text);
		string s = response.text;	
		// A literal "HACKED" reply calls back with false, skips parsing, and leaves currentRank
		// unchanged.
		if (s == "HACKED") {
			if(SendScoreDataCallBack != null) {
				SendScoreDataCallBack(false);
			}
			
			return ;
		}

		JSONNode node = JSONNode.Parse (response.text);
		// Server rank is zero-based, hence +1.
		TournamentData.currentRank = node ["rank"].AsInt+1;
		// The callback's bool is newRecord on success, so false can mean either a rejected score
		// or no new record.
		bool newRecord = node ["newRecord"].AsBool;
		
		if (SendScoreDataCallBack != null) {
			SendScoreDataCallBack (newRecord);
		}
	}



	private System.Action<string> getUserRankDataCallback;

	public void GetUserRankAndLeaderboard(System.Action<string> callback) {
		Debug.Log ("GetUserRankAndLeaderboard");
		getUserRankDataCallback = null;
		getUserRankDataCallback = callback;

		// This flag makes GetUserRankEnd chain on to the leaderboard request.
		NowGetAllData = true;
		
		GetUserRank();
	}

	private void GetUserRank() {
		Debug.Log ("GetUserRank : " + nickName);
		// With an empty nickname no request is sent, so the callback never runs and NowGetAllData
		// stays set.
		if (!string.IsNullOrEmpty (nickName)) {
			Dictionary<string, string> postParam = new Dictionary<string, string> ();
			
			postParam.Add ("nickName", nickName);
			
			RequestEnd = GetUserRankEnd;
			response = POST (GetUserRankURL, postParam);
		}
	}

	private void GetUserRankEnd() {
		JSONNode node = JSONNode.Parse (response.text);
		int rank = node ["rank"].AsInt;
		Debug.Log ("players rank is : " + rank);
		// The server rank is zero-based: -1 becomes 0 and 0 becomes rank 1.
		TournamentData.currentRank = rank+1;

		TournamentData.LastRank = node ["last_rank"].AsInt + 1;
		TournamentData.LastTotalUsers = node ["total"].AsInt;
		TournamentData.currentLeaderboardName = node ["currentName"].Value;
		TournamentQuestControl.current.SetLastData ();

		// A negative raw rank resets the daily counters, the stage, the claimed flags for all
		// three quest kinds, and refreshes the quest cells.
		if (rank < 0) {
			TournamentData.TodayPlayCount = 0;
			TournamentData.TournamentStage = 1;
			TournamentData.TodayBossKillCount = 0;
			TournamentData.TodayFairyAttackCount = 0;
			TournamentData.TodayRewardsGet = false;
			TournamentData.TodayTimeStoneUseCount = 0;

			TournamentData.ResetGetReward(TournamentQuestControl.QuestSort.bossBattleCount);
			TournamentData.ResetGetReward(TournamentQuestControl.QuestSort.bossKillCount);
			TournamentData.ResetGetReward(TournamentQuestControl.QuestSort.fairyAttackCount);

			TournamentQuestControl.current.SetData();
		}

		if (NowGetAllData) {
			// The leaderboard request is sent 0.1 s later, after this handler has returned.
			Invoke("GetLeaderboard", 0.1f);
		}

	}

	private bool NowGetAllData = false;

	private void GetLeaderboard() {
		Dictionary<string, string> postParam = new Dictionary<string, string> ();
		
		postParam.Add ("nickName", nickName);
		
		RequestEnd = GetLeaderboardEnd;
		response = POST (GetAllRankURL, postParam);
	}

	private void GetLeaderboardEnd() {
		Debug.Log ("Leaderboard Data : " + response.text);

		if (getUserRankDataCallback != null) {
			getUserRankDataCallback (response.text);
			// The flag is cleared only when a callback exists.
			NowGetAllData = false;
		}
	}

	private System.Action CheckLeftTimeCallback;
	private System.Action CheckLeftTimeFailCallback;

	public void CheckLeftTime(System.Action success, System.Action fail) {
		CheckLeftTimeCallback = success;
		CheckLeftTimeFailCallback = fail;

		Dictionary<string, string> postParam = new Dictionary<string, string> ();
		
		postParam.Add ("nickName", nickName);
		
		RequestEnd = CheckLeftTimeEnd;
		response = POST (GetLeftTimeURL, postParam);

		// The error handler is subscribed per call and removed on both the success and failure
		// paths, so it fires at most once. An "ERROR" body takes the same failure path.
		WebAccess.requestErrorEvent += CheckError;
	}

	private void CheckLeftTimeEnd() {
		WebAccess.requestErrorEvent -= CheckError;

		string s = response.text;
		if (s == "ERROR") {
			CheckError();
			return;
		}

		JSONNode node = JSONNode.Parse (s);

		int leftTime = node ["time"].AsInt;
		int bLeftTime = node ["battleLeftTime"].AsInt;
		
		TournamentData.LeftTime = leftTime;
		TournamentData.TodayBossBattleLeftTime = bLeftTime;
		
		// Both callbacks are invoked without null checks, so callers must pass non-null actions.
		CheckLeftTimeCallback();
	}

	private void CheckError() {
		WebAccess.requestErrorEvent -= CheckError;
		CheckLeftTimeFailCallback ();
		PopUpControl.Show (string.Empty, LocalizedString.val (LocalizedString.TextKey.NeedInternet), LocalizedString.val (LocalizedString.TextKey.OK), null);
	}

}
