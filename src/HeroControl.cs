/*
 * Drives the player hero: it rebuilds combat stats, walks the hero to a target, runs a repeating
 * attack against the current enemy, and regenerates HP. SetHeroStatus is the central
 * recalculation. It combines game data, pets, accessories, equipment, and the berserk and
 * fairy-bless flags in a fixed order. Many event handlers subscribed in OnEnable call it, as do
 * the berserk and bless toggles. Update switches from walking to battle once the hero reaches the
 * target. From there StopAndAttackCharcter reschedules itself with Invoke until the enemy dies.
 * FindEnemy must have cached Enemy first, since the attack path uses it without a null check.
 */
using UnityEngine;

public class HeroControl : HeroHitControl
{
    private Animator anim;
    private AnimatorStateInfo animState;
    /// <summary>
    /// setHeroType fills renderer i from sprite set entry i, except renderers 6 and 7, which take
    /// entries 5 and 6. With eight renderers, entries 5 and 6 are each used twice and the set needs
    /// at least seven sprites.
    /// </summary>
    public SpriteRenderer[] HeroSprites;
    [HideInInspector]
    public bool BattleStart;
    private EnemyControl Enemy;


    private EquipData.EquipType heroType;
    public GameObject BerserkEffect;
    public GameObject HealEffect;
    /// <summary>
    /// Set true once the hero reaches the target, so Update starts the attack loop only once per
    /// approach.
    /// </summary>
    [HideInInspector]
    public int RecoverPerSecAmount;

    [HideInInspector]
    public int heroLv;

    public BoxCollider2D swordCollder;
    public Transform DamagePosition;

    #region SerializeField
    private long _AttackPoint;
    /// <summary>
    /// Each assignment rewrites HeroDamageLabel from the localized HeroStatus format, with attack
    /// grouped by thousands (1234567 becomes "1,234,567") and the current critical rate.
    /// </summary>
    public long AttackPoint
    {
        get
        {
            return _AttackPoint;
        }
        set
        {
            _AttackPoint = value;
            if (HeroDamageLabel != null)
            {
                string getText = UpgradeText.GetUpgradeText(UpgradeText.UpgradeTextSort.HeroStatus);
                HeroDamageLabel.text = string.Format(getText, string.Format("{0:#,##0}", _AttackPoint ), CriticalRate.ToString());
            }

        }
    }
    public UnityEngine.UI.Text HeroDamageLabel;

    /// <summary>
    /// Delay between attack repeats, also passed to Enemy.Hit. The AttackSpeed setter recomputes it
    /// as 0.767 divided by speed, so a speed of 2 gives about 0.38 seconds. Under float rules a
    /// speed of 0 gives an infinite delay.
    /// </summary>
    private float animOriginalSpeed = 0.767f;
    private float _AttackSpeed;
    public float AttackSpeed
    {
        get
        {
            return _AttackSpeed;
        }
        set
        {
            _AttackSpeed = value;
            animOriginalSpeed = 0.767f / _AttackSpeed;
        }
    }

    [HideInInspector]
    public float criticalDmg = 1f;
    private float _CriticalRate;
    public float CriticalRate
    {
        get
        {
            return _CriticalRate;
        }

        set
        {
            // Stored rounded to one decimal, so 12.34 becomes 12.3; every later read and label
            // update uses the rounded value.
            _CriticalRate = (float)System.Math.Round(value, 1);
            if (HeroDamageLabel != null)
            {
                string getText = UpgradeText.GetUpgradeText( UpgradeText.UpgradeTextSort.HeroStatus);
                HeroDamageLabel.text = string.Format(getText, string.Format("{0:#,##0}", _AttackPoint), _CriticalRate.ToString());
            }
        }
    }

    #endregion

    public GameObject DarkWarriorEffect;


    /// <summary>
    /// Listeners get the current attacking state each time NowAttack is written and also each time
    /// it is read.
    /// </summary>
    public delegate void AttackEvent(bool nowAttack);
    public static event AttackEvent nowAttackEvent;


    /// <summary>
    /// Points to the most recently awakened hero instance.
    /// </summary>
    public static HeroControl current;



    public override void Awake()
    {
        base.Awake();
        anim = gameObject.GetComponent<Animator>();

        current = this;
    }

