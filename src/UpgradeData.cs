/*
 * A central tuning table of static constants and small formulas covering upgrade costs, hero
 * attack and HP, potions, bag capacity, time stone upgrades, enemies, fairy rewards and store
 * amounts. Most members are fixed values. The formulas that read live state take it from GameData,
 * TimeStoneData or PurchaseEvent, so their results change as that state changes. Fractional steps
 * are truncated toward zero when cast to long or int.
 */
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Upgrade data.
/// </summary>
public class UpgradeData : MonoBehaviour {
    // Hero Power Part
    #region HeroPower
    public static readonly int PowerUpgradeBaseCost = 100;

    public static long PowerUpgradeCost(long val, int lv)
    {
        // Adds half the level squared, truncated: val 100 at level 3 gives 100 + 4.5, returned as
        // 104.
        return (long)(val + lv * lv * 0.5f);
    }

    public static long PowerUpgrade {
        get {
            // Half of 10 plus the attack level, truncated: level 5 gives 7.
            long upgradeAmount = (long)( (10 + GameData.HeroAttackLV) * 0.5f );
            return upgradeAmount;
        }
    }

    public static long PowerUp(long val)
    {
        // Adds one less than the current step, so a step of 7 raises val by 6.
        return val + PowerUpgrade - 1;
    }

    public static readonly long HeroAttackPointBase = 10;
    public static long HeroAttackPoint(int lv)
    {
        long point = HeroAttackPointBase;

        // Sums the steps for levels 1 to lv-1 on top of base 10: level 1 gives 10, and level 3
        // gives 10 + 5 + 6 = 21.
        for ( int i = 1; i < lv; i++ )
        {
            point += (long)( ( 10 + i) * 0.5f );
        }
        return point;
    }

    /// <summary>
    /// Hero Power // Sword Hp
    /// </summary>
    /// <param name="lv">Level</param>
    /// <returns></returns>
    public static long HeroAttackUpgradeCost( int lv ) {

        long cost = PowerUpgradeBaseCost;
        // Adds half of i squared for i from 0 to lv-1. The first two terms truncate to 0, so level
        // 3 costs 100 + 0 + 0 + 2 = 102.
        for ( int i = 0; i < lv; i++ )
        {
            cost += (long)( i * i * 0.5f );
        }
        return cost;
    }

    public static int HeroHpUpgrade
    {
        get
        {
            // Grows by one per HP level: level 0 gives 10.
            int upgradeAmount = 10 + GameData.HeroHpLv;
            return upgradeAmount;
        }
    }

    public static long HeroMaxHp__(long val)
    {
        // Adds one less than HeroHpUpgrade, in the same way as PowerUp.
        return val + HeroHpUpgrade - 1;
    }

    public static readonly long HeroBasicHp = 80;
    public static readonly long HeroHPBasicCost = 100;

    public static long HeroHpUpgradeCost__(long cost, int lv)
    {
        // Works like PowerUpgradeCost: half the level squared, truncated, added to the given cost.
        return (long)(cost + ( lv * lv * 0.5f )) ;
    }

    public static long HeroMaxHp(int lv)
    {
        long hp = HeroBasicHp;

        // Adds 10, 11, 12 and so on for each of lv levels: level 3 gives 80 + 33 = 113, and level
        // 0 gives 80.
        for ( int i = 0; i < lv; i++ )
        {
            hp += (10 + i);
        }

        return hp;
    }

    public static long HeroHpUpgradeCost(int lv)
    {
        long cost = HeroHPBasicCost;
        
        // The same series as HeroAttackUpgradeCost, starting from base 100.
        for ( int i = 0; i < lv; i++ )
        {
            cost += (long)( i * i * 0.5f );
        }
        
        return cost;
    }
    #endregion

    #region Potion
    public static readonly int PotionBasicHealAmount = 50;
    public static readonly long PotionUpgradeBasicCost = 50;

