/*
 * Shows one tournament quest row. It picks today's counter and text template by quest kind and
 * asks TournamentQuestControl for the step band the count falls in. It grants that step's reward
 * once, when the count equals the step, then sets the progress bar and labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentQuestCell : MonoBehaviour {
	public Text QuestContext;
	public Slider progress;
	public Text RewardAmountText;
	public TournamentQuestControl.QuestSort quest;

	public void SetData() {
		string s = string.Empty;
		int currentVal = 0;
		string format = string.Empty;

		if (quest == TournamentQuestControl.QuestSort.bossBattleCount) {
			currentVal = TournamentData.TodayPlayCount;
			format = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.bossBattleCount);
		}
		
		if (quest == TournamentQuestControl.QuestSort.bossKillCount) {
			currentVal = TournamentData.TodayBossKillCount;
			format = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.bossKillCount);
		}

		if (quest == TournamentQuestControl.QuestSort.fairyAttackCount) {
			currentVal = TournamentData.TodayFairyAttackCount;
			format = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.fairtAttackCount);
		}

		QuestStep qData = TournamentQuestControl.current.getQuestData (currentVal, quest);

		s = string.Format (format, currentVal, qData.step);

		// getQData returns the first step not below the count, so equality means the count has
		// just reached that step. The claimed check, keyed by step index, stops repeated SetData
		// calls from paying twice.
		if (qData.step == currentVal) {
			Debug.Log("reward get : " + quest.ToString());

			if (!TournamentData.AleadyGetReward(quest, qData.num)) {
				TournamentData.AddBossticket(qData.reward);
				TournamentData.SendReward(quest, qData.num);
			}

		}

		int lastStep = qData.lastStep;
		// Progress runs within the current band: 7 kills between steps 5 and 10 gives (7-5)/(10-5)
		// = 0.4.
		progress.value = (float)(currentVal - lastStep) / (float)(qData.step - lastStep);
		
		RewardAmountText.text = qData.reward.ToString ();
		QuestContext.text = s;
	}


}