    private bool _NowAttack;
    /// <summary>
    /// Reading this property also raises nowAttackEvent, so polling the value notifies listeners
    /// too.
    /// </summary>
    [HideInInspector]
    public bool NowAttack
    {
        get
        {
            if (nowAttackEvent != null)
            {
                nowAttackEvent(_NowAttack);
            }
            return _NowAttack;
        }
        set
        {
            _NowAttack = value;

            if (nowAttackEvent != null)
            {
                nowAttackEvent(_NowAttack);
            }
        }
    }

    protected override void Start()
    {
        base.Start();

        // heroBasePos is captured once here; Reposition and StopHero move the hero back to it.
        ThisTransform = transform;
        heroBasePos = ThisTransform.position;


        swordCollder.enabled = false;
        // setHeroType ends by calling SetHeroStatus, so HP and the other stats are computed before
        // SetHeroHpMax runs.
        setHeroType();
        SetHeroHpMax();

        // Regeneration first runs 3 seconds after Start and then once every second.
        InvokeRepeating("RecoverHpPerSec", 3, 1.0f);
    }



    private void FindEnemy()
    {
        // Enemy and target are looked up by tag only while their cached references are null, so
        // the first tagged objects found stay in use until cleared.
        if (Enemy == null)
        {
            GameObject enemyOb = GameObject.FindGameObjectWithTag("Enemy");
            Enemy = enemyOb.GetComponent<EnemyControl>();
        }

        if (targetObject == null)
        {
            targetObject = GameObject.FindGameObjectWithTag("Target").transform;
        }

        if (Enemy != null)
        {
            Enemy.calculateDropChance();
        }
    }

    public void FindNewEnemyAndAttack()
    {
        // BattleStart is reset so that Update compares positions again and begins attacking when
        // the target is reached.
        FindEnemy();
        MoveToTarget();
        BattleStart = false;
    }

    protected override void Update()
    {

        base.Update();

        if (!BattleStart && targetObject != null)
        {
            // Positions are compared in truncated hundredths, with a 0.1 lead on the hero. For
            // example, hero x 3.95 becomes 405 and target x 4.0 becomes 400, so the battle starts.
            if ((int)(((ThisTransform.position.x + 0.1f) * 100)) >= (int)(targetObject.position.x * 100))
            {
                BattleStart = true;
                StopAndAttackCharcter();
            }
        }


    }

    public void MoveToTarget()
    {
        swordCollder.enabled = false;
        moveCharacter = true;
        ActHero("Walk");
    }

    public void StopAndAttackCharcter()
    {

        if (!Die)
        {

            NowAttack = true;

            // && binds tighter than ||, so the delayed collider enable happens when the collider
            // is off and the bag has room, or during any tournament.
            if (!swordCollder.enabled && !BagControl.BagIsFull || TournamentData.NowTournament)
            {
                Invoke("swordEnable", 0.2f);
            }

            // Recomputes stats when attack or speed is still below 1, as it is before
            // SetHeroStatus has run.
            if (AttackPoint < 1 || AttackSpeed < 1)
            {
                SetHeroStatus();
            }




            moveCharacter = false;
            // With a full bag outside a tournament, the hero idles instead of striking, yet the
            // loop below still reschedules while the enemy lives.
            if (!BagControl.BagIsFull || TournamentData.NowTournament)
            {
                swordCollder.enabled = true;
                anim.speed = AttackSpeed;
                AttactAction();

                bool isCritical = false;
                long hitDmg = AttackPoint;



                //오버플로우 방지

				if( AttackPoint > 1700000000)
				{
					// Example: attack 2,000,000,000 scales to 200, the roll gives 160 to 239, and
					// the damage returned is that roll times 10,000,000, always a multiple of ten
					// million.
					float powMul = 0.0000001f;

					int calculateDmg = (int)((float)hitDmg * powMul);
					
					int random1 = Random.Range ((int)(calculateDmg * 0.8f), (int)(calculateDmg * 1.2f));
					
					hitDmg = random1* 10000000L;
				}
				else{
					// The integer Random.Range excludes its upper bound, so attack 100 yields 80
					// to 119.
					hitDmg = Random.Range ((int)(AttackPoint * 0.8f), (int)(AttackPoint * 1.2f));
				}

               

                // A critical hit replaces the rolled damage rather than scaling it.
                if (ChanceCalculate.Chance(CriticalRate))
                {

                    // The float range includes both ends. With criticalDmg 1.2 the multiplier
                    // falls between 1.8 and 3.6, so attack 1000 gives 1800 to 3600.
                    float criDmg = Random.Range(1.5f * criticalDmg, 3f*criticalDmg);
                    hitDmg =(long)(AttackPoint * criDmg);
                    isCritical = true;
                }

				                

                Enemy.Hit(hitDmg , animOriginalSpeed);
                DamageTextPool.current.ShowDamageText(hitDmg, isCritical, NowBless, DamagePosition);
            }
            else
            {
                anim.speed = 1f;
                ActHero("Idle");
                swordCollder.enabled = false;

            }

            // The loop continues at the animOriginalSpeed interval until the enemy reports death,
            // then the attacking flag and animation speed are restored.
            if (!Enemy.nowDie)
            {
                Invoke("StopAndAttackCharcter", animOriginalSpeed);
            }
            else
            {
                NowAttack = false;
                anim.speed = 1f;
            }

        }
    }


