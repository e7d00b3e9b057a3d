/*
 * Runs tournament mode on the main game screen. It starts a tournament after a remaining-time
 * check and a confirmation popup, then swaps the normal HUD for the tournament UI. It also handles
 * pausing, and ends a tournament with score submission and a results panel. Both starting and
 * ending poll with InvokeRepeating, while CoverObject is shown, until the enemy is not shaking and
 * the stage banner is hidden. State is shared through TournamentData statics, and the static
 * current instance lets other classes reach this one. Ending freezes Time.timeScale until EndBtn
 * closes the results view, which restores it and calls StageControl.EndTournament.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TournamentControl : MonoBehaviour {

	public Transform TournamentResultsTransform;

	/// <summary>
	/// Set to true the first time the end sequence passes its readiness check. While it is true,
	/// TournamentEndActucalFire only cancels polling and hides the cover. This class only ever sets
	/// it to true.
	/// </summary>
	public static bool NowTournamentEnd;

	public GameObject SettingBtn;
	public GameObject AccessoryBtn;
	public GameObject TournamentBtn;
	public GameObject GameControlUI;
	public GameObject TournamentUI;
	public GameObject StageTextObject;
	public Text BattleEndBtnText;
	public GameObject PauseGameObject;
	bool _pauseGame;
	/// <summary>
	/// The setter only mirrors the flag onto PauseGameObject. Callers change Time.timeScale
	/// themselves.
	/// </summary>
	bool pauseGame {
		get{
			return _pauseGame;
		}
		set{
			_pauseGame = value;
			PauseGameObject.SetActive (_pauseGame);
		}
	}
	public GameObject CoverObject;

	/// <summary>
	/// Assigned in Awake. The static TournamentEnd dereferences it, so it must be set before any
	/// caller ends a tournament.
	/// </summary>
	public static TournamentControl current = null;

	/// <summary>
	/// Blocks a second start request while the time check or the confirmation popup is still
	/// pending. Every callback branch clears it.
	/// </summary>
	bool TournamentStartPopUpShow;

	void Awake(){
		current = this;
	}

	void OnEnable(){
		SetLocalizeText ();
		// Paired with the removal in OnDisable. Removing a freshly built delegate works because
		// delegate equality compares target and method.
		LanguageSelect.languageChangeEvent += new LanguageSelect.LanguageChangeDelegate (SetLocalizeText);
	}
	void OnDisable(){
		LanguageSelect.languageChangeEvent -= new LanguageSelect.LanguageChangeDelegate (SetLocalizeText);
	}
	void SetLocalizeText(){
		BattleEndBtnText.text = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.quitBossBattle);
	}

	public void TournamentStart(){

		// When SecureControl.isCheating reports true, the button does nothing and shows no popup.
		if (SecureControl.isCheating ())
			return;
		if (!TournamentStartPopUpShow) {
			TournamentStartPopUpShow = true;
			// The first callback continues to the nickname check and popup. The failure callback
			// only clears the guard and sets timeScale back to 1.
			TournamentWebData.current.CheckLeftTime (() => {

				string nickname = GameData.nickName;
				// The literal string "null" is treated as a missing nickname, the same as null or
				// empty.
				if (!string.IsNullOrEmpty (nickname) && nickname != "null") {
					PopUpControl.Show(string.Empty,TournamentTextControl.GetTournamentText(TournamentTextControl.TournamentTextSort.tourmentStart),LocalizedString.val(LocalizedString.TextKey.No),LocalizedString.val(LocalizedString.TextKey.Yes),()=>{
						//no
						TournamentStartPopUpShow = false;
					},()=>{
						TournamentStartPopUpShow = false;
						CoverObject.SetActive (true);
						// Polls every 0.01 s. TournamentStartOKBtnClicked cancels the polling
						// itself once the stage is ready.
						InvokeRepeating("TournamentStartOKBtnClicked",0f,0.01f);
					});
				} else {
					TournamentStartPopUpShow = false;
					PopUpControl.Show (string.Empty, LocalizedString.val (LocalizedString.TextKey.NoNickName), LocalizedString.val (LocalizedString.TextKey.OK), null);
				}
			}, () => {
				TournamentStartPopUpShow = false;
				Time.timeScale = 1f;
			});
		}
	}

	/// <summary>
	/// Uses the same readiness condition as TournamentEndActucalFire: the enemy is not shaking and
	/// StageShow is inactive in the hierarchy.
	/// </summary>
	bool CheckCanStopAndStart(){
		if (!EnemyControl.current.Shake && !StageControl.current.StageShow.activeInHierarchy) {
			return true;
		} else {
			return false;
		}
	}

	void TournamentLeftTimeShow(){
		TournamentLeftTime.current.ShowStartPanel (TournamentData.LeftTime, TournamentData.TodayBossBattleLeftTime);
	}

	/// <summary>
	/// Does nothing until the stage is ready. If a boss battle is saved as ongoing, it marks a
	/// forced quit and schedules the end sequence in 3 s; otherwise it shows the start panel in 3
	/// s. It then swaps the UI, stops polling, resets thrown items after 1 s, stores the hero's
	/// current HP, and requests ranking data.
	/// </summary>
	void TournamentStartOKBtnClicked(){
				if( CheckCanStopAndStart()){
					if (TournamentData.NowBossBattle) {
						TournamentData.bossbattleForcedQuit = true;
						Invoke ("tournamentEnd", 3f);
					} else {
						Invoke ("TournamentLeftTimeShow", 3f);
					}
					TournamentData.NowTournament = true;
			StartTournament ();
					// Cancelling inside the ready branch means the body runs exactly once per
					// start.
					CancelInvoke ("TournamentStartOKBtnClicked");
					CoverObject.SetActive (false);
					Invoke ("ResetData", 1f);
					StageControl.startTournament();
			TournamentData.HeroTempHp = HeroControl.current.currentHp;
					TournamentWebData.current.GetUserRankAndLeaderboard (getRankingDataCallback);
				}
	}

	void StartTournament(){
		StageTextObject.SetActive (false);
		AccessoryBtn.SetActive (false);
		SettingBtn.SetActive (false);
		TournamentBtn.SetActive (false);
		GameControlUI.SetActive (false);
		TournamentUI.SetActive (true);
	}
	void EndTournament(){
		StageTextObject.SetActive (true);
		AccessoryBtn.SetActive (true);
		SettingBtn.SetActive (true);
		TournamentBtn.SetActive (true);
		GameControlUI.SetActive (true);
		TournamentUI.SetActive (false);
	}

	public void PauseGame(){
		if (!pauseGame) {
			pauseGame = true;
			Time.timeScale = 0f;
		} else {
			pauseGame = false;
			Time.timeScale = 1f;
		}
	}

	/// <summary>
	/// Only the Yes callback ends the tournament. No passes null, so the popup just closes.
	/// </summary>
	public void EndBattleBtnClicked(){
		PopUpControl.Show (string.Empty, TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.tourmentEnd), LocalizedString.val (LocalizedString.TextKey.No),LocalizedString.val (LocalizedString.TextKey.Yes), null, () => {
			TournamentEnd ();
		});
	}

	/// <summary>
	/// Passes the raw response string straight to the ranking list.
	/// </summary>
	void getRankingDataCallback(string dataStr){
		RankScrollControl.current.SetCells (dataStr);
	}

	void ResetData(){
		ItemThrowPool.ItemReset ();
	}

	/// <summary>
	/// Static entry used by OnApplicationQuit and by TournamentLeftTime when the boss-battle
	/// countdown expires.
	/// </summary>
	public static void TournamentEnd(){
		current.tournamentEnd ();
	}

	/// <summary>
	/// Stops the tournament timer first, then polls every 0.1 s until the stage can be stopped.
	/// </summary>
	void tournamentEnd(){
		TournamentTimer.current.StopTimer ();
		CoverObject.SetActive (true);
				InvokeRepeating ("TournamentEndActucalFire", 0f, 0.1f);
	}

	/// <summary>
	/// Once ready, polling stops and the game freezes unless already paused. The score is taken
	/// from TournamentData.TournamentStage. A forced quit overrides it with 1, clears the flag, and
	/// sends the score only after the player confirms the popup.
	/// </summary>
	void TournamentEndActucalFire(){
		if (!EnemyControl.current.Shake && !StageControl.current.StageShow.activeInHierarchy) {
			CancelInvoke ("TournamentEndActucalFire");
			CoverObject.SetActive (false);
			if (NowTournamentEnd)
				return;
			if (!current.pauseGame) {
				current.pauseGame = true;
				Time.timeScale = 0f;
			}
			NowTournamentEnd = true;
			int score = TournamentData.TournamentStage;
			if (TournamentData.bossbattleForcedQuit) {
				score = 1;
				TournamentData.bossbattleForcedQuit = false;
				PopUpControl.Show (string.Empty, TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.notNomalEnd), LocalizedString.val (LocalizedString.TextKey.OK), () => {
						// Whether newRecord is set comes from the SendScoreData callback. The
						// results panel then scales in over 0.3 s and NowBossBattle is cleared.
						TournamentWebData.current.SendScoreData (score, (bool newRecord) => {
						current.TournamentResultsTransform.gameObject.SetActive (true);
						current.TournamentResultsTransform.DOScale (1f, 0.3f).SetEase (Ease.OutCubic);
						TournamentResults.current.SetResults (newRecord);
						TournamentData.NowBossBattle = false;
					});					
				});
			} else {
				bool maxScore = TournamentData.setScoreAndCheckMaxScore (score);
				Debug.Log ("is New Record : " + maxScore);
				TournamentWebData.current.SendScoreData (score, (bool newRecord) => {
					current.TournamentResultsTransform.gameObject.SetActive (true);
					current.TournamentResultsTransform.DOScale (1f, 0.3f).SetEase (Ease.OutCubic);
					TournamentResults.current.SetResults (newRecord);
					TournamentData.NowBossBattle = false;
				});
			}
		}
	}

	/// <summary>
	/// The HUD comes back immediately. Time.timeScale is restored only in DeactiveResultsView,
	/// after the 0.3 s shrink tween completes.
	/// </summary>
	public void EndBtn(){
		TournamentResultsTransform.DOScale (0f, 0.3f).SetEase (Ease.OutCubic).OnComplete(DeactiveResultsView);
		EndTournament ();
		current.pauseGame = false;
	}

	void DeactiveResultsView(){
		Time.timeScale = 1f;
		TournamentResultsTransform.gameObject.SetActive (false);
		StageControl.EndTournament ();
	}

	/// <summary>
	/// Leaves without sending a score or showing results. TournamentLeftTime's end button uses this
	/// path.
	/// </summary>
	public void leaveTouranment(){
		EndTournament ();
		StageControl.EndTournament ();
	}

	/// <summary>
	/// Quitting during a tournament starts the normal end sequence.
	/// </summary>
	void OnApplicationQuit(){
		if (TournamentData.NowTournament) {
			TournamentEnd ();
		}
	}
}
