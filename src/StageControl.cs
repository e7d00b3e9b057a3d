/*
 * Runs the stage cycle: it picks the stage, sets up and spawns the enemy, shows the stage banner,
 * and after a delay starts the hero and the helper. CurrentStageSetting is guarded by stageSetting
 * and GoNextStage by canMove. SetMove resets both flags two seconds after a setup starts, so
 * repeated calls in that window are ignored. The ending, time travel and tournament flows are
 * chains of timed Invoke calls that reset the characters, change the background and then run stage
 * setup again. A tournament counts as active when TournamentData says so or the tournament UI is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageControl : MonoBehaviour {

	public HeroControl heroControl;
	public SlaveControl slaveControl;
	public BackgroundScrollControl backgroundControl;

	public Transform EnemySpawnPoint;
	[HideInInspector]
	public int currentStage;

	public Transform Characters;

	public EnemyControl EnemyObject;

	public GameObject StageShow;
	public Text StageText;
	public Text StageText2;
	public Text StageText3;
	public Text StageText4;

	public GameObject Logo;
	public GameObject LogoImage_Kr;
	public GameObject LogoImage_Jp;
	public GameObject LogoImage_en;
	
	public GameObject LogoSubText;
	public GameObject LogoSubText_en;

	public GameObject LogoEffect;

	public GameObject BossTypoEffect;
	
	public GameObject EndingCredit;
	public Text EndingText;
	
	
	public static StageControl current;

	/// <summary>
	/// Cleared by GoNextStage and TimeTravelEnd and restored by SetMove; Restart, GoNextStage and
	/// TimeTravelEnd act only while it is true.
	/// </summary>
	private bool canMove = true;

	/// <summary>
	/// Set for two seconds after CurrentStageSetting begins; a second call in that time does
	/// nothing.
	/// </summary>
	private bool stageSetting;

	/// <summary>
	/// Logo effect offsets: Korean uses the first, and Japanese and English share the second.
	/// </summary>
	private Vector3 EffectPos_kr = new Vector3(0f,-15f,0f);
	private Vector3 EffectPos_Jp = new Vector3(0f,-151f,0f);

	[HideInInspector]
	public bool NowEnding;
	
	public static event ManagerCostumeChangeDelegate mangerChangeEvent;
	public delegate void ManagerCostumeChangeDelegate();

	public static event TimeTravelEvent timeTravel;
	public delegate void TimeTravelEvent();


	public GameObject TournamentBattleBtn;
	public GameObject TournamentUI;

	public GameObject StageChangeBackground;

	void Awake() {
		current = this;
	}

	void Start () {
		StageShow.SetActive(false);
		StartGame();
	}
	
	void StartGame(){
			
		//처음 시작할때 로고 재생
		if (TutorialChat.FirstTimeLoaded){
			Debug.Log("FirstTime");
			currentStage = GameData.CurrentStage;
			backgroundControl.CurrentWallSetting();
			EnemyObject.Setting(currentStage);

			CommunicationControl.TalkingStart(TextParser.GetTalkItem(TextParser.tutorialTalkFile,TutorialChat.FirstTimeLoad_key),false, FirstTimeGameStart);
		}else{
			currentStage = GameData.CurrentStage;

			// A stage cleared before the scene loaded counts here, so a saved stage 14 with
			// enemyDied set starts at 15.
			if (GameData.enemyDied){
				currentStage++;
				GameData.CurrentStage = currentStage;
			}
			
			backgroundControl.CurrentWallSetting();
			CurrentStageSetting();
		}
	}
	
	void FirstTimeGameStart(){
		Logo.SetActive(true);
		SetLocalizeLogo();
		Invoke ("ShakeLogo", 0.5f);
		TutorialChat.FirstTimeLoaded = false;
		SoundControl.BasicBGM();
		Invoke ("DeactiveLogo", 5f);
	}

	void SetLocalizeLogo(){
		if (LocalizedString.currentLanguage == LocalizedString.Language.Korean){
			LogoImage_Kr.SetActive(true);
			LogoImage_Jp.SetActive(false);
			LogoImage_en.SetActive(false);

			LogoSubText.SetActive(true);
			LogoSubText_en.SetActive(false);

			LogoEffect.transform.localPosition = EffectPos_kr;
		}
		
		if (LocalizedString.currentLanguage == LocalizedString.Language.Japaness){

			LogoImage_Kr.SetActive(false);
			LogoImage_Jp.SetActive(true);
			LogoImage_en.SetActive(false);
			
			LogoSubText.SetActive(false);
			LogoSubText_en.SetActive(false);

			LogoEffect.transform.localPosition = EffectPos_Jp;
		}

		if (LocalizedString.currentLanguage == LocalizedString.Language.English){
			LogoImage_Kr.SetActive(false);
			LogoImage_Jp.SetActive(false);
			LogoImage_en.SetActive(true);
			
			LogoSubText.SetActive(false);
			LogoSubText_en.SetActive(true);

			LogoEffect.transform.localPosition = EffectPos_Jp;
		}
	}

	void ShakeLogo(){
		LogoEffect.SetActive(true);
		SoundControl.Explosion1();
		SoundControl.BasicBGM();
		//로고 흔들림
		iTween.ShakePosition(Logo, iTween.Hash("y", 0.1f, "time", 0.3f));
	}

	void DeactiveLogo(){
		EnemySpawn();
		Logo.SetActive(false);
	}

	void Update () {

	}

	public void HeroDieMove(){
		backgroundControl.StageChangeAction();
		Invoke ("Restart", 2f);
	}

	void Restart(){
		if (canMove) {
			currentStage = GameData.CurrentStage;
			// Rolls back to the first stage of the current block of ten: 27 gives 26 - 6 + 1 = 21,
			// 30 gives 29 - 9 + 1 = 21, and 21 stays 21.
			int restartStage = currentStage-1 - (currentStage-1) % 10 + 1;
			Debug.Log ("back : " + restartStage);
			GameData.CurrentStage = restartStage;

			CurrentStageSetting();
		}
	}




	void EnemySpawn(){
		EnemyObject.ActiveEnemy();
		EnemyObject.transform.position = EnemySpawnPoint.position;
		EnemyObject.gameObject.SetActive(true);
		// The background starts scrolling after 1 s and the hero and helper start after 1.5 s.
		Invoke("HeroMove",1.5f);
		Invoke ("moveBackground", 1f);



		// Tournament stages show "Boss N" and start the tournament timer; normal boss stages show
		// the boss effect for 3 s instead of the banner.
		if (NowTournament()) {

			int stage = TournamentData.TournamentStage;
			string stageText = "Boss "+stage;
			StageText.text = stageText;
			StageText2.text = stageText;

			StageShow.SetActive (true);
			Invoke ("StageShowOff", 1.6f);

			SoundControl.BossBGM();

			TournamentTimer.current.StartTimer();
		} else {
			int stage = GameData.CurrentStage;
			string stageText = "Stage "+stage;

			if (!EnemyObject.isBoss){
				SoundControl.BasicBGM();
				StageText.text = stageText;
				StageText2.text = stageText;

				StageShow.SetActive (true);
				Invoke ("StageShowOff", 1.6f);

				BSAnalytics.StageTracking();



			}else{
				BossTypoEffect.SetActive(true);
				Invoke("deactiveBossTypo", 3f);
				SoundControl.BossBGM();
			}
		}
	}

	void deactiveBossTypo(){
		BossTypoEffect.SetActive(false);
	}

	void SetStageText(int stage){

		// Stage 0, passed during tournaments, hides the secondary banner texts.
		if (stage == 0){
			//스테이지가 0일때는 TEXT 하나만 표시
			StageText3.gameObject.SetActive(false);
			StageText4.gameObject.SetActive(false);
		}else{
			StageText3.gameObject.SetActive(true);
			StageText4.gameObject.SetActive(true);

		}

		string stageText = "Stage "+stage;
		StageText3.text = stageText;
		StageText4.text = stageText;

	}

	public bool NowTournament(){
		if (TournamentData.NowTournament || TournamentUI.activeInHierarchy){
			return true;
		}else{
			return false;
		}
	}
	
	public void CurrentStageSetting(){
		if (!stageSetting) {
			stageSetting = true;
			Invoke ("SetMove", 2f);

			if (NowTournament()){
				currentStage = TournamentData.TournamentStage;
				// Tournament enemies are set up from ten times the tournament stage, so tournament
				// stage 3 uses enemy stage 30.
				EnemyObject.Setting(currentStage*10);
				EnemySpawn();
				SetStageText(0);
			}else{
				currentStage = GameData.CurrentStage;


				// The boss battle button appears only past stage 10 with time travel time left;
				// when isCheating returns true the button keeps its previous state.
				if (!SecureControl.isCheating() ){
					if (currentStage>10 && TimeStoneData.TimeTravelTime >0){
						TutorialChat.BossbattleExplain1();
						TournamentBattleBtn.SetActive(true);

						PurchaseEvent.addedBossticketGo = true;
					}else{
						TournamentBattleBtn.SetActive(false);
					}
				}

				EnemyObject.Setting(currentStage);
				EnemySpawn();
				SetStageText(currentStage);
				GameCenterControl.ReportScore(currentStage);
				ChatControl.ChatFire(currentStage);
			}
			//ManagerCostume Changed Event
			Invoke ("mangerChangeEventFire", 5f);

			if (currentStage == 1) {
				BSAnalytics.StageTracking();
			} else if (currentStage %10 == 0) {
				BSAnalytics.StageTracking();
			}
		}
	}

	void mangerChangeEventFire(){
		if (mangerChangeEvent != null) {
			// A changeCount of 1 adds a first-change chat before the listeners run; with no
			// subscribers nothing happens.
			if (ManagerCostumeData.changeCount == 1) {
				ChatControl.FirstTimeManagerCostumeChange();
			}
			mangerChangeEvent();
		}
	}

	void StageShowOff() {
		StageShow.gameObject.SetActive(false);
	}

	void moveBackground() {
		backgroundControl.ScrollBackground ();
		Debug.Log ("Move Background");
	}

	void HeroMove() {
		if (!TournamentControl.NowTournamentEnd) {
			heroControl.FindNewEnemyAndAttack ();
			slaveControl.findEnemy ();
		}
	}

	public void GoNextStage() {

		// Outside a tournament the saved stage becomes currentStage + 1 before setup reads it
		// back, so 14 becomes 15.
		if (canMove) {
			if (NowTournament()){
				currentStage = TournamentData.TournamentStage;
			}else{
				GameData.CurrentStage = currentStage+1;

			}
			CurrentStageSetting();
		}
		// canMove stays false until SetMove runs, so a second call within two seconds does not
		// advance again.
		canMove = false;
	}

	void SetMove() {
		stageSetting = false;
		canMove = true;
	}





	/// <summary>
	/// The ending chain is tutorial text, the logo, credits after 5 s, more tutorial text after 15
	/// s and a background change; NowEnding is cleared 3 s later, which lets AllItemGet proceed
	/// again.
	/// </summary>
	public void EndingFire(){
		//시스템 처리.
		NowEnding = true;

		TutorialChat.Ending1(EndingEffect);
	}

	void EndingEffect(){
		Logo.SetActive(true);
		SetLocalizeLogo();
		Invoke ("ShakeLogo", 0.5f);
		SoundControl.BasicBGM();
		Invoke ("DeactiveEnding", 5f);
	}



	void DeactiveEnding(){
		Logo.SetActive(false);

		EndingCredit.SetActive(true);
		EndingText.text = LocalizedString.val(LocalizedString.TextKey.EndingCredit);
		//크레딧
		Invoke("GoOn", 15f);
	}

	void GoOn(){
		EndingCredit.SetActive(false);
		TutorialChat.Ending2(NewStart);
	}

	void NewStart(){
		backgroundControl.StageChange();
		Invoke("slaveMove",3f);
	}

	void slaveMove(){
		NowEnding = false;
	}


	/// <summary>
	/// Time travel starts the background transition, stops the characters at 0.5 s and reloads the
	/// stage at 1.5 s; TimeTravelEnd then reruns stage setup 1.5 s later.
	/// </summary>
	public static void TimeTravel () {
		current.backgroundControl.StageChangeAction();
		
		current.Invoke("ResetCharacter",0.5f);
		current.Invoke("ResetStage",1.5f);
	}
	
	void ResetCharacter(){
		current.slaveControl.StopAction();
		current.heroControl.StopHero();
		current.EnemyObject.StopEnemy();
		FariyEffectControl.current.Deactive();
	}

	void ResetStage(){
		currentStage = GameData.CurrentStage;
		backgroundControl.CurrentWallSetting();
		heroControl.ResetHero();
		
		string stageText = "Stage "+currentStage;
		StageText.text = stageText;
		StageText2.text = stageText;
		
		StageText3.text = stageText;
		StageText4.text = stageText;
		
		// timeTravel listeners run after the stage texts are updated.
		if (timeTravel != null){
			timeTravel();
		}

		Invoke("TimeTravelEnd",1.5f);
		//게임 컨티뉴
	}

	void ResetHero () {
		currentStage = GameData.CurrentStage;
		backgroundControl.CurrentWallSetting();
		heroControl.ResetHero();
		
		string stageText = "Stage "+currentStage;
		StageText.text = stageText;
		StageText2.text = stageText;
		
		StageText3.text = stageText;
		StageText4.text = stageText;

		if (timeTravel != null){
			timeTravel();
		}
		
		Invoke("TimeTravelEnd",1.5f);
		//게임 컨티뉴
		
	}

	void TimeTravelEnd(){
		// Setup runs only if canMove is true, which means no stage change has happened since the
		// last SetMove.
		if (canMove) {
			CurrentStageSetting ();
		}
		canMove = false;
	}


	//tournament Surround
	public static void startTournament(){
		// Unlike time travel, the characters reset immediately; the tournament background switches
		// at 1.3 s and the hero resets at 1.5 s.
		TournamentData.NowTournament = true;

		current.backgroundControl.StageChangeAction();
		
		current.ResetCharacter();
		current.Invoke("changeBackground",1.3f);
		
		current.Invoke("HeroResetAndStartTournament",1.5f);
	}

	void HeroResetAndStartTournament(){
		heroControl.ResetHero();
	}
	public void tournamentStartBtnClicked(){
		TournamentData.NowBossBattle = true;
		// Stage setup for the boss battle runs 1.5 s after the explanation ends, through the
		// canMove check in TimeTravelEnd.
		TutorialChat.BossbattleExplain2(()=>{Invoke("TimeTravelEnd",1.5f);});

	}


	void HeroReset(){
		heroControl.ResetHero();
		// Polls every 0.1 s from 2.5 s until the stage-change background is inactive, then sets up
		// the stage once.
		current.InvokeRepeating("TournamentEndStageSetting", 2.5f, 0.1f);
	}

	void changeBackground(){
		backgroundControl.ChangeTournamentBackground();
	}

	//tournament End
	public static void EndTournament(){
		current.backgroundControl.StageChangeAction();
		
		TournamentTimer.current.ShowTimerText(false);

		Debug.Log ("enemyDied : " + GameData.enemyDied);
		// A boss defeated in the tournament advances the normal stage by one before the reset.
		if (GameData.enemyDied){
			GameData.CurrentStage++;
		}
		current.ResetCharacter();
		current.HeroReset();
		current.Invoke("TournamentEndEvent",1.4f);
	}

	void TournamentEndStageSetting(){
		if (!StageChangeBackground.activeInHierarchy){
			CancelInvoke("TournamentEndStageSetting");
			CurrentStageSetting();
		}
	}

	public void TournamentEndEvent() {
		TournamentData.NowTournament = false;
		TournamentControl.NowTournamentEnd = false;
		

		
		backgroundControl.CurrentWallSetting();

		// Restores the hero HP saved in TournamentData.
		HeroControl.current.currentHp = TournamentData.HeroTempHp;

		TutorialChat.BossbattleExplain3(null);

		// Offers the extra boss ticket event half the time.
		if (ChanceCalculate.Chance(50f)){
			PurchaseEvent.current.ShowEvent(PurchaseEvent.EventSort.addedBossticket);
		}
	}

}
