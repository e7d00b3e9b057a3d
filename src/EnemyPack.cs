using System.Collections.Generic;

/// <summary>
/// The enemy of one stage: its strength and the items it drops.
/// </summary>
public class EnemyPack
{
    public long HP;
    public long AttackPoint;
    public bool isBoss;
    public Queue<ItemData.ItemSort> items = new Queue<ItemData.ItemSort>();
}
