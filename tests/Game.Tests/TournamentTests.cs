/*
 * Plays the offline fairy gold and the boss tournament against the in-process server. The server's
 * clock is tied to the now field, so a test can move hours or days between launches. Each test
 * starts online by waiting for the server's timestamp line, opens the tournament through its start
 * popup and leaderboard, then follows log lines with WaitFor, which looks only past its last
 * match. The player name comes from an environment variable set in the constructor; Dispose clears
 * it along with the static tournament flags.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Offline fairy gold and the boss-battle tournament against the server stand-in.</summary>
public class TournamentTests : GameTest
{
	/// <summary>
	/// The server reads this field through the clock lambda on each request, so moving it moves the
	/// server's time.
	/// </summary>
	DateTimeOffset now = new DateTimeOffset(2030, 1, 10, 12, 0, 0, TimeSpan.Zero);

	public TournamentTests()
	{
		// The lambda captures this instance, so later assignments to now take effect without
		// setting the clock again.
		Server.Clock = () => now;
		Environment.SetEnvironmentVariable("PLAYER_NAME", "hero");
		// A fixed seed makes the battle draws repeat from run to run.
		UnityEngine.Random.InitState(3);
	}

	public override void Dispose()
	{
		// The next launch is a new process: the tournament flags start cleared.
		TournamentData.NowTournament = false;
		TournamentControl.NowTournamentEnd = false;
		Environment.SetEnvironmentVariable("PLAYER_NAME", null);
		base.Dispose();
	}

	/// <summary>
	/// The index in Log from which WaitFor searches. It moves past each match, so a text that
	/// appears again must be on a new line.
	/// </summary>
	int mark;

	/// <summary>Steps frames until the log shows the text after the last match; server replies come
	/// in real time, so past the simulated bound it goes on frame by frame for up to 5 s of real time.</summary>
	void WaitFor(string text, float seconds = 30f)
	{
		var real = System.Diagnostics.Stopwatch.StartNew();
		int at;
		// The loop runs while either bound holds. While t is under seconds, each pass sleeps 1 ms
		// and advances 0.1 s of game time; after that, each pass steps one frame and sleeps 10 ms
		// until 5000 ms of real time have passed. With the default 30 that is up to 300 passes of
		// 0.1 s. If those already took 5 s of real time, no frame-by-frame passes follow.
		for (float t = 0; (at = Log.FindIndex(mark, l => l.Contains(text))) < 0 && (t < seconds || real.ElapsedMilliseconds < 5000); t += 0.1f)
		{
			Thread.Sleep(t < seconds ? 1 : 10);
			Host.Wait(t < seconds ? 0.1f : GameHost.FrameStep);
		}
		Assert.True(at >= 0, "no " + text);
		// The next search starts on the line after this match.
		mark = at + 1;
	}


	/// <summary>
	/// Searches the whole log rather than from mark, so a popup matched here stays matched.
	/// </summary>
	bool Popup(string text) => Log.Any(l => l.StartsWith("[popup]") && l.Contains(text));

	/// <summary>Confirms the start popup and opens the start panel (server rank and leaderboard).</summary>
	void OpenTournament()
	{
		Run("tap TournamentControl.TournamentStart");
		WaitFor("Tournament started");
		Run("tap PopUpControl.RightBtnClicked");
		WaitFor("Leaderboard Data");
		// Steps four more seconds of frames after the leaderboard line before the caller reads
		// labels.
		Host.Wait(4f);
	}

	void StartOnline()
	{
		Start();
		// Start clears Log, so the search index is reset along with it.
		mark = 0;
		WaitFor("timestamp : ");
	}

	void StartStrongHero()
	{
		StartOnline();
		// Higher attack and HP levels are set for the tests that expect boss kills in the timed
		// battle.
		GameData.HeroAttackLV = 20;
		GameData.HeroHpLv = 300;
	}

	[Fact]
	public void OfflineFairyGoldAfterAnHourAwayIsAddedToThePot()
	{
		StartOnline();
		GameData.FairyCount = 3;
		Run("quit");
		// After 30 minutes away no offer appears. After 10 s of play and two more hours away, the
		// offer appears.
		now = now.AddMinutes(30);
		StartOnline();
		Assert.False(GameHost.Find("CheckFairyTime").GetComponent<CheckFairyTime>().AddedFairyGold.gameObject.activeSelf);
		Host.Wait(10f);
		Run("quit");
		now = now.AddHours(2);
		StartOnline();
		var check = (CheckFairyTime)GameHost.Find("CheckFairyTime");
		Assert.True(check.AddedFairyGold.gameObject.activeSelf);
		// The amount is shown with thousands separators, which are removed before parsing.
		long offered = long.Parse(check.AddedFairyAmountText.text.Replace(",", ""));
		Assert.InRange(offered, 6 * 700, 6 * 720); // 3 fairies x 2 gold per 10 s of about 2 hours
		long pot = GameData.FairyRewardAmount;
		Run("tap CheckFairyTime.AddedFariyGoldGetBtnClicked");
		// Collecting adds the offered amount to the pot, with room for up to 6 more from live
		// accrual.
		Assert.InRange(GameData.FairyRewardAmount - pot, offered, offered + 6);
		Assert.False(check.AddedFairyGold.gameObject.activeSelf);
	}

	[Fact]
	public void TournamentRunsSixtySecondsThenSendsTheScoreAndShowsTheResults()
	{
		StartStrongHero();
		// The day's first battle, ten minutes ago: a score of 1, second to a rival's.
		now = now.AddMinutes(-10);
		// Scores are posted through the server's GET endpoint with the clock ten minutes back,
		// rival first. The clock is then moved forward again before the game asks for its rank.
		using (var web = new System.Net.Http.HttpClient())
			foreach (string nick in new[] { "rival", "hero" })
				web.Send(new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, Server.Url + "getuserscore?nickName=" + nick + "&score=1"));
		now = now.AddMinutes(10);
		OpenTournament();
		// With both players at score 1, the hero is expected second.
		Assert.Equal(2, TournamentData.currentRank);
		// Thirty seconds after the battle starts, the stage label reads Boss.
		Run("tap TournamentLeftTime.TournamentStartBtnClicked", "wait 30");
		Assert.StartsWith("Boss ", Label("StageControl", "StageText").text);
		WaitFor("newRecord", 300f); // each boss gets 60 s; the battle ends at the first one that outlasts it
		Host.Wait(1f);
		// The results show a stage above 1 at rank 1 with the new-record mark while the game is
		// paused.
		Assert.Equal("00:01", Label("TournamentTimer", "TimerText1").text);
		int stage = TournamentData.TournamentStage;
		Assert.True(stage > 1);
		Assert.Equal("Rank 1", Label("TournamentResults", "CurrentRankText").text);
		Assert.Equal("Stage " + stage, Label("TournamentResults", "CurrentStargeText").text);
		Assert.True(((TournamentResults)GameHost.Find("TournamentResults")).NewRecordObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		// After EndBtn the tournament flag is off and the normal stage label is back.
		Run("tap TournamentControl.EndBtn", "wait 10");
		Assert.False(TournamentData.NowTournament);
		Assert.Equal("Stage " + GameData.CurrentStage, Label("StageControl", "StageText").text);
	}

	[Fact]
	public void WaitBeforeTheNextBattleIsSkippedOnlyWithEnoughStones()
	{
		StartOnline();
		OpenTournament();
		// The first battle is ended early through the end button and its confirm, which leads
		// straight to the waiting period.
		Run("tap TournamentLeftTime.TournamentStartBtnClicked", "wait 8", "tap TournamentControl.EndBattleBtnClicked", "tap PopUpControl.RightBtnClicked");
		WaitFor("newRecord");
		Run("tap TournamentControl.EndBtn", "wait 10");
		OpenTournament();
		Run("wait 2");
		Assert.Equal("1. hero", Label("RankCell#1", "RankAndNameText").text);
		Assert.Equal("My rank: 1", Label("RankScrollControl", "UserRankText").text);
		// The wait before the next battle shows 4 minutes and some seconds. The skip buttons show
		// prices of 10 fairy stones and 100 time stones.
		Assert.Matches(@"^04:\d\d$", Label("TournamentLeftTime", "TimerText").text);
		Assert.Equal("10", Label("TournamentLeftTime", "FairyStoneText").text);
		Assert.Equal("100", Label("TournamentLeftTime", "TimeStoneText").text);
		// The plain start is ignored during the wait, so the play count stays 1. Without stones,
		// both skip buttons answer with refusal popups.
		Run("tap TournamentLeftTime.TournamentStartBtnClicked", "wait 2");
		Assert.Equal(1, TournamentData.TodayPlayCount);
		Run("tap TournamentLeftTime.TournamentStartNowBtnClicked", "tap PopUpControl.OKBtnClicked",
			"tap TournamentLeftTime.TournamentStartTimeStoneNowBtnClicked", "tap PopUpControl.OKBtnClicked");
		Assert.True(Popup("Not enough fairy stones.") && Popup("Not enough time stones."));
		Assert.Equal(1, TournamentData.TodayPlayCount);
		// With 150 time stones the skip takes 100, leaving 50, counts one time-stone use and
		// starts the second battle.
		ItemData.AddTimeStone(150);
		Run("tap TournamentLeftTime.TournamentStartTimeStoneNowBtnClicked", "wait 8");
		Assert.Equal(50, ItemData.TimeStoneAmount);
		Assert.Equal(1, TournamentData.TodayTimeStoneUseCount);
		Assert.Equal(2, TournamentData.TodayPlayCount);
		Assert.StartsWith("Boss ", Label("StageControl", "StageText").text);
	}

	[Fact]
	public void QuestsCountAndTheLastRoundPaysByRank()
	{
		StartStrongHero();
		OpenTournament();
		Run("tap TournamentLeftTime.TournamentStartBtnClicked");
		WaitFor("newRecord", 300f);
		Run("tap TournamentControl.EndBtn", "wait 10");
		int kills = TournamentData.TodayBossKillCount;
		Assert.True(kills >= 1);
		Assert.Equal("Boss battles 1/1", Label("TournamentQuestCell#0", "QuestContext").text);
		Assert.StartsWith("Bosses killed " + kills + "/", Label("TournamentQuestCell#1", "QuestContext").text);
		Assert.Equal("Fairy attacks 0/100", Label("TournamentQuestCell#2", "QuestContext").text);
		// The boss tickets come only from quests: 5 for the first battle, 5 for the first kill and
		// 10 more for the fifth kill.
		int tickets = 5 + 5 + (kills >= 5 ? 10 : 0); // first battle, first kill, fifth kill
		Assert.Equal(tickets, (int)TournamentData.BossTicket);
		// A day later, the day's play count is reset and the previous round's rank is listed.
		now = now.AddDays(1);
		OpenTournament();
		Assert.Equal(0, TournamentData.TodayPlayCount);
		Assert.Equal("Last rank 1 (top 100%)", Label("TournamentQuestControl", "GetLastBattleResults").text);
		Run("tap TournamentQuestControl.GetLastRewardBtnClicked");
		// Before a battle on the new day, the last-reward button only shows this popup and gives
		// no tickets.
		Assert.True(Popup("Collect the last reward"));
		Run("tap PopUpControl.OKBtnClicked");
		Assert.Equal(tickets, (int)TournamentData.BossTicket);
		Run("tap TournamentLeftTime.TournamentStartBtnClicked", "wait 8", "tap TournamentControl.EndBattleBtnClicked", "tap PopUpControl.RightBtnClicked");
		WaitFor("newRecord");
		Run("tap TournamentControl.EndBtn", "wait 10");
		tickets = TournamentData.BossTicket;
		Run("tap TournamentQuestControl.GetLastRewardBtnClicked");
		// Rank 1 of the last round pays 2000 tickets and marks today's rewards as collected.
		Assert.Equal(tickets + 2000, (int)TournamentData.BossTicket); // rank 1 of the last round
		Assert.True(TournamentData.TodayRewardsGet);
		// SetData is called by hand so the cells redraw. 101 battles show as 101/100 with that
		// step's reward of 500.
		TournamentData.TodayPlayCount = 101; // past the last step, 100
		TournamentQuestControl.current.SetData();
		Assert.Equal("Boss battles 101/100", Label("TournamentQuestCell#0", "QuestContext").text);
		Assert.Equal("500", Label("TournamentQuestCell#0", "RewardAmountText").text);
		// Placing last of 11 users pays 10.
		Assert.Equal(10, TournamentQuestControl.current.lastBattleReward(11, 11)); // last of 11 users
	}

	[Fact]
	public void NoNicknameOrNoServerGivesAPopup()
	{
		// The name is cleared before Start so the game comes up without a nickname.
		Environment.SetEnvironmentVariable("PLAYER_NAME", null);
		StartOnline();
		Run("tap TournamentControl.TournamentStart");
		WaitFor("No nickname");
		Run("tap PopUpControl.OKBtnClicked");
		// Disposing the server stops it, so the next start request fails and the tournament flag
		// stays off.
		Server.Dispose();
		Run("tap TournamentControl.TournamentStart");
		WaitFor("An internet connection is needed.");
		Assert.False(TournamentData.NowTournament);
	}
}