    private void swordEnable()
    {
        // Called through Invoke 0.2 seconds after a swing starts.
        swordCollder.enabled = true;
    }

    private void AttactAction()
    {
        // The integer range 0 to 3 yields 0, 1 or 2, mapped to Attack2, Attack1 and Attack3; no
        // trigger is set once the enemy is dead.
        int randomAttackType = Random.Range(0, 3);
        string animName = string.Empty;
        if (randomAttackType == 1)
        {
            animName = "Attack1";
        }
        else if (randomAttackType == 0)
        {
            animName = "Attack2";
        }
        else if (randomAttackType == 2)
        {
            animName = "Attack3";
        }
        if (!Enemy.nowDie)
        {
            ActHero(animName);
        }
    }




    //hero act

    private string lastAnimName;
    /// <summary>
    /// The previous trigger is reset before the new one is set, so only the latest requested
    /// animation stays pending in the Animator.
    /// </summary>
    public void ActHero(string animName)
    {
        if (!string.IsNullOrEmpty(lastAnimName))
        {
            anim.ResetTrigger(lastAnimName);
        }

        anim.SetTrigger(animName);
        lastAnimName = animName;
    }



    //hero act

    private void setHeroType()
    {
        // Applies the current equipment's look and then its stats. Balance mode forces movement
        // speed to 15 regardless of time-stone data.
        speed = TimeStoneData.AddedSpeed;

        if (GameControl.balanceMode)
        {
            Debug.LogWarning("BalaceTest");
            speed = 15.0f;
        }

        // currentEquip must be set here before SetSword and SetHeroStatus, which reads its power
        // and critical rates.
        currentEquip = EquipData.Instance.getCurrentEquip();
        Sprite[] setSprites = EquipData.Instance.getHeroSprites(currentEquip);
        for (int i = 0; i < HeroSprites.Length; i++)
        {
            SpriteRenderer sprite = HeroSprites[i];
            Sprite setSprite = null;

            if (i == 6)
            {
                setSprite = setSprites[5];
            }
            else if (i == 7)
            {
                setSprite = setSprites[6];
            }
            else
            {
                setSprite = setSprites[i];
            }

            sprite.sprite = setSprite;
        }

        // Each special effect object is active only for its matching equipment, so switching
        // equipment turns off the previous one.
        if (currentEquip == EquipData.EquipType.awakening)
        {
            AwakenEffect.SetActive(true);
        }
        else
        {
            AwakenEffect.SetActive(false);
        }


        if (currentEquip == EquipData.EquipType.darkWarrior)
        {
            DarkWarriorEffect.SetActive(true);
        }
        else
        {
            DarkWarriorEffect.SetActive(false);
        }



        if (currentEquip == EquipData.EquipType.mecaHero)
        {
            MecaEffect.SetActive(true);
        }
        else
        {
            MecaEffect.SetActive(false);
        }


        if (currentEquip == EquipData.EquipType.blueKnight)
        {
            blueKnightEffect.SetActive(true);
        }
        else
        {
            blueKnightEffect.SetActive(false);
        }


        if (currentEquip == EquipData.EquipType.superJelly)
        {
            JellyEffect.SetActive(true);
        }
        else
        {
            JellyEffect.SetActive(false);
        }


        SetSword(currentEquip);

        SetHeroStatus();
    }

