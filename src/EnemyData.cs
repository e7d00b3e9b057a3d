using UnityEngine;

/// <summary>
/// Builds each stage's enemy from the UpgradeData enemy constants. Every tenth stage is a boss.
/// </summary>
public class EnemyData
{
    const int HitsToKill = 10;

    static EnemyData _instance;
    public static EnemyData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EnemyData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// A fresh pack each call. The HP takes HitsToKill swings of a hero whose attack level equals
    /// the stage (stage 3: 21 * 10 = 210), the drops rise by EnemyIncreaseItemCountRate per stage;
    /// a boss has EnemyBossHp times the HP and BossItemRate times the drops.
    /// </summary>
    public EnemyPack getCurrentEnemyPack(int stage)
    {
        EnemyPack pack = new EnemyPack();
        pack.isBoss = stage % 10 == 0;
        pack.HP = UpgradeData.HeroAttackPoint(stage) * HitsToKill;
        pack.AttackPoint = UpgradeData.EnemyAttackPoint(stage);
        int count = UpgradeData.EnemyMinItemCount + (int)(stage * UpgradeData.EnemyIncreaseItemCountRate);
        if (pack.isBoss)
        {
            pack.HP = (long)(pack.HP * UpgradeData.EnemyBossHp);
            count = (int)(count * UpgradeData.BossItemRate);
        }
        for (int i = 0; i < count; i++)
        {
            pack.items.Enqueue(RandomItem());
        }
        return pack;
    }

    /// <summary>
    /// One drop among the items below the current ItemTier (time stones excluded), weighted by
    /// their table rate.
    /// </summary>
    public ItemData.ItemSort RandomItem()
    {
        int tier = ItemData.ItemTier;
        int total = 0;
        for (int i = 1; i < tier; i++)
        {
            total += ItemData.Instance.getItemChance(i);
        }
        int pick = Random.Range(0, total);
        for (int i = 1; i < tier; i++)
        {
            pick -= ItemData.Instance.getItemChance(i);
            if (pick < 0)
            {
                return (ItemData.ItemSort)i;
            }
        }
        return ItemData.ItemSort.Wood;
    }
}