    public static long PotionUpgradeAmount {
        get {
            // Half of 3 plus the potion level, truncated: level 0 gives 1 and level 1 gives 2.
            long upgradeAmount = (int)( ( 3 + GameData.CurrentPotionLv ) * 0.5f );
            return upgradeAmount;
        }
    }

    public static long PotionUpgradeCost(long cost, int lv)
    {
        // Grows in whole numbers by the level squared: cost 50 at level 4 gives 66.
        return cost + ( lv * lv );
    }

    public static long PotionAmount(long val)
    {
        // At potion level 0 the step is 1, so val is returned unchanged.
        return val + PotionUpgradeAmount - 1;
    }

    public static readonly int PotionBasicCoolTime = 30;

    public static readonly float PotionHealRate = 0.7f;
    #endregion

    #region Bag capacity
    public static readonly long BagBasicCost = 100;
    public static readonly int BagUpgradeAmount = 100;
    public static readonly int BagBaseCapacity = 100;

    public static long BagUpgradeCostRate(long val, int lv)
    {
        // val 100 at level 3 gives 109.
        return val + ( lv * lv );
    }
    #endregion

    #region Time Stone Data
    /// <summary>
    /// The speed bonus percentage per level, used by TimeStoneData.AddedSpeed.
    /// </summary>
    public static readonly int TimeStoneSpeedUpBase = 10;
    /// <summary>
    /// The starting stone cost for speed upgrades, used when nothing is stored.
    /// </summary>
    public static readonly int TimeStoneSpeedUpAmountBase = 5;
    public static readonly int TimeStoneSpeedUpMax = 30;
    /// <summary>
    /// The stone cost increase applied on each speed level assignment.
    /// </summary>
    public static readonly int TimeStoneSpeedUpStoneAmountRate = 1;

    public static readonly int TimeStoneHpUpBase = 10;
    public static readonly int TimeStoneHpUpAmountBase = 5;
    public static readonly int TimeStoneHpUpMax = 100;
    public static readonly int TimeStoneHpUpStoneAmountRate = 1;

    public static readonly int TimeStoneRecoverAmountBase = 5;
    public static readonly int TimeStoneRecoverMax = 100;
    public static readonly int TimeStoneRecoverStoneAmountRate = 1;
    public static int TimeStoneRecoverUpBase {
        get {
            // One more than the current recovery level, read live from TimeStoneData.
            return TimeStoneData.RecoverHpPerSec_lv + 1;
        }
    }
    public static int TimeStoneReCoverAmount(int lv) {
        int point = 0;
        // Sums 1 through lv: lv 0 or below gives 0, and lv 5 gives 15.
        for ( int i = 1; i < lv + 1; i++ ) {
            point += i;
        }
        return point;
    }


    //물약 재사용 대기 시간 감소 업그레이드  ( timestone )
    public static readonly int TimeStonePotionCoolTimeReduceBase = 1;
    public static readonly int TimeStonePotionCoolTimeReduceUpAmountBase = 5;
    public static readonly int TimeStonePotionCoolTimeReduceMax = 20;
    public static readonly int TimeStonePotionCoolTimeReduceStoneAmountRate = 1;

    //용의 물약 재사용 대기 시간 감소 업그레이드( timestone )
    public static readonly int TimeStoneDragonPotionCoolTimeReduceBase = 10;
    public static readonly int TimeStoneDragonPotionCoolTimeReduceUpAmountBase = 5;
    public static readonly int TimeStoneDragonPotionCoolTimeReduceMax = 18;
    public static readonly int TimeStoneDragonPotionCoolTimeReduceStoneAmountRate = 1;

    //용의 물약 파워 업그레이드( timestone )
    public static readonly int TimeStoneDragonPotionEffectUpBase = 30;
    /// <summary>
    /// The starting stone cost for the dragon potion effect upgrade when nothing is stored.
    /// </summary>
    public static readonly int TimeStoneDragonPotionEffectUpUpAmountBase = 5;
    public static readonly int TimeStoneDragonPotionEffectUpMax = 30;
    public static readonly int TimeStoneDragonPotionEffectUpStoneAmountRate = 1;

