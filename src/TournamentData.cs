/*
 * Stores tournament state as strings under the "TournamentData" node of the SaveData SimpleJSON
 * tree, each exposed as a static property with a default for a missing key. Nearly every setter
 * calls SaveData.save at once. NowBossBattle, the append branch of SendReward and ResetGetReward
 * only change the in-memory tree. Stage, ticket and daily counters also write a SecureData copy
 * that each read checks; a failed check quits the application and returns 0. Writes to the daily
 * quest values refresh TournamentQuestControl, and rank and ticket changes raise static events.
 */
using UnityEngine;
using SimpleJSON;
using CodeStage.AntiCheat.ObscuredTypes;

public class TournamentData :MonoBehaviour {

    public delegate void TournamentDataDelegate();
	/// <summary>
	/// Raised after every write to currentRank.
	/// </summary>
	public static event TournamentDataDelegate rankChangeEvent;

	public delegate void BosstiketDelegate(int amount);
    /// <summary>
    /// Raised only by AddBossticket, with the new total. Assigning BossTicket directly does not
    /// raise it.
    /// </summary>
    public static event BosstiketDelegate bossticketCountEvent;

	/// <summary>
	/// Kept in memory only, unlike NowBossBattle, which goes into the save tree.
	/// </summary>
	public static bool NowTournament;
	/// <summary>
	/// Set when a tournament starts while a saved boss battle was running. The end sequence then
	/// submits a score of 1.
	/// </summary>
	public static bool bossbattleForcedQuit;

	static readonly string TournamentData_Key = "TournamentData";
	static readonly string currentRank_key = "currentRank";

	/// <summary>
	/// Returns -10 when no rank has been stored.
	/// </summary>
	public static int currentRank{
		get{ 
			int amount = -10;
			// In SimpleJSON a missing key yields a placeholder that compares equal to null, so
			// this check detects absence without creating the key.
			if ( SaveData.data [TournamentData_Key][currentRank_key] != null) {
				amount = SaveData.data [TournamentData_Key][currentRank_key].AsInt;
			}
			return amount;
		}
		set{
			SaveData.data [TournamentData_Key][currentRank_key] = value.ToString ();
			SaveData.save ();
			
			if (rankChangeEvent != null) {
				rankChangeEvent ();
			}
		}
	}

	static readonly string NowBossBattle_key = "NowBossBattle";
	/// <summary>
	/// The setter writes the tree but does not call SaveData.save.
	/// </summary>
	public static bool NowBossBattle{
		get{ 
			bool nowBossBattle = false;
			if ( SaveData.data [TournamentData_Key][NowBossBattle_key] != null) {
				nowBossBattle = SaveData.data [TournamentData_Key][NowBossBattle_key].AsBool;
			}
			return nowBossBattle;
		}
		set{
			SaveData.data [TournamentData_Key][NowBossBattle_key] = value.ToString ();
		}
	}

	static readonly string nowBetaTournament_key = "nowBetaTournament";
	static int betaNum = 1;
	//0 : beta , 1~ : num
	public static bool checkBetaTournament(){
		int betaNum = 0;
		if (SaveData.data [TournamentData_Key][nowBetaTournament_key] != null) {
			betaNum = SaveData.data [TournamentData_Key][nowBetaTournament_key].AsInt;
			if (betaNum > 0)
				return true;
		}
		SaveData.data [TournamentData_Key][nowBetaTournament_key] = TournamentData.betaNum.ToString();
		SaveData.save ();
		return false;
	}

