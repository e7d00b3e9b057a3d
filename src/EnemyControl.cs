using UnityEngine;

/// <summary>
/// The stage enemy: takes the hero's hits, hits back through EnemyAttackControl, and on death
/// throws its drops toward DropPoint and raises enemyDownEvent.
/// </summary>
public class EnemyControl : EnemyAttackControl
{
    public delegate void EnemyEvent();
    public static event EnemyEvent enemyDownEvent;

    public static EnemyControl current;

    /// <summary>
    /// Thrown items not yet collected; ItemThrow counts them down.
    /// </summary>
    public static int ThrowItemCount;

    [HideInInspector]
    public bool isBoss;
    [HideInInspector]
    public bool nowDie;
    [HideInInspector]
    public bool Shake;

    // The drops land within DropRange of DropPoint, which must lie within the helper's reach.
    public Transform DropPoint;
    public float DropRange = 0.5f;

    private EnemyPack pack;
    private int dropCount;

    public override void Awake()
    {
        base.Awake();
        type = GageType.Enemy;
        current = this;
    }

    public void Setting(int stage)
    {
        pack = EnemyData.Instance.getCurrentEnemyPack(stage);
        HP = pack.HP;
        AttackPoint = pack.AttackPoint;
        isBoss = pack.isBoss;
        // A new normal stage has a living enemy; a tournament keeps the flag for its end.
        if (!TournamentData.NowTournament)
        {
            GameData.enemyDied = false;
        }
        calculateDropChance();
    }

    /// <summary>
    /// The stage's drops plus the accessory's extra drops, at most ItemDropMaxValue.
    /// </summary>
    public void calculateDropChance()
    {
        if (pack != null)
        {
            int added = AccessoryManager.current.AccessoryEffect(AccessoryData.Ability.itemDropCount);
            dropCount = System.Math.Min(pack.items.Count + added, UpgradeData.ItemDropMaxValue);
        }
    }

    public void ActiveEnemy()
    {
        StopAttack();
        nowDie = false;
        Shake = false;
        currentHp = HP;
        SetHpGage();
        AttackStart();
    }

    public void Hit(long damage, float animInterval)
    {
        if (nowDie)
        {
            return;
        }
        currentHp = currentHp - damage;
        reduceGage();

        // The shake lasts half a swing, so it ends before the next hit.
        Shake = true;
        iTween.ShakePosition(gameObject, iTween.Hash("x", 0.1f, "time", animInterval * 0.5f));
        CancelInvoke("ShakeEnd");
        Invoke("ShakeEnd", animInterval * 0.5f);

        if (currentHp <= 0)
        {
            Die();
        }
    }

    void ShakeEnd()
    {
        Shake = false;
    }

    void Die()
    {
        nowDie = true;
        StopAttack();
        GameData.enemyDied = true;

        Vector3 center = DropPoint.position;
        // A tournament boss drops nothing: the helper stays at its side until the battle ends.
        int drops = TournamentData.NowTournament ? 0 : dropCount;
        for (int i = 0; i < drops; i++)
        {
            ItemData.ItemSort sort = pack.items.Count > 0 ? pack.items.Dequeue() : EnemyData.Instance.RandomItem();
            Vector3 end = center + new Vector3(Random.Range(-DropRange, DropRange), Random.Range(-DropRange, DropRange) * 0.5f, 0f);
            ItemThrowPool.ThrowItem(sort, transform.position, end);
            ThrowItemCount++;
        }

        // A boss of a fairy stage (every tenth but not every hundredth) leaves the fairy for the helper.
        if (isBoss && GameData.CurrentStage % 100 != 0 && !TournamentData.NowTournament)
        {
            FariyEffectControl.FairyShow();
        }

        if (TournamentData.NowTournament)
        {
            TournamentData.TournamentStage = TournamentData.TournamentStage + 1;
            TournamentData.TodayBossKillCount = TournamentData.TodayBossKillCount + 1;
        }

        if (enemyDownEvent != null)
        {
            enemyDownEvent();
        }
        Invoke("Disappear", 1f);
    }

    /// <summary>
    /// The helper moves on to the next stage once the enemy is gone and the drops are collected;
    /// in a tournament it is sent on at once.
    /// </summary>
    void Disappear()
    {
        Shake = false;
        gameObject.SetActive(false);
        if (TournamentData.NowTournament)
        {
            SlaveControl.current.goToNextTournamentStage();
        }
    }

    /// <summary>
    /// Takes the enemy out of the fight (time travel, tournament start and end). nowDie also ends
    /// the hero's swing chain.
    /// </summary>
    public void StopEnemy()
    {
        StopAttack();
        CancelInvoke("Disappear");
        nowDie = true;
        Shake = false;
        gameObject.SetActive(false);
    }
}
