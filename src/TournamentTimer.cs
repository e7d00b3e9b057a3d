/*
 * Runs the 60-second tournament countdown. StartTimer resets restSec and starts a once-per-second
 * InvokeRepeating of CountDownInvoke. Each tick writes mm:ss into two labels and decrements unless
 * the static pause flag is set. Under 10 seconds it bounces and recolors the timer, and at zero it
 * calls TournamentControl.TournamentEnd. StopTimer cancels the repetition and clears NowCountDown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class TournamentTimer : MonoBehaviour {

	public GameObject TimerObject;
	public Text TimerText1;
	public Text TimerText2;

	public static readonly int Timelimit = 60;
	private int restSec = 0;
	private int displaySeconds = 0;
	private int displayMinutes = 0;
	private int roundedRestSeconds = 0;
	private bool NowCountDown = false;
	public static bool pause = false;
	
	public static TournamentTimer current;

	private Vector3 bounceScale = new Vector3(2.5f, 2.5f, 2.5f);

	public Color BounceColor;
	
	void Awake() {
		current = this;
	}
	
	public void ShowTimerText(bool show) {
		TimerObject.SetActive (show);
		
		if(!show) {
			restSec = 0;
		}
	}
	
	public void StartTimer() {
		ShowTimerText (true);
		restSec = Timelimit;
		pause = false;
		roundedRestSeconds = 0;
		displaySeconds = 0;
		displayMinutes = 0;
		
		// Once a countdown is running, StartTimer only resets restSec and the existing repetition
		// carries on, so ticks never double up.
		if (!NowCountDown) {
			InvokeRepeating ("CountDownInvoke", 0f, 1f);
		}
	}

	private void CountDownInvoke() {
		if (!NowCountDown) {
			NowCountDown = true;
		}
		roundedRestSeconds = Mathf.CeilToInt(restSec);
		displaySeconds = roundedRestSeconds % 60;
		displayMinutes = roundedRestSeconds / 60;
		
		// The label shows the value before this tick's decrement, so the first tick reads "01:00".
		string newTime = string.Format("{0:00}:{1:00}", displayMinutes, displaySeconds);
		TimerText1.text = newTime;
		TimerText2.text = newTime;

		if (!pause) {
			restSec--;
		}

		// The check comes after the decrement. Each tick below 10 starts a 0.5 s scale tween
		// looped twice as yoyo, about one second, which matches the tick period.
		if (restSec < 10) {
			Debug.Log("bounceStart");
			BounceTimer();
			TimerText2.color = BounceColor;
		}else{
			TimerText2.color = Color.white;
		}
		
		if (restSec <= 0) {
			TournamentControl.TournamentEnd();
		}
	}

	public void StopTimer() {
		NowCountDown = false;
		CancelInvoke("CountDownInvoke");
	}
	
	IEnumerator CountDown() {
		while (restSec > 0) {
			if (!NowCountDown) {
				NowCountDown = true;
			}

			roundedRestSeconds = Mathf.CeilToInt(restSec);
			displaySeconds = roundedRestSeconds % 60;
			displayMinutes = roundedRestSeconds / 60;
			
			string newTime = string.Format("{0:00}:{1:00}", displayMinutes, displaySeconds);
			TimerText1.text = newTime;
			TimerText2.text = newTime;

			if (!pause) {
				restSec--;
			}

			yield return new WaitForSeconds(1);
		}
		
		if (restSec <= 0) {
			TournamentControl.TournamentEnd();
		}
	}

	private void BounceTimer() {
		// Scales up to 2.5 over 0.5 s, and the yoyo loop scales it back.
		TimerObject.transform.DOScale (bounceScale, 0.5f).SetLoops (2, DG.Tweening.LoopType.Yoyo);
	}

	

	
	
}
