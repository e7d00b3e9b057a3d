/*
 * Holds step and reward tables for three quest kinds and reward tables for the previous tournament
 * result. Quest cells call getQuestData, which maps a count to a QuestStep. SetLastData runs on
 * rankChangeEvent and when web rank data arrives. It shows the last rank and percentile and, while
 * the daily reward is unclaimed, the claim button. GetLastRewardBtnClicked pays LastBattleReward
 * and sets the daily claimed flag.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// step is the current target, lastStep the previous target (0 for the first), and num the step
/// index, used as the reward-claimed key.
/// </summary>
public struct QuestStep{
	public int reward;
	public int step;
	public int lastStep;
	public int num;
}

public class TournamentQuestControl : MonoBehaviour {

	public static TournamentQuestControl current;
	public TournamentQuestCell[] cells;
	public Text GetLastBattleResults;
	public Text GetLastRewardAmountText;
	public GameObject GetLastRewardBtn;

	private int LastBattleReward = 0;
	public enum QuestSort{bossBattleCount, bossKillCount, fairyAttackCount};

	/// <summary>
	/// Each steps array pairs index by index with its reward array, so the two must stay the same
	/// length.
	/// </summary>
	private int[] bossBattleCountSteps = {1, 5, 10, 20, 30, 40, 50, 60, 70, 100};
	private int[] bossBattleCountReward = {5, 10, 20, 30, 50, 70, 90, 120, 400, 500};

	private int[] bossKillCountSteps = {1, 5, 10, 20, 30, 40, 50, 70, 90, 120, 150, 200, 250, 300, 400, 500, 600, 700, 1000, 1500, 2000, 3000, 5000, 7000};
	private int[] bossKillCountReward = {5, 10, 20, 30, 40, 50, 70, 90, 120, 150, 200, 250, 300, 350, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1500};

	private int[] fairyAttackSteps = {100, 500, 1000, 1500, 2000, 2500, 3000, 4000, 5000, 6000, 7000, 8000, 10000, 12000, 15000, 20000 };
	private int[] fairyAttackReward = {5, 10, 15, 20, 25, 30, 40, 50, 60, 70, 80, 100, 120, 150, 200, 300};

	/// <summary>
	/// Fixed rewards for ranks 1 to 10, indexed by rank minus 1.
	/// </summary>
	private int[] lastRankerReward = {2000, 1500, 1500, 1200, 1200, 1000, 900, 900, 900, 900};
	/// <summary>
	/// Percentile band upper bounds, paired by index with lastReward.
	/// </summary>
	private int[] lastRewardStep = { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100};
	private int[] lastReward = {500, 400, 300, 200, 100, 50, 40, 30, 20, 10};


	private void Awake() {
		current = this;
	}

	private void Start() {
		TournamentData.rankChangeEvent += SetLastData;
	}

	private void OnDestroy() {
		TournamentData.rankChangeEvent -= SetLastData;
	}

	public void SetData() {
		for(int i = 0 ; i < cells.Length; i++) {
			TournamentQuestCell quest = cells[i];
			quest.SetData();

		}

	}

	public QuestStep getQuestData(int currentVal, QuestSort sort) {

		if (sort == QuestSort.bossBattleCount) {
			return getQData (currentVal, bossBattleCountSteps, bossBattleCountReward);
		}else if(sort == QuestSort.bossKillCount) {
			return getQData (currentVal, bossKillCountSteps, bossKillCountReward);
		}else {
			return getQData (currentVal, fairyAttackSteps, fairyAttackReward);
		}

	}

	/// <summary>
	/// Linear scan for the first step not below currentVal; a count past the last step maps to
	/// the last step.
	/// </summary>
	private QuestStep getQData(int currentVal, int[] steps, int[] rewards ) {
		
		int i = 0;
		// Defaulting to the last index keeps counts past the table there: 150 battles gives step
		// 100, reward 500. 7 kills gives index 2, step 10, lastStep 5.
		int idx = steps.Length - 1;
		foreach(int step in steps) {
			if(currentVal <= step) {
				idx = i;
				break;
			}
			i++;
		}
		
		QuestStep qStep;
		qStep = new QuestStep ();
		qStep.step = steps[idx];
		qStep.reward = rewards [idx];
		qStep.num = idx;


		if (idx > 0) {
			qStep.lastStep = steps [idx - 1];
		} else {
			qStep.lastStep = 0;
		}

		return qStep;
	}

	public int lastBattleReward(int rank, int total) {
		if (rank <= 10) {
			return lastRankerReward [rank - 1];
		}

		// The percentile is truncated. Rank 250 of 1000 gives 25; the first bound above 25 is 30
		// at index 2, paying 300. The strict < puts exactly 10 in the 20 band.
		int percent = (int)(((float)rank / (float)total) * 100);

		int i = 0;
		int idx = lastRewardStep.Length - 1;
		foreach(int step in lastRewardStep) {
			if(percent < step) {
				idx = i;
				break;
			}
			i++;
		}

		return lastReward [idx];
	}

	public void SetLastData() {
		int rank = TournamentData.LastRank;
		int total = TournamentData.LastTotalUsers;
		// The web code stores the server's last_rank plus 1, so a server value of -1 arrives here
		// as 0 and shows the no-results text.
		if (rank > 0) {
			int percent = (int)(((float)rank / (float)total) * 100);
			string format = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.lastResults);
			string text = string.Format (format, rank, percent);
			GetLastBattleResults.text = text;

			if (!TournamentData.TodayRewardsGet) {
				LastBattleReward = lastBattleReward (rank, total);
				GetLastRewardAmountText.text = LastBattleReward.ToString ();
				GetLastRewardBtn.SetActive (true);
			}else {
				GetLastRewardBtn.SetActive (false);
			}
		}else {
			LastBattleReward = 0;
			GetLastBattleResults.text = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.noResults);
			GetLastRewardBtn.SetActive (false);
		}
	}

	public void GetLastRewardBtnClicked() {
		if (!TournamentData.TodayRewardsGet) {
			Debug.Log("currentRank : " + TournamentData.currentRank);
			// A current rank below 1 shows a popup instead of paying the reward.
			if (TournamentData.currentRank < 1) {
				PopUpControl.Show (string.Empty, TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.lastRewardGet), LocalizedString.val (LocalizedString.TextKey.OK), null);
			} else {
				TournamentData.TodayRewardsGet = true;
				TournamentData.AddBossticket (LastBattleReward);
				// Records which leaderboard the reward was claimed against.
				TournamentData.receiveRewardLeaderboardName = TournamentData.currentLeaderboardName;
				GetLastRewardBtn.SetActive (false);
			}
		}
	}

}