    public GameObject EquipEffect;
    private bool nowBerserk;
    public GameObject AwakenEffect;

    public GameObject MecaEffect;

    public GameObject blueKnightEffect;


    private void SetSword(EquipData.EquipType type)
    {
        // The four special swords each replace the plain sword sprite; every other equipment type
        // hides all four and shows the sprite.
        SwordSprite.enabled = true;

        if( type == EquipData.EquipType.superJelly)
        {
            JellySword.SetActive(true);
            heavenSword.SetActive(false);
            ancientSword.SetActive(false);
            futureSword.SetActive(false);
            SwordSprite.enabled = false;
        }
        else if( type== EquipData.EquipType.heavenly)
        {

            JellySword.SetActive(false);
            heavenSword.SetActive(true);
            ancientSword.SetActive(false);
            futureSword.SetActive(false);
            SwordSprite.enabled = false;
        }
        else if( type == EquipData.EquipType.ancient)
        {
            
            JellySword.SetActive(false);
            heavenSword.SetActive(false);
            ancientSword.SetActive(true);
            futureSword.SetActive(false);
            SwordSprite.enabled = false;
        }
        else if(type == EquipData.EquipType.futureFighter)
        {
            
            JellySword.SetActive(false);
            heavenSword.SetActive(false);
            ancientSword.SetActive(false);
            futureSword.SetActive(true);
            SwordSprite.enabled = false;
        }
        else
        {
            JellySword.SetActive(false);
            heavenSword.SetActive(false);
            ancientSword.SetActive(false);
            futureSword.SetActive(false);
            SwordSprite.enabled = true;
        }

    }

    public SpriteRenderer SwordSprite;

    public GameObject JellySword;
    public GameObject JellyEffect;
    public GameObject heavenSword;
    public GameObject ancientSword;
    public GameObject futureSword;

    //hero status
    public void SetHeroStatus()
    {
        // Stats are rebuilt from scratch in order: flat bonuses first, then equipment and
        // percentage multipliers, then berserk and bless. For example, base attack 100 plus
        // accessory 20, times an equipment rate of 1.5, times an accessory 10% gives 198.
        float attackSpeed = GameData.HeroAttackSpeed;
        AttackSpeed = attackSpeed * TimeStoneData.AddedSpeed;
        speed = TimeStoneData.AddedSpeed;
        if (GameControl.balanceMode)
        {
            AttackSpeed = AttackSpeed * 3f;
        }

        //치명 확률
        CriticalRate = GameData.HeroCriticalRate;

        //평타
        long nomalAttackdPoint = GameData.HeroAttackPoint;

        if (PetData.CheckEquipedPet(PetData.PetSort.Knight))
        {
            nomalAttackdPoint += PetData.GetPetEffect(PetData.PetSort.Knight);
        }
        //악세 추가 공격력
        int accAttack = AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.attackPnt);
        nomalAttackdPoint += accAttack;


        // Reset on each call so that the pet and accessory multipliers do not compound across
        // recalculations.
        criticalDmg = 1;
        if (PetData.CheckEquipedPet(PetData.PetSort.Mecanic))
        {
            criticalDmg = PetData.AcualPetEffectPercent(PetData.PetSort.Mecanic);
        }

