// Stands in for the platform sign-in (Game Center / Google Play Games) behind NativeControl: the
// signed-in player's name is the PLAYER_NAME setting.
using System;

public static class NativeControl {

	/// <summary>
	/// The signed-in player's name; null before the sign-in or when PLAYER_NAME is not set.
	/// </summary>
	public static string UserName { get; private set; }

	/// <summary>
	/// Signs in, then has BackupData log in to the game server.
	/// </summary>
	public static void GameCenterLogin() {
		string name = Environment.GetEnvironmentVariable ("PLAYER_NAME");
		UserName = string.IsNullOrEmpty (name) ? null : name;
		BackupData.Login ();
	}
}
