/*
 * Checks game-wide flows through scripted taps and simulated time. The tests cover the first
 * launch and the tutorial, resuming a stage, switching languages, policy consent, news and chat
 * timing, screenshot input, and catching an edited save. Get fetches a scene component by its type
 * name, and Texts collects the visible label strings under one. DeadHandlers uses reflection to
 * find static delegate fields in the game assembly whose handlers target destroyed objects.
 * Several tests quit and start again so that saved state goes through a real reload.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoreTests : GameTest
{
	/// <summary>
	/// The cast throws if the object found under the type's name is not a T.
	/// </summary>
	static T Get<T>() where T : Component => (T)GameHost.Find(typeof(T).Name);

	// Handlers that static events still hold on destroyed objects.
	static string[] DeadHandlers() => (
		from t in typeof(GameData).Assembly.GetTypes()
		from f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
		where typeof(Delegate).IsAssignableFrom(f.FieldType) && !t.ContainsGenericParameters
		from h in ((Delegate)f.GetValue(null))?.GetInvocationList() ?? new Delegate[0]
		where h.Target is UnityEngine.Object o && o == null
		select t.Name + "." + f.Name + " <- " + h.Method.DeclaringType.Name + "." + h.Method.Name).ToArray();

	/// <summary>
	/// Inactive children are included, and empty labels are dropped, so an unset label cannot fail
	/// the bracket and prefix checks.
	/// </summary>
	static string[] Texts(string type) =>
		GameHost.Find(type).GetComponentsInChildren<Text>(true).Select(t => t.text).Where(t => t != "").ToArray();

	[Fact]
	public void FirstLaunchPlaysTheTutorialTalkThenLogoMusicAndTheFirstEnemy()
	{
		Start();
		var stage = Get<StageControl>();
		var talk = Get<CommunicationControl>();
		Assert.True(Logged("[talk] manager: Welcome hero! Monsters are near."));
		Assert.False(stage.Logo.activeSelf);
		// Stops once the talk panel closes, and never taps more than three times.
		for (int i = 0; i < 3 && talk.TalkPanel.activeSelf; i++)
			Run("tap CommunicationControl.NextBtnClicked");
		Assert.True(Logged("[talk] manager: I will pick up the items they drop."));
		Assert.False(talk.TalkPanel.activeSelf);
		Assert.False(TutorialChat.FirstTimeLoaded);
		Assert.True(stage.Logo.activeSelf && stage.LogoImage_en.activeSelf && !stage.LogoImage_Kr.activeSelf);
		Assert.Contains(GameHost.All("AudioSource").Cast<AudioSource>(), a => a.clip?.name == "BasicBGM" && a.isPlaying);
		// 5.2 s of simulated time runs past the logo, after which stage 1's enemy shows.
		Host.Wait(5.2f);
		Assert.False(stage.Logo.activeSelf);
		Assert.True(stage.EnemyObject.gameObject.activeSelf);
		Assert.Equal("Stage 1", stage.StageText.text);
	}

	[Fact]
	public void LaterLaunchResumesTheSavedStageOrTheNextAfterAKill()
	{
		Start();
		GameData.CurrentStage = 4;
		TutorialChat.FirstTimeLoaded = false;
		Run("quit");
		Start(6f);
		Assert.False(Logged("[talk]"));
		Assert.Equal(4, GameData.CurrentStage);
		// A kill saved before quitting moves the next launch to the following stage: 4 becomes 5.
		GameData.enemyDied = true;
		Run("quit");
		Start(6f);
		Assert.Equal(5, GameData.CurrentStage);
		Assert.Equal("Stage 5", Get<StageControl>().StageText.text);
	}

	[Fact]
	public void LanguageButtonsRereadEveryLabel()
	{
		Start();
		string[] labels = { "LocalizeTextControl", "ADControl", "TimeTravel" };
		// Before any switch, no label has a language prefix; after Korean, every one starts with
		// "[ko] ".
		Assert.All(labels.SelectMany(Texts), t => Assert.DoesNotContain("[", t));
		Run("tap LanguageSelect.LanquageSelectBtnClicked", "tap LanguageSelect.KoreanBtnClicked");
		Assert.All(labels.SelectMany(Texts), t => Assert.StartsWith("[ko] ", t));
		Assert.False(Get<LanguageSelect>().LanguageSelectPanel.activeSelf);
		// A Korean launch shows the tax notice as the fairy panel wakes, and the panel reads on.
		ItemData.AddFairyStone(5);
		Run("quit");
		PopUpControl.current = null; // as in a new process
		Start();
		// The old scene is gone, and no static event still holds a handler on it.
		Assert.Empty(DeadHandlers());
		Assert.True(Logged("[popup]  | [ko] Tax notice"));
		// The stone count of 5 survives the restart, and the fairy panel shows it even though the
		// tax notice popup is open.
		Assert.Equal("5", Label("FairyPanelControl", "StoneAmountLabel").text);
		Run("tap LanguageSelect.JapaneseBtnClicked");
		Assert.All(labels.SelectMany(Texts), t => Assert.StartsWith("[ja] ", t));
		Assert.Equal(LocalizedString.Language.Japaness, LocalizedString.currentLanguage);
		Run("tap LanguageSelect.EnglishBtnClicked");
		Assert.Equal("Leaderboard", Get<LocalizeTextControl>().LeaderBoard.text);
	}

	[Fact]
	public void PolicyPanelClosesOnlyWhenBothConsentsAreOn()
	{
		Start();
		var policy = Get<PolicyControl>();
		Run("tap PolicyControl.closeBtn", "tap PolicyControl.ShowPolicy");
		Assert.True(policy.PolicyObject.activeSelf);
		// Consent to one document alone keeps the panel open; it closes only once both flags are
		// true.
		Run("tap PolicyControl.policy true", "tap PolicyControl.privacy false");
		Assert.True(policy.PolicyObject.activeSelf);
		Run("tap PolicyControl.privacy true");
		Assert.False(policy.PolicyObject.activeSelf);
		Assert.True(GameData.policyok && GameData.privacyok);
	}

	[Fact]
	public void NewsAndChatBubblesShowTheirTextsForTheirTimeThenHide()
	{
		Start();
		var news = Get<NewsControl>();
		var chat = Get<ChatControl>();
		Assert.False(news.Notification.activeSelf);
		NewsControl.NewsFire(NewsControl.val(NewsControl.NewsText.thankFairyA));
		NomalTalk.HeroDie();
		NomalTalk.BackIsFull();
		// All three are visible together at first: the news and the hero bubble, with the manager
		// bubble queued behind.
		Assert.True(news.Notification.activeSelf);
		Assert.Equal("The fairies thank you!", news.Dailynews.text);
		Assert.True(chat.HeroBubble.activeSelf && !chat.ManagerBubble.activeSelf);
		// Each bubble lasts about 3 s: the hero's is gone by 3.1 s, and the manager's by 6.1 s.
		// The news is still up at 6.1 s and hidden by 14.1 s.
		Host.Wait(3.1f);
		Assert.True(!chat.HeroBubble.activeSelf && chat.ManagerBubble.activeSelf);
		Assert.True(Logged("[chat] manager:"));
		Host.Wait(3f);
		Assert.False(chat.ManagerBubble.activeSelf);
		Assert.True(news.Notification.activeSelf);
		Host.Wait(8f);
		Assert.False(news.Notification.activeSelf);
	}

	[Fact]
	public void ScreenshotModeInputSelectsTheScreenData()
	{
		Start();
		Run("tap ScreenshotMode.DataValueChane 3");
		Assert.Equal(3, ScreenshotMode.currentScreen);
		Assert.Equal("SELECTED SCREEN DATA 3", Get<ScreenshotMode>().LogLabel.text);
		// A handler's exception or a missing target is logged and the host plays on.
		Assert.True(Host.Run("tap ScreenshotMode.DataValueChane abc") && Host.Run("show NoSuchPanel"));
		Assert.True(Logged("Exception: FormatException") && Logged("no NoSuchPanel in the scene"));
		Assert.Equal(3, ScreenshotMode.currentScreen);
	}

	[Fact]
	public void EditedMaskedValueInTheSaveMarksTheCheater()
	{
		Start();
		ItemData.AddFairyStone(50);
		Assert.False(SecureControl.isCheating());
		Run("quit");
		string file = Path.Combine(DataDir, "saveData");
		// The save holds the count XOR-ed with this constant, so swapping the text turns 50 into
		// 60 without the matching mask.
		File.WriteAllText(file, File.ReadAllText(file).Replace((50 ^ 305419623).ToString(), (60 ^ 305419623).ToString()));
		Start();
		Assert.True(SecureControl.isCheating());
		// On detection the game marks the cheater, quits, and writes the flag into the save.
		Assert.True(Host.Quitted);
		Assert.Contains("\"cheating\":\"True\"", File.ReadAllText(file));
	}
}
