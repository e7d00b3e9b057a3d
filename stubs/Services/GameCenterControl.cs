// Stands in for the platform leaderboard (Game Center) behind GameCenterControl: a reported stage
// is only logged.
using UnityEngine;

public static class GameCenterControl {

	public static void ReportScore(int stage) {
		Debug.Log ("ReportScore : " + stage);
	}
}