	static readonly string TournamentStage_key = "tournament_stage";
	/// <summary>
	/// Defaults to 1 when missing.
	/// </summary>
	public static int TournamentStage{
		get{ 
			int amount = 1;
			if ( SaveData.data [TournamentData_Key][TournamentStage_key] != null) {
				amount = SaveData.data [TournamentData_Key][TournamentStage_key].AsInt;
			}
			if (SecureData.checkMemoryHack (amount, TournamentStage_key)) {
				Application.Quit ();
				return 0;
			} else {
				return amount;
			}
		}
		set{ 
			SaveData.data [TournamentData_Key][TournamentStage_key] = value.ToString ();
			SaveData.save ();
			SecureData.saveSecureData (value, TournamentStage_key);
		}
	}
	static readonly string HeroTempHp_key = "HeroTempHp";
	/// <summary>
	/// Parsed with Convert.ToInt64 from the stored text, so values beyond int range round-trip. A
	/// non-numeric stored string would throw FormatException.
	/// </summary>
	public static long HeroTempHp{
		get{ 
			long amount = 0;
			if ( SaveData.data [TournamentData_Key][HeroTempHp_key] != null) {
				amount = System.Convert.ToInt64(SaveData.data [TournamentData_Key][HeroTempHp_key].Value);
			}
			return amount;
		}
		set{ 
			SaveData.data [TournamentData_Key][HeroTempHp_key] = value.ToString ();
			SaveData.save ();
		}
	}


	/// <summary>
	/// Stores only on a strict improvement. For example, with 5 stored, a score of 7 saves 7 and
	/// returns true, while 5 returns false and changes nothing.
	/// </summary>
	public static bool setScoreAndCheckMaxScore(int score){
		if (score > TournamentStage) {
			TournamentStage = score;
			return true;
		} else {
			return false;
		}
	}

	//	퀘스트
	static void SetQuestDataUI(){
		TournamentQuestControl.current.SetData ();
	}

	static readonly string TodayPlayCount_key = "TodayPlayCount";
	/// <summary>
	/// Callers use ++, which reads, checks and writes. Each write saves, updates the SecureData
	/// copy and refreshes the quest UI.
	/// </summary>
	public static int TodayPlayCount{
		get{ 
			int amount = 0;
			if ( SaveData.data [TournamentData_Key][TodayPlayCount_key] != null) {
				amount = SaveData.data [TournamentData_Key][TodayPlayCount_key].AsInt;
			}
			if (SecureData.checkMemoryHack (amount, TodayPlayCount_key)) {
				Application.Quit ();
				return 0;
			} else {
				return amount;
			}
		}
		set{ 
			SaveData.data [TournamentData_Key][TodayPlayCount_key] = value.ToString ();
			SaveData.save ();
			SecureData.saveSecureData (value, TodayPlayCount_key);
			SetQuestDataUI ();
		}
	}

	static readonly string TodayBossKillCount_key = "TodayBossKillCount";
	public static int TodayBossKillCount{
		get{ 
			int amount = 0;
			if ( SaveData.data [TournamentData_Key][TodayBossKillCount_key] != null) {
				amount = SaveData.data [TournamentData_Key][TodayBossKillCount_key].AsInt;
			}
			if (SecureData.checkMemoryHack (amount, TodayBossKillCount_key)) {
				Application.Quit ();
				return 0;
			} else {
				return amount;
			}
		}
		set{ 
			SaveData.data [TournamentData_Key][TodayBossKillCount_key] = value.ToString ();
			SaveData.save ();
			SecureData.saveSecureData (value, TodayBossKillCount_key);
			SetQuestDataUI ();
		}
	}

	static readonly string TodayRewardsGet_key = "TodayRewardsGet";
	public static bool TodayRewardsGet{
		get{ 
			bool todayRewardsGet = false;
			if ( SaveData.data [TournamentData_Key][TodayRewardsGet_key] != null) {
				todayRewardsGet = SaveData.data [TournamentData_Key][TodayRewardsGet_key].AsBool;
			}
			return todayRewardsGet;
		}
		set{
			SaveData.data [TournamentData_Key][TodayRewardsGet_key] = value.ToString ();
			SaveData.save ();
			SetQuestDataUI ();
		}
	}

