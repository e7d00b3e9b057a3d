/*
 * Drives the helper character that walks to dropped items and carries them to the bag. Two trip
 * modes share targetObject and tick: nowMove walks to the nearest item, and nowRun runs to a
 * queued item, the fairy or the side spot. Update ends a trip on arrival within 0.1 units or after
 * a tick limit. findEnemy starts a repeating getClosestItem scan. When no items remain and the
 * enemy is inactive or the hero has died, AllItemGet chooses between a revive, the tournament end,
 * the ending, a fairy visit or the next stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlaveControl : MoveControl {
	
	private Animator anim;
	private bool nowMove;
	private bool nowRun;

	/// <summary>
	/// The bag position with z lowered by one, read once in Start and used as the destination of
	/// each collected item.
	/// </summary>
	private Vector3 bagPos;
	public Transform bag;

	public BackgroundScrollControl backgroundScrollControl;
	public StageControl stageControl;

	public Transform SlaveSide;
	[HideInInspector]
	public Queue<ItemThrow> touchedItemQueue = new Queue<ItemThrow>();

	private EnemyControl enemyControl;
	private ItemThrow touchedItem;
	
	public HeroControl heroControl;
	
	public FariyEffectControl FairyEffect;
	
	public static SlaveControl current;

	/// <summary>
	/// Frames counted since the last Move or Run; a trip is ended after 1000 frames walking or 80
	/// running even if the target is not reached.
	/// </summary>
	private int tick;
	/// <summary>
	/// True while a fairy visit is in progress; it blocks a second visit and makes the arriving run
	/// trigger the catch.
	/// </summary>
	private bool GetFairy;
	
	public override void Awake() {
		base.Awake();
		anim = gameObject.GetComponent<Animator>();
		current = this;
	}
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
		ThisTransform = transform;
		bagPos = bag.position;
		bagPos.z--;

		speed = 0f;
		MoveToSlaveSide ();

	}
	
	void MoveToSlaveSide(){
		targetObject = SlaveSide;
		Run (true);
		nowRun = true;
	}

	public void findEnemy(){
		// The enemy is found by tag once and cached for later calls.
		if (enemyControl == null) {
			GameObject enemy = GameObject.FindGameObjectWithTag ("Enemy");
			enemyControl = enemy.GetComponent<EnemyControl> ();
		}
		if (enemyControl.gameObject.activeInHierarchy) {
			// The scan interval is 1 / AddedSlaveSpeed seconds, so a factor of 2 scans every 0.5
			// s; balance mode uses a fixed 0.1 s.
			float inttrval = 1f * (1f/GameData.AddedSlaveSpeed);
			if (GameControl.balanceMode){
				Debug.LogWarning("Balance Test");
				InvokeRepeating ("getClosestItem", 0f, 0.1f);
			}else{
				InvokeRepeating ("getClosestItem", 0f, inttrval);
			}
		}
	}
	
	protected override void Update () {
		
		base.Update();
		
		anim.SetFloat ("Move", speed);

		// Walking stops while the bag is full; ItemFullEventGo also zeroes the speed.
		if (nowMove && !BagControl.BagIsFull && targetObject != null) {
			tick++;
			float targetPointX = transform.position.x - targetObject.position.x;
			float targetPointY = transform.position.y - targetObject.position.y;
			
			if ((targetPointX > -0.1f && targetPointX < 0.1f && targetPointY > -0.1f && targetPointY < 0.1f) || tick > 1000 ) {
				nowMove = false;
				Move (false);
				ItemGet (false);
			}
			
		}
		
		
		if (nowRun && targetObject != null) {
			tick++;
			float targetPointX = transform.position.x - targetObject.position.x;
			float targetPointY = transform.position.y - targetObject.position.y;
			if ((targetPointX > -0.1f && targetPointX < 0.1f && targetPointY > -0.1f && targetPointY < 0.1f)|| tick > 80) {
				nowRun = false;
				Run(false);
				// A finished run collects its item with run set to true, then RunToItem chains
				// straight to the next queued item.
				ItemGet(true);
				RunToItem();
				// After a run to the fairy, the catch plays and GetFairyEnd follows one second
				// later.
				if (GetFairy){
					FariyEffectControl.Catch();
					Invoke("GetFairyEnd",1f);
				}
			}
		}
		
	}

	void ItemGet(bool run){
		if (touchedItem != null && touchedItem.gameObject.activeInHierarchy) {
			SoundControl.ItemGet();
			touchedItem.ItemGet (bagPos, run);
		}
	}

	void Move(bool move) {
		tick = 0;
		speed = 0.3f;
		moveCharacter = move;
		if (move) {
			speed = 0.3f * GameData.AddedSlaveSpeed;
			if (GameControl.balanceMode){
				Debug.LogWarning("Balance Test");
				speed = 25f;
			}
		}else {
			speed = 0f;
		}
	}

	public void ActSlave(string animName){
		anim.SetTrigger (animName);
	}


	void getClosestItem() {
		// The scan acts only when idle with room in the bag, so it does not redirect a trip
		// already under way.
		if (!BagControl.BagIsFull && !nowRun && !nowMove) {
			GameObject[] items = GameObject.FindGameObjectsWithTag ("Item");
			if (items != null) {
				if (items.Length == 0) {
					if (!enemyControl.gameObject.activeInHierarchy) {
						//stop .. no enemy
						AllItemGet();
					} else if (heroControl.Die) {
						AllItemGet();
					}
				} else {
					float sqrDistanceToCenter = float.PositiveInfinity;
					Transform center = null;
					foreach (GameObject item in items) {
						Vector3 centerToPosition = item.transform.position;
						float dist = (centerToPosition - ThisTransform.position).sqrMagnitude;
						// Only items within a squared distance of 15 (about 3.87 units) count, and
						// the nearest wins; if none is that close, targetObject becomes null and
						// nothing moves.
						if (dist < 15f && dist < sqrDistanceToCenter) {
							sqrDistanceToCenter = dist;
							center = item.transform;
						}
					}

					targetObject = center;

					if (targetObject != null){
						touchedItem = targetObject.gameObject.GetComponent<ItemThrow>();
						nowMove = true;
						Move (true);

						// An item whose canTouch is false turns the walk into a run.
						if (!touchedItem.canTouch){
							nowMove = false;
							Move (false);
							nowRun = true;
							Run(true);

							Debug.Log ("touchedItem");
						}
					}
				}
			} else {
				MoveToSlaveSide ();
			}
		}
	}

	public void RunToItem(){
		nowMove = false;
		// Queued items are served one at a time, and a run already in progress is left alone.
		if (!nowRun && touchedItemQueue.Count > 0){
			nowRun = true;
			touchedItem = touchedItemQueue.Dequeue();
			targetObject = touchedItem.transform;
			Run(true);
		}
	}
	
	void Run(bool run){
		tick = 0;
		moveCharacter = run;
		if (run) {
			// Running is five times the walking speed, both scaled by AddedSlaveSpeed: a factor of
			// 2 gives 3 for running and 0.6 for walking.
			speed = 1.5f * GameData.AddedSlaveSpeed;
			if (GameControl.balanceMode){
				Debug.LogWarning("Balance");
				speed = 15f;
			}
		}else {
			speed = 0f;
		}
	}


	void AllItemGet(){
		if (heroControl.Die) {
			if(TournamentData.NowTournament){
				//토너먼트 끝났을 때.
				CancelInvoke("getClosestItem");
				TournamentControl.TournamentEnd();
			}else{
				CancelInvoke("getClosestItem");
				Invoke("HeroRevive",1f);
			}
		} else {

			int stage = GameData.CurrentStage;

			// Stage 1000 starts the ending once; while NowEnding is set the stage does not
			// advance.
			if (stage == 1000 && !TutorialChat.EndingShowed && !stageControl.NowEnding){
				stageControl.EndingFire();
			}else{
				if (stageControl.NowEnding){
					return;
				}
				//다음 스테이지 준비
				if (stage % 10 == 0 && stage % 100 != 0) {
					//페어리 등장.
					if (!heroControl.Die && !GetFairy){
						GetFairy = true;

						if (stage == 10){
							TutorialChat.FairyReward1(() => movetoFairy());
						}else{
							movetoFairy();
						}
					}
				} else {
					AllitemAction();
				}
			}
		}
	}

	void GetFairyEnd(){
		GameData.FairyCount++;
		// Sets the flag that StageControl reads at start to advance a stage already cleared.
		GameData.enemyDied = true;
		Invoke("AllitemAction",0.5f);
	}

	void movetoFairy(){
		targetObject = FairyEffect.transform;
		Run(true);
		nowRun = true;
	}

	public void AllitemAction(){
		GetFairy = false;
		targetObject = SlaveSide;
		
		if (heroControl.Die){
			CancelInvoke("getClosestItem");
			Invoke("HeroRevive",1f);
		}else{
			// The stage does not advance during a tournament or a time stone travel event.
			if (targetObject != null && !TournamentData.NowTournament){
				//타임스톤 여행 중이 아닐 때
				if (!TimeStoneData.NowTimeTrevelEvent){
					stageControl.GoNextStage();
					CancelInvoke("getClosestItem");
					// Two seconds after the stage change, MoveToHero sends the helper back and
					// restarts the scan.
					Invoke ("MoveToHero", 2f);
				}
			}else{
				Debug.Log ("taget null");
			}
		}
	}

	public void goToNextTournamentStage(){
		stageControl.GoNextStage();
		
		Invoke ("MoveToSlaveSide", 1f);
		Invoke ("MoveToSlaveSide", 3f);
		Invoke ("MoveToSlaveSide", 5f);
	}


	void HeroRevive(){
		heroControl.Revive();
		Invoke("MoveToHero",1.1f);
	}

	void MoveToHero(){
		MoveToSlaveSide();
		findEnemy();
	}

	/// <summary>
	/// The bag-full handler is attached only while this object is enabled, and OnDisable removes
	/// it.
	/// </summary>
	void OnEnable(){
		BagControl.bagIsFullEvent += ItemFullEventGo;
	}

	void OnDisable(){
		BagControl.bagIsFullEvent -= ItemFullEventGo;
	}
	
	public void ItemFullEventGo() {
		NomalTalk.BackIsFull();
		
		if (nowMove) {
			nowMove = false;
			moveCharacter = false;
			speed = 0f;
		}
	}

	/// <summary>
	/// Stops the scan and both trip modes, then snaps the helper to the side spot; StageControl
	/// calls this when resetting characters.
	/// </summary>
	public void StopAction(){
		CancelInvoke ("getClosestItem");
		Run (false);
		Move (false);

		//초기 위치로
		ThisTransform.position = SlaveSide.position;
	}
}
