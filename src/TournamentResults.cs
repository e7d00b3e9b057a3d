/*
 * Fills the results panel after a tournament battle. It sets localized headings, formats the
 * current rank and stage from TournamentData into localized templates, and toggles the new-record
 * badge from the caller's flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentResults : MonoBehaviour {
	public static TournamentResults current;
	public Text ResultsTitleText;
	public Text CurrentRankText;
	public Text CurrentStargeText;
	public Text NextMissionText;
	public Text NewRecordText;
	public Text EndBattleBtnText;
	public GameObject NewRecordObject;


	void Awake() {
		current = this;
	}

	private void SetStaticText() {
		ResultsTitleText.text = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.results);
		EndBattleBtnText.text = LocalizedString.val (LocalizedString.TextKey.OK);
		NewRecordText.text = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.newRecord);
	}

	public void SetResults(bool newRecord) {

		// Static texts are read again on every call, so the language active at that moment is
		// used.
		SetStaticText ();
		
		string CurrentRankFormat = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.currentRank);
		CurrentRankText.text = string.Format (CurrentRankFormat, TournamentData.currentRank);

		string CurrentStageFormat = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.currentStage);
		// CurrentStargeText is the field that receives the stage line.
		CurrentStargeText.text = string.Format (CurrentStageFormat, TournamentData.TournamentStage);

		string NextMissionFormat = TournamentTextControl.GetTournamentText(TournamentTextControl.TournamentTextSort.nextMission);
		// The next-mission template is filled with literal arguments, not with values from
		// TournamentData.
		NextMissionText.text = string.Format (NextMissionFormat, 1200, "Manager cloth");

		NewRecordObject.SetActive (newRecord);
	}


}