	static readonly string TodayFairyAttackCount_key = "TodayFairyAttackCount";
	public static int TodayFairyAttackCount{
		get{ 
			int amount = 0;
			if ( SaveData.data [TournamentData_Key][TodayFairyAttackCount_key] != null) {
				amount = SaveData.data [TournamentData_Key][TodayFairyAttackCount_key].AsInt;
			}
			if (SecureData.checkMemoryHack (amount, TodayFairyAttackCount_key)) {
				Application.Quit ();
				return 0;
			} else {
				return amount;
			}
		}
		set{ 
			SaveData.data [TournamentData_Key][TodayFairyAttackCount_key] = value.ToString ();
			SaveData.save ();
			SecureData.saveSecureData (value, TodayFairyAttackCount_key);
			SetQuestDataUI ();
		}
	}

	static readonly string TodayTimeStoneUseCount_key = "TodayTimeStoneUseCount";
	public static int TodayTimeStoneUseCount{
		get{ 
			int amount = 0;
			if ( SaveData.data [TournamentData_Key][TodayTimeStoneUseCount_key] != null) {
				amount = SaveData.data [TournamentData_Key][TodayTimeStoneUseCount_key].AsInt;
			}
			if (SecureData.checkMemoryHack (amount, TodayTimeStoneUseCount_key)) {
				Application.Quit ();
				return 0;
			} else {
				return amount;
			}
		}
		set{ 
			SaveData.data [TournamentData_Key][TodayTimeStoneUseCount_key] = value.ToString ();
			SaveData.save ();
			SecureData.saveSecureData (value, TodayTimeStoneUseCount_key);
			SetQuestDataUI ();
		}
	}

	static readonly string AleadyGetReward_key = "AleadyGetReward";
	/// <summary>
	/// Claimed reward numbers are kept in an array keyed by the quest enum's name. The check is a
	/// linear scan for an equal integer.
	/// </summary>
	public static bool AleadyGetReward(TournamentQuestControl.QuestSort quest, int num){
		string key = quest.ToString ();
		if (SaveData.data [TournamentData_Key][AleadyGetReward_key][key] != null) {
			var array = SaveData.data [TournamentData_Key][AleadyGetReward_key][key].AsArray;
			for (int i = 0; i < array.Count; ++i) {
				var item = array [i].AsInt;
				if (item == num) {
					return true;
				}
			}
		} else {
			return false;
		}
		return false;
	}
	/// <summary>
	/// The first claim writes index 0 through the placeholder, which creates the array. Later
	/// claims append at index Count; for example, with [3,5] stored the next number goes to index
	/// 2.
	/// </summary>
	public static void SendReward(TournamentQuestControl.QuestSort quest, int num){
		string key = quest.ToString ();
		if (SaveData.data [TournamentData_Key][AleadyGetReward_key][key] == null) {
			SaveData.data [TournamentData_Key][AleadyGetReward_key][key][0] = num.ToString ();
			SaveData.save ();
		} else {
			var array = SaveData.data [TournamentData_Key][AleadyGetReward_key][key].AsArray;
			SaveData.data [TournamentData_Key][AleadyGetReward_key][key][array.Count] = num.ToString ();
		}
	}
	/// <summary>
	/// Overwrites each entry with "-1" instead of removing it, so the array keeps its length. Reset
	/// entries only match a lookup for -1.
	/// </summary>
	public static void ResetGetReward(TournamentQuestControl.QuestSort quest){
		string key = quest.ToString ();
		if (SaveData.data [TournamentData_Key][AleadyGetReward_key][key] != null) {
			var array = SaveData.data [TournamentData_Key][AleadyGetReward_key][key].AsArray;
			for (int i = 0; i < array.Count; ++i) {
				SaveData.data [TournamentData_Key][AleadyGetReward_key][key][i] = "-1";
			}
		}
	}

	static readonly string LastTotalUsers_key = "LastTotalUsers";
	public static int LastTotalUsers{
		get{ 
			int lastTotalUsers = 0;
			if ( SaveData.data [TournamentData_Key][LastTotalUsers_key] != null) {
				lastTotalUsers = SaveData.data [TournamentData_Key][LastTotalUsers_key].AsInt;
			}
			return lastTotalUsers;
		}
		set{ 
			SaveData.data [TournamentData_Key][LastTotalUsers_key] = value.ToString ();
			SaveData.save ();
		}
	}