    //손가락 보호 업그레이드
    public static readonly int TimeStoneFingerProtectUpBase = 10;
    /// <summary>
    /// Multiplied by the current finger protect level to give its next stone cost.
    /// </summary>
    public static readonly int TimeStoneFingerProtectUpAmount = 25;
    public static readonly int TimeStoneFingerProtectMaxLv = 8;
    #endregion

    #region Berserk
    public static readonly int DragonPotionBaseCost = 100;
    public static readonly float DragonPotionUpgradeCostRate = 1.3f;
    public static readonly float DragonPotionPowerUpRate = 0.3f;
    /// <summary>
    /// The starting value for TimeStoneData.DragonPotionPowerUpEffect before any levels are added.
    /// </summary>
    public static readonly float DragonPotionBaseEffect = 2;
    public static readonly int DragonPotionEffectTime = 20;
    public static readonly int DragonPotionCoolTime = 300;
    public static readonly int DragonPotionMax = 50;
    #endregion
    #region Craft
    public static readonly long CraftUpgradeCostRate = 10;

    #endregion
    #region Equip
    public static readonly float EquipPowerUpRate = 3.2f; //레어 장비 장착효과
    public static readonly float EquipCriticalUp = 1f;
    public static readonly float EquipCriticalUpStep = 0.1f; //Normal, Rare, Epic, Pee
    public static readonly int MaxEquipLv = 30;
    public static readonly int EquipStaticCost = 100;
    public static readonly float EquipCostUpRate = 1.1f;
    #endregion
    #region Deal
    public static readonly int MaxDealLv = 90;
    public static readonly float DealRate = 1.2f;
    #endregion
    #region Enemy data
    public static readonly long EnemyBasicHp = 1000;
    public static readonly float EnemyHpIncreaseRate = 1.5f;
    public static readonly float EnemyBossHp = 3;

    public static readonly int EnemyMinItemCount = 4;
    public static readonly float EnemyIncreaseItemCountRate = 0.2f;
    public static readonly float BossItemRate = 3;

    public static readonly int EnemyBasicAttack = 40;
    public static readonly float EnemyAttackIncreaseRate = 0.18f;

    public static readonly float EnemyItemDropIncreaseRate = 0.07f;
    #endregion

    #region Fairy
    /// <summary>
    /// 요정 보상을 받을 때 필요한 요정석 양
    /// </summary>
    public static readonly int FairyBlessStoneAmount = 50;
    /// <summary>
    /// 요정 보상을 받을 때 증가하는 효과 ( 중복 가능)
    /// </summary>
    public static readonly float FairyBlessEffect = 2;
    /// <summary>
    /// 해당 요정 보상의 효과시간과 쿨다운
    /// </summary>
    public static readonly int FairyBlessEffectAndCooltimeSec = 180;

    #endregion
    #region Skill data
    public static readonly int MaxSpeedLv = 50;
    public static readonly int SpeedUpStoneAmount = 10;
    public static readonly float SpeedUpStoneAmountRate = 1.12f;
    public static readonly float SpeedUpAmount = 0.1f;
    #endregion
    #region Slave data
    public static readonly int MaxSlaveSpeedLv = 10;
    public static readonly int SlaveSpeedUpStoneAmount = 100;
    public static readonly float SlaveSpeedUpAmount = 0.5f;
    #endregion
    #region Exchange Gold
    public static readonly int ExchangeGoldAmount = 10000;
    public static readonly int ExchangeGoldBasicFairyStoneAmount = 100;
    #endregion

    #region TimeTravel SNS
    public static readonly int SNSRewardFariyStone = 50;
    public static readonly float TimeTravelTimeStoneRate = 0.3f;
    public static readonly int TimeTravelMinStage = 100;
    #endregion

