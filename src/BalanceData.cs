using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BalanceData : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Total gold to raise attack from level 1 through lv; 0 for lv below 1.
    /// </summary>
    public static long AttackGoldCalculate(int lv)
    {
        long goal = 0;
        for (int i = 1; i < lv+1; i++)
        {
            goal += UpgradeData.HeroAttackUpgradeCost(i);
        }
        return goal;
    }

    /// <summary>
    /// Adds item prices for every stage from 1 through the given stage.
    /// </summary>
    public static long GetGoldFromEnemy(int stage)
    {
        long goal = 0;
        EnemyData data = EnemyData.Instance;
        for (int i=1;i< stage+1;i++)
        {
            EnemyPack pack = data.getCurrentEnemyPack(i);
            Queue<ItemData.ItemSort> _items = pack.items;
            long sum = 0;
            // Dequeuing empties the pack's own queue, so a second call finds fewer items if the
            // pack is shared.
            while(_items.Count > 0)
            {
                var item = _items.Dequeue();
                long price = ItemData.Instance.getItemPrice(item.ToString());
                // Each stage scales by its own multiplier. Stage 45 gives multi 2, so each price
                // scales by 1 + 2 * DealRate.
                if (i > 20)
                {
                    int multi = i / 20;
                    price = (long)(price * (1 + UpgradeData.DealRate * multi));
                }
                sum += price;
            }
            goal += sum;
        }

        return goal;
    }

    
}