	static readonly string LastRank_key = "LastRank";
	/// <summary>
	/// Defaults to -1 when missing, while LastTotalUsers defaults to 0.
	/// </summary>
	public static int LastRank{
		get{ 
			int lastRank = -1;
			if ( SaveData.data [TournamentData_Key][LastRank_key] != null) {
				lastRank = SaveData.data [TournamentData_Key][LastRank_key].AsInt;
			}
			return lastRank;
		}
		set{ 
			SaveData.data [TournamentData_Key][LastRank_key] = value.ToString ();
			SaveData.save ();
		}
	}

	static readonly string currentLeaderboardName_key = "currentLeaderboardName";
	public static string currentLeaderboardName{
		get{ 
			string leaderboardName = string.Empty;
			if ( SaveData.data [TournamentData_Key][currentLeaderboardName_key] != null) {
				leaderboardName = SaveData.data [TournamentData_Key][currentLeaderboardName_key].Value;
			}
			return leaderboardName;
		}
		set{ 
			SaveData.data [TournamentData_Key][currentLeaderboardName_key] = value;
			SaveData.save ();
		}
	}

	static readonly string receiveRewardLeaderboardName_key = "receiveRewardLeaderboardName";
	public static string receiveRewardLeaderboardName{
		get{ 
			string leaderboardName = string.Empty;
			if ( SaveData.data [TournamentData_Key][receiveRewardLeaderboardName_key] != null) {
				leaderboardName = SaveData.data [TournamentData_Key][receiveRewardLeaderboardName_key].Value;
			}
			return leaderboardName;
		}
		set{ 
			SaveData.data [TournamentData_Key][receiveRewardLeaderboardName_key] = value;
			SaveData.save ();
		}
	}

	static readonly string BossBattleLeftTime_key = "BossBattleLeftTime";
	/// <summary>
	/// Defaults to 1 when missing.
	/// </summary>
	public static int BossBattleLeftTime{
		get{ 
			int time = 1;
			if ( SaveData.data [TournamentData_Key][BossBattleLeftTime_key] != null) {
				time = SaveData.data [TournamentData_Key][BossBattleLeftTime_key].AsInt;
			}
			return time;
		}
		set{ 
			SaveData.data [TournamentData_Key][BossBattleLeftTime_key] = value.ToString ();
			SaveData.save ();
		}
	}

	/// <summary>
	/// Seconds passed by TournamentControl to TournamentLeftTime.ShowStartPanel. Not persisted.
	/// </summary>
	public static int LeftTime;
	public static int TodayBossBattleLeftTime;

	/// <summary>
	/// Returns 1 up to stage 10, then stage/10+1 with integer division. For example, 11 gives 2, 25
	/// gives 3 and 30 gives 4.
	/// </summary>
	public int BossticketCount(int stage){
		int count = 1;
		if (stage > 10) {
			count = stage / 10 + 1;
		}
		return count;
	}

    static readonly string BossTicket_key = "bossticket";
    public static ObscuredInt BossTicket
    {
        get
        {
            ObscuredInt bossTicketCount = 0;
            if (SaveData.data[TournamentData_Key][BossTicket_key] != null)
            {
                bossTicketCount = SaveData.data[TournamentData_Key][BossTicket_key].AsInt;
            }
            if (SecureData.checkMemoryHack(bossTicketCount, BossTicket_key))
            {
                Application.Quit();
                return 0;
            }
            else
            {
                return bossTicketCount;
            }
        }
        set
        {
            // A negative value is not stored; the application quits instead.
            if (value < 0)
            {
                Application.Quit();
                return;
            }

            SaveData.data[TournamentData_Key][BossTicket_key] = value.ToString();
            SaveData.save();
            SecureData.saveSecureData(value, BossTicket_key);
        }
    }

	/// <summary>
	/// Reads the current ticket count once, writes the sum through the checked setter, and reports
	/// the same sum to listeners.
	/// </summary>
	public static void AddBossticket(int amount) {
		var cur = (int) BossTicket;
		BossTicket = cur + amount;
		if (bossticketCountEvent != null) {
			bossticketCountEvent (cur + amount);
		}
	}

}