        int criPer = AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.criticalDmg);
        // An accessory value of 20 multiplies critical damage by 1.2.
        criticalDmg = criticalDmg * (1 + (criPer*0.01f));

        //장착 장비 영향
        AttackPoint = (long)(nomalAttackdPoint * (1 + EquipData.EquipPowerUpRate(currentEquip)));


        //치명타율 상승
        CriticalRate = CriticalRate + EquipData.EquipCriticalUpRate(currentEquip);

        int criticalRatePercent = AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.criticalPer);
        CriticalRate = CriticalRate + criticalRatePercent;

        RecoverPerSecAmount = TimeStoneData.RecoverHpPerSec;

        long hp = GameData.HeroMaxHP;

        if (PetData.CheckEquipedPet(PetData.PetSort.Skiny))
        {
            hp += PetData.GetPetEffect(PetData.PetSort.Skiny);
        }

        if (PetData.CheckEquipedPet(PetData.PetSort.MiniHero))
        {
            float per = PetData.AcualPetEffectPercent(PetData.PetSort.MiniHero);
            // The MiniHero factor applies to attack after equipment but before the accessory
            // percentage, and to HP before accessory HP.
            hp = (long)(hp * per);
            AttackPoint =(long)( AttackPoint * per);
        }

        //악세 추가 체력
        int accHp = AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.hpPnt);
        hp += accHp;
        int accHpPer = AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.hpPer);
        // An accessory percentage of 25 turns 400 HP into 500.
        hp = (long)(hp * (1 + (accHpPer* 0.01f)));

        HP = (long)(hp * TimeStoneData.HpUpSkillPer);


        if (PetData.CheckEquipedPet(PetData.PetSort.FlyingDog))
        {
            // A FlyingDog effect of 20 gives factor 1.2, turning regeneration 10 into 12.
            float a = 1 + (PetData.GetPetEffect(PetData.PetSort.FlyingDog) * 0.01f);
            RecoverPerSecAmount =(int)( RecoverPerSecAmount*a);
        }

        int accRegen = AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.regenPnt);
        RecoverPerSecAmount += accRegen;

        int accRegenRate = AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.regenPer);
        RecoverPerSecAmount = (int)(RecoverPerSecAmount * (1 + (accRegenRate * 0.01f)));

        //공격력
        int accAttackRate = AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.attackPer);
        float attackPer = 1 + (accAttackRate * 0.01f);
        AttackPoint = (long)((AttackPoint) * attackPer);


        //광폭용 효과 증가
        if (nowBerserk)
        {
            int berEfftect = AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.dpEffectIncrease);
            // The accessory value is added as a fraction, so a potion effect of 2 with accessory
            // 10 multiplies attack by 2.1.
            float beserkPower = TimeStoneData.DragonPotionPowerUpEffect + (berEfftect * 0.01f);
            AttackPoint = (long)(AttackPoint * beserkPower);
        }


        //fairy bless
        if (NowBless)
        {
            AttackPoint = (long)(AttackPoint * UpgradeData.FairyBlessEffect);
            HP = (long)(HP * UpgradeData.FairyBlessEffect);
            AttackSpeed = AttackSpeed * UpgradeData.FairyBlessEffect;
            CriticalRate = CriticalRate * UpgradeData.FairyBlessEffect;
        }
        else
        {
            // Healing 0 only clamps currentHp to the new maximum and refreshes the gauge, with no
            // effect or sound.
            HealHero(0);
        }



        // May start blessing, which sets NowBless and re-enters this method to apply the bless
        // multipliers.
        FairyBless();

        if (Enemy != null)
        {
            Enemy.calculateDropChance();
        }
    }

    /// <summary>
    /// The flag is set before recalculating, so SetHeroStatus applies the berserk multiplier;
    /// DeactiveBerserk undoes it after DragonPotionEffectTime.
    /// </summary>
    public void SetBerserker()
    {
        nowBerserk = true;
        SetHeroStatus();
        BerserkEffect.SetActive(true);
        Invoke("DeactiveBerserk", UpgradeData.DragonPotionEffectTime);
    }

    private void DeactiveBerserk()
    {
        nowBerserk = false;
        SetHeroStatus();
        BerserkEffect.SetActive(false);
    }

    public void HealHero(long healAmount)
    {
        // Adds the amount and then clamps to HP; only positive amounts show the heal effect, which
        // is hidden after 1 second.
        currentHp = currentHp + healAmount;
        if ( currentHp > HP)
        {
            currentHp = HP;
        }

        HealGage();

        if (healAmount > 0)
        {
            HealEffect.SetActive(true);
            SoundControl.Heal();
            Invoke("DeactiveHealEffect", 1f);
        }
        
    }

    private void DeactiveHealEffect()
    {
        HealEffect.SetActive(false);
    }


    private void RecoverHpPerSec()
    {
        // Skipped while dead, without regeneration, or at full HP. Example: HP 100, current 95,
        // regeneration 10 gives 105, clamped to 100.
        if (!Die && RecoverPerSecAmount > 0)
        {
            if (currentHp <HP)
            {
                currentHp = currentHp + RecoverPerSecAmount;
                if (currentHp > HP)
                {
                    currentHp = HP;
                }
                HealGage();
            }
        }
    }

    //fairy bless

    private void FairyBlessStart()
    {
        FairyBless();
    }

    private void FairyBless()
    {
        // Requires active bless time, no bless already running, and computed stats (attack above
        // 0). NowBless is set before SetHeroStatus so that its nested FairyBless call stops here.
        if (GameData.NowBlessTime && !NowBless && AttackPoint>0) 
        {
            fairyControl.MoveToHero();

            NowBless = true;
            SetHeroStatus();
            // HP is refilled to the blessed maximum after the multipliers are applied.
            currentHp = HP;
            SetHpGage();
            FairyEffect.SetActive(true);
        }
    }

    private void DeactiveBless()
    {
        // Recalculating without bless makes HealHero(0) clamp HP down to the normal maximum; the
        // fairy effect stays visible for 1.5 seconds while the fairy leaves.
        NowBless = false;
        fairyControl.MoveToOut();
        SetHeroStatus();
        Invoke("FairyFlyAway", 1.5f);
    }

    private void FairyFlyAway()
    {
        FairyEffect.SetActive(false);
    }



    public GameObject FairyEffect;


    private bool NowBless;
    public  FairyControl fairyControl;

    private void OnEnable()
    {
        // Every subscription here has a matching removal in OnDisable, so a disabled hero no
        // longer receives these static events.
        EquipData.EquipUpgradeEvent += EquipUpgrade;
        TimeStoneData.heroSpeedUpEvent += setSpeed;
        GameData.heroAttackUpEvent += SetAttackPoint;
        GameData.heroCriticalRateEvent += SetCriticalRate;
        GameData.heroHpUpEvent += SetHPoint;
        TimeStoneData.hpUpEvent += SetHPoint;

        GageControl.HeroDown += HeroDie;
        GageControl.DieEvent += EnemyDown;

        FairyBlessControl.FairyBlessStart += FairyBlessStart;
        FairyBlessControl.FairyBlessEnd += DeactiveBless;

        TimeStoneData.heroRecoverUpEvent += SetHeroStatus;
        PetControl.petEquiped += SetHeroStatus;

        LanguageSelect.languageChangeEvent += ChangeLanguage;
    }


    private void OnDisable()
    {
        EquipData.EquipUpgradeEvent -= EquipUpgrade;
        TimeStoneData.heroSpeedUpEvent -= setSpeed;
        GameData.heroAttackUpEvent -= SetAttackPoint;
        GameData.heroCriticalRateEvent -= SetCriticalRate;
        GameData.heroHpUpEvent -= SetHPoint;
        TimeStoneData.hpUpEvent -= SetHPoint;

        GageControl.HeroDown -= HeroDie;
        GageControl.DieEvent -= EnemyDown;

        FairyBlessControl.FairyBlessStart -= FairyBlessStart;
        FairyBlessControl.FairyBlessEnd -= DeactiveBless;

        TimeStoneData.heroRecoverUpEvent -= SetHeroStatus;
        PetControl.petEquiped -= SetHeroStatus;

        LanguageSelect.languageChangeEvent -= ChangeLanguage;
    }

    private void ChangeLanguage()
    {
        // Rebuilds the label with the newly selected language's format string.
        string getText = UpgradeText.GetUpgradeText(UpgradeText.UpgradeTextSort.HeroStatus);
        HeroDamageLabel.text = string.Format(getText, string.Format("{0:#,##0}", _AttackPoint), _CriticalRate.ToString());
    }

    private void EquipUpgrade()
    {
        // The upgrade effect shows for 0.9 seconds, and the new look and stats are applied 0.3
        // seconds into it.
        EquipEffect.SetActive(true);
        Invoke("DeactiveEquipEffect", 0.9f);
        Invoke("setHeroType", 0.3f);
    }

    private void DeactiveEquipEffect()
    {
        EquipEffect.SetActive(false);
    }


    //agility
    private void setSpeed()
    {
        // Repeated upgrades cancel the pending switch-off and schedule a new one, so the
        // background effect stays on until 1 second after the latest upgrade.
        SetHeroStatus();
        SoundControl.SpeedUp();
        PowerUpPool.current.GetPooledItem(PowerUpControl.UpSort.Speed, PowerUpEffect.transform);
        if(!PowerUpEffectBack.activeInHierarchy)
        { 
            PowerUpEffectBack.SetActive(true);
            Invoke("PowerEffectOff", 1.0f);
        }
        else
        {
            CancelInvoke("PowerEffectOff");
            Invoke("PowerEffectOff", 1.0f);
        }
    }

    //power
    private void SetAttackPoint()
    {
        SetHeroStatus();
        PowerUpPool.current.GetPooledItem(PowerUpControl.UpSort.Power, PowerUpEffect.transform);
        if (!PowerUpEffectBack.activeInHierarchy)
        {
            PowerUpEffectBack.SetActive(true);
            Invoke("PowerEffectOff", 1.0f);
        }
        else
        {
            CancelInvoke("PowerEffectOff");
            Invoke("PowerEffectOff", 1.0f);
        }
    }

    //vitality
    private void SetHPoint()
    {
        // Recalculates stats and plays the health power-up, using the same timing for the
        // background effect as the other upgrade handlers.
        SetHeroStatus();

        PowerUpPool.current.GetPooledItem(PowerUpControl.UpSort.Health, PowerUpEffect.transform);
        if (!PowerUpEffectBack.activeInHierarchy)
        {
            PowerUpEffectBack.SetActive(true);
            Invoke("PowerEffectOff", 1.0f);
        }
        else
        {
            CancelInvoke("PowerEffectOff");
            Invoke("PowerEffectOff", 1.0f);
        }
    }


    public GameObject PowerUpEffect;
    public GameObject PowerUpEffectBack;

    private void PowerEffectOff()
    {
        PowerUpEffectBack.SetActive(false);
    }

    //luck
    private void SetCriticalRate()
    {
        // Critical rate upgrades only trigger a recalculation, without any power-up effect.
        SetHeroStatus();
    }



    private EquipData.EquipType currentEquip;
    public StageControl stageControl;
    private Vector3 heroBasePos;

    private float Temp_Critical;
    private float Temp_Speed;


    //---------------------------------------------------------------


    /// <summary>
    /// 처치당함
    /// </summary>
    private void HeroDie()
    {
        // Setting Die stops the attack loop and regeneration; the enemy is told to stop attacking.
        Die = true;
        NowAttack = false;
        swordCollder.enabled = false;
        ActHero("Die");
        Enemy.StopAttack();

        NomalTalk.HeroDie();
    }

    public void Revive()
    {

        // Revival happens only outside tournaments: the enemy is hidden and the hero is
        // repositioned after 1.1 seconds.
        if (!StageControl.current.NowTournament())
        {

            Enemy.gameObject.SetActive(false);
            Die = false;

            stageControl.HeroDieMove();

            Invoke("Reposition", 1.1f);
        }
    }

    public void Reposition()
    {

        // Stats are recomputed before HP is refilled, so the refill uses the current maximum.
        ThisTransform.position = heroBasePos;
        SetHeroStatus();
        SetHeroHpMax();
        ActHero("Idle");
    }

    private void EnemyDown()
    {
        swordCollder.enabled = false;
    }

    public void StopHero()
    {
        swordCollder.enabled = false;
        moveCharacter = false;
        BattleStart = false;
        Die = false;
        // Clearing the target stops Update from starting a battle until FindEnemy assigns a new
        // target.
        targetObject = null;
        ActHero("Idle");
        ThisTransform.position = heroBasePos;
    }

    public void ResetHero()
    {
        // Both deactivations recalculate stats and clear their flags before the equipment and
        // stats are rebuilt and HP is refilled.
        DeactiveBerserk();
        DeactiveBless();

        setHeroType();
        SetHeroStatus();
        SetHeroHpMax();
    }
}