    #region FairyReward
    public static readonly int FairyRewardGoldBaseAmount = 2;

    /// <summary>
    /// Declared with 18 ascending entries, so valid indices are 0 to 17; C# rejects an initializer
    /// whose count differs from the declared size.
    /// </summary>
    public static readonly int[] FairyRewardAmount = new int[18]
    {
        200,
        400,
        700,
        1000,
        1300,
        1700,
        2000,
        2300,
        2700,
        3000,
        3500,
        4000,
        5000,
        6000,
        7000,
        8000,
        9000,
        10000,
    };
    #endregion

    #region AddedFairy
    public static readonly int AddedFairyAmount = 5; // 추가로 발생하는 요정 개체 수

    /// <summary>
    /// 23 ascending entries, with indices 0 to 22.
    /// </summary>
    public static readonly int[] AddedFairyStoneAmount = new int[23]
    {
        100,
        200,
        300,
        500,
        700,
        1000,
        1200,
        1500,
        1700,
        2000,
        2300,
        2500,
        2700,
        3000,
        3500,
        4000,
        4500,
        5000,
        6000,
        7000,
        8000,
        9000,
        10000
    };
    #endregion

    public static readonly int ItemDropMaxValue = 80;
    public static readonly int EquipSkillDealUpBase = 5;
    public static readonly int EquipSkillReducePotionCoolBase = 4;
    public static readonly int EquipSkillRecoverHpBase = 3;

    #region FairyStone Charge
    /// <summary>
    /// Each charge amount doubles while PurchaseEvent.fairystoneDoubleEventGo is set, and the flag
    /// is read on every access.
    /// </summary>
    public static int FairyStonChargeAmount1 {
        get {
            int val = 80;
            if ( PurchaseEvent.fairystoneDoubleEventGo )
                val = 160;
            return val;
        }
    }
    public static int FairyStonChargeAmount2 {
        get {
            int val = 500;
            if ( PurchaseEvent.fairystoneDoubleEventGo )
                val = 1000;
            return val;
        }
    }
    public static int FairyStonChargeAmount3 {
        get {
            int val = 1200;
            if ( PurchaseEvent.fairystoneDoubleEventGo )
                val = 2400;
            return val;
        }
    }
    public static int FairyStonChargeAmount4 {
        get {
            int val = 3200;
            if ( PurchaseEvent.fairystoneDoubleEventGo )
                val = 6400;
            return val;
        }
    }
    public static int FairyStonChargeAmount5 {
        get {
            int val = 15000;
            if ( PurchaseEvent.fairystoneDoubleEventGo )
                val = 30000;
            return val;
        }
    }
    #endregion
    #region Boss Ticket Charge
    /// <summary>
    /// Fixed values with no event doubling, unlike the fairy stone charges.
    /// </summary>
    public static int bossTicketCharge2 {
        get {
            int val = 300;
            return val;
        }
    }
    public static int bossTicketCharge3 {
        get {
            int val = 720;
            return val;
        }
    }
    public static int bossTicketCharge4 {
        get {
            int val = 1920;
            return val;
        }
    }
    public static int bossTicketCharge5 {
        get {
            int val = 9000;
            return val;
        }
    }
    #endregion

    #region Equip Formula
    public static long EquipUpgradeCost(long cost) {
        // Raises cost by 10 percent, truncated: 100 becomes 110.
        return (long)( cost * 1.1f );
    }
    #endregion

    #region StageData
    #region Zack Formula
    public static long EnemyAttackPoint(int stage) {
        long point = EnemyBasicAttack;

        for ( int i = 0; i < stage; i++ ) {
            // Each stage adds i times 0.09, truncated, so stages 0 to 11 add nothing and the first
            // gain comes at i = 12. Stage 20 gives 40 + 8 = 48.
            long add = (long)( i * 0.09f );
            point += add;
        }

        return point;
    }
    #endregion
    #endregion
}
