/*
 * Runs the tournament's start panel with two countdowns, each driven by InvokeRepeating once a
 * second. restSec is the wait before the player may start, shown as mm:ss. bb_restSec is the
 * boss-battle time left, shown as hh:mm:ss inside a localized format. While the wait runs, the
 * player can skip it with fairy stones or time stones, priced from the remaining minutes. Starting
 * hands off to StageControl and counts a daily play. If the boss countdown expires during a saved
 * boss battle, the tournament ends through TournamentControl.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TournamentLeftTime : MonoBehaviour {

	public static TournamentLeftTime current;

	public Text ExplainText;
	public Text StartBossBattleText;
	public Text TimerText;
	public Transform TournamentStartTransform;
	public Text FairyStoneText;
	public Text StartBtnText;
	public Text StartNowBtnText;
	public Text EndBtnText;
	public GameObject StartBtnObject;
	public GameObject StartNowBtnObject;
	public GameObject TopArea;
	public GameObject StartNowTimestoneBtnObject;
	public Text TimeStoneText;

	int _FairyStoneAmount;
	/// <summary>
	/// Holds the current skip price, not the player's balance. The setter mirrors it into
	/// FairyStoneText.
	/// </summary>
	int FairyStoneAmount{
		get{ 
			return _FairyStoneAmount;
		}
		set{ 
			_FairyStoneAmount = value;
			FairyStoneText.text = _FairyStoneAmount.ToString ();
		}
	}
	int _TimeStoneAmount;
	int TimeStoneAmount{
		get{ 
			return _TimeStoneAmount;
		}
		set{ 
			_TimeStoneAmount = value;
			TimeStoneText.text = _TimeStoneAmount.ToString ();
		}
	}

	void Awake(){
		current = this;
	}
	int restSec;
	int displaySeconds;
	int _displayMinutes;
	/// <summary>
	/// Prices are recomputed only when minutes are above 0. For example, 125 s gives 2 minutes, so
	/// the fairy price is (2+1)*2 = 6. With one time-stone use today, the time-stone price is
	/// 3*20*2 = 120.
	/// </summary>
	int displayMinutes {
		get{ 
			return _displayMinutes;
		}
		set{ 
			_displayMinutes = value;
			if (_displayMinutes > 0) {
				FairyStoneAmount = (_displayMinutes+1) * 2;
				TimeStoneAmount = (_displayMinutes+1) * 20 * (TournamentData.TodayTimeStoneUseCount + 1);
			}
		}
	}
	int roundedRestSeconds;

	int bb_restSec;
	int bb_displaySeconds;
	int bb_tempSec;
	int bb_displayMinutes;
	int bb_displayHours;
	int bb_roundedRestSeconds;
	public Text BossBattleLeftTimeText;

	// Use this for initialization
	void Start () {
		// Subscribed in Start and removed in OnDestroy, so texts stay updated while the object is
		// disabled.
		LanguageSelect.languageChangeEvent += new LanguageSelect.LanguageChangeDelegate (SetText);
		SetText ();
	}

	void OnDestroy () {
		LanguageSelect.languageChangeEvent -= new LanguageSelect.LanguageChangeDelegate (SetText);
	}

	/// <summary>
	/// Hides TopArea. If boss time remains, both countdowns start. Otherwise only the boss timer
	/// starts, and its first tick sees zero and shows the waiting text. The panel then scales in
	/// over 0.3 s.
	/// </summary>
	public void ShowStartPanel(int leftTime,int bossBattleLeftTime){
		TopArea.SetActive (false);
		restSec = leftTime;
		bb_restSec = bossBattleLeftTime;
		if (bb_restSec > 0) {
			StartTimer ();
			StartTimer_Bossbattle ();
		} else {
			StartTimer_Bossbattle ();
		}
		TournamentStartTransform.gameObject.SetActive (true);
		TournamentStartTransform.DOScale (1f, 0.3f).SetEase (Ease.OutCubic);
	}
	public void HideStartPanel(){
		// TopArea returns 4 s later. The panel is deactivated once its shrink tween finishes.
		Invoke ("ShotTopArea", 4f);
		TournamentStartTransform.DOScale (0f, 0.3f).SetEase (Ease.OutCubic).OnComplete (()=>{
			TournamentStartTransform.gameObject.SetActive (false);
		});
	}

	void ShotTopArea(){
		TopArea.SetActive (true);

	}

	void SetText(){
		ExplainText.text = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.nextBossBattle);
		StartBtnText.text = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.start);
		StartNowBtnText.text = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.startNow);
		StartBossBattleText.text = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.statBossBattle);
		EndBtnText.text = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.endBattle);
        // Clearing the cached format makes the next boss tick read the text in the new language.
        _tournamentEndTimeFormat = null;
    }

	public void StartTimer() {
		roundedRestSeconds = 0;
		displaySeconds = 0;
		// Assigning 0 leaves the prices unchanged, because the setter skips non-positive minutes.
		displayMinutes = 0;
	
		InvokeRepeating ("CountDownInvoke", 0f, 1f);
	}
	/// <summary>
	/// Each tick shows restSec, then decrements it, so the display runs N down to 1. The tick after
	/// that swaps the skip buttons for the start button. For example, 125 gives "02:05".
	/// </summary>
	void CountDownInvoke(){
		if (restSec > 0) {
			// Sets the 'roundedRestSeconds' variable after rounding it up to the nearest integer.
			roundedRestSeconds = Mathf.CeilToInt (restSec);

			// Sets the 'displaySeconds' variable  
			displaySeconds = roundedRestSeconds % 60;

			// Sets the 'displayMinutes variable  
			displayMinutes = roundedRestSeconds / 60;

			//UI Text를 업데이트 하고 있음 

			// Setup a formatted string to be assigned to the UI Text component.
			string timerText = string.Format ("{0:00}:{1:00}", displayMinutes, displaySeconds);

			// Sets the text of the TimerText UI Text component to the current time
			TimerText.text = timerText;
			restSec--;
			ExplainText.gameObject.SetActive (true);
			StartBossBattleText.gameObject.SetActive (false);
			StartBtnObject.SetActive (false);
			StartNowBtnObject.SetActive (true);
			StartNowTimestoneBtnObject.SetActive(true);
		} else {
			CancelInvoke ("CountDownInvoke");
			TimerText.text = string.Empty;
			ExplainText.gameObject.SetActive (false);
			StartBossBattleText.gameObject.SetActive (true);
			StartBossBattleText.text = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.statBossBattle);
			StartBtnObject.SetActive (true);
			StartNowBtnObject.SetActive (false);
			StartNowTimestoneBtnObject.SetActive(false);
		}
	}
	void StartTournament(){
		StageControl.current.tournamentStartBtnClicked ();
		HideStartPanel ();
		TournamentData.TodayPlayCount++;
				
	
				
	}
	/// <summary>
	/// Works only after the wait countdown has reached 0.
	/// </summary>
	public void TournamentStartBtnClicked(){
		if (restSec <= 0) {
			StartTournament ();
		}
	}

	public void TournamentStartNowBtnClicked(){
		int fairyStoneAmount = ItemData.CurrentFairyStone;
		// A balance equal to the price pays, as elsewhere in the game.
		if (FairyStoneAmount <= fairyStoneAmount) {
			string str = LocalizedString.val (LocalizedString.TextKey.UseFairyStone);
			// Yes pays the price, zeroes the wait and stops the countdown before starting.
			PopUpControl.Show(string.Empty,string.Format(str,FairyStoneAmount),LocalizedString.val(LocalizedString.TextKey.No),LocalizedString.val(LocalizedString.TextKey.Yes),null,()=>{
				ItemData.ReduceFairyStone (FairyStoneAmount);
				restSec = 0;
				CancelInvoke ("CountDownInvoke");
				StartTournament ();
			});
		} else {
			PopUpControl.Show(string.Empty,LocalizedString.val(LocalizedString.TextKey.NotEnoughFairyStone),LocalizedString.val(LocalizedString.TextKey.OK),null);
		}
	}

	public void TournamentStartTimeStoneNowBtnClicked(){
		int timeStoneAmount = ItemData.TimeStoneAmount;
		// Same comparison as the fairy stone skip. This path asks for no confirmation.
		if (TimeStoneAmount <= timeStoneAmount) {
			ItemData.ReduceTimeStone (TimeStoneAmount);
			// Raising this count makes later time-stone prices today higher, through the
			// displayMinutes setter.
			TournamentData.TodayTimeStoneUseCount++;
			restSec = 0;
			CancelInvoke ("CountDownInvoke");
			StartTournament ();
		} else {
			PopUpControl.Show(string.Empty,LocalizedString.val(LocalizedString.TextKey.NotEnoughTimeStone),LocalizedString.val(LocalizedString.TextKey.OK),null);
		}
	}

	/// <summary>
	/// Stops only the wait countdown; the boss countdown keeps running. It leaves the tournament
	/// without submitting a score.
	/// </summary>
	public void EndBtnClicked(){
		CancelInvoke ("CountDownInvoke");
		HideStartPanel ();
		TournamentControl.current.leaveTouranment ();
	}

	public void StartTimer_Bossbattle() {
		roundedRestSeconds = 0;
		displaySeconds = 0;
		displayMinutes = 0;

		// The flag is set on the first boss tick, so a later call while the timer runs does not
		// add a second repeating invoke.
		if (!nowBossbattleTimerGo) {
			InvokeRepeating ("CountDownInvoke_Bossbattle", 0f, 1f);
		}
	}

    string _tournamentEndTimeFormat;
    /// <summary>
    /// Cached until SetText clears it. {0} receives the hh:mm:ss string.
    /// </summary>
    string tournamentEndTimeFormat
    {
        get
        {
            if (_tournamentEndTimeFormat == null)
            {
                _tournamentEndTimeFormat = TournamentTextControl.GetTournamentText(TournamentTextControl.TournamentTextSort.tournamentEndTime);
            }
            return _tournamentEndTimeFormat;
        }
    }

	bool nowBossbattleTimerGo;
	void CountDownInvoke_Bossbattle(){
		nowBossbattleTimerGo = true;
		if (bb_restSec > 0) {
			// Sets the 'roundedRestSeconds' variable after rounding it up to the nearest integer.
			bb_roundedRestSeconds = Mathf.CeilToInt (bb_restSec);

			// Sets the hours, minutes and seconds
			bb_displayHours = bb_roundedRestSeconds / 3600;
			// For example, 3725 s gives 1 hour with 125 s left over, that is 2 minutes and 5
			// seconds, shown as "01:02:05".
			bb_tempSec = bb_roundedRestSeconds % 3600;
			bb_displaySeconds = bb_tempSec % 60;
			bb_displayMinutes = bb_tempSec / 60;


			//UI Text를 업데이트 하고 있음 

			// Setup a formatted string to be assigned to the UI Text component.
			string timerText = string.Format ("{0:00}:{1:00}:{2:00}", bb_displayHours, bb_displayMinutes, bb_displaySeconds);
			string text = string.Format (tournamentEndTimeFormat, timerText);
			// Sets the text of the TimerText UI Text component to the current time
			BossBattleLeftTimeText.text = text;
			bb_restSec--;


		} else {
			// Stops both countdowns and clears the running flag so the boss timer can start again
			// later. It also hides every start option and shows the waiting text.
			CancelInvoke ("CountDownInvoke_Bossbattle"); 
			CancelInvoke ("CountDownInvoke");
			nowBossbattleTimerGo = false;
			TimerText.text = string.Empty;
			ExplainText.gameObject.SetActive (false);
			StartBossBattleText.gameObject.SetActive (true);
			StartBtnObject.SetActive (false);
			StartNowBtnObject.SetActive (false);
			StartNowTimestoneBtnObject.SetActive(false);
			StartBossBattleText.text = TournamentTextControl.GetTournamentText (TournamentTextControl.TournamentTextSort.bossWaitTime);
			//디바이스 시간 오받을 때 문제
			if (TournamentData.NowTournament && TournamentData.NowBossBattle) {
				TournamentControl.TournamentEnd ();
			}
		}
	}
}
