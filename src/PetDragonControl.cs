using UnityEngine;

/// <summary>
/// The dragon pet, active while the dragon is equipped: every 2 s it hits the enemy the hero is
/// fighting for its pet effect in percent of the hero's current attack.
/// </summary>
public class PetDragonControl : MonoBehaviour
{
    public static PetDragonControl current;

    private long dmg;

    void OnEnable()
    {
        current = this;
        InvokeRepeating("Attack", 2f, 2f);
    }

    void OnDisable()
    {
        current = null;
        CancelInvoke("Attack");
    }

    public void SetDmg()
    {
        dmg = (long)(HeroControl.current.AttackPoint * PetData.GetPetEffect(PetData.PetSort.Dragon) * 0.01f);
    }

    void Attack()
    {
        EnemyControl enemy = EnemyControl.current;
        if (enemy == null || enemy.nowDie || !enemy.gameObject.activeInHierarchy || !HeroControl.current.BattleStart)
        {
            return;
        }
        SetDmg();
        // The manager costume gives the dragon its critical rate and extra critical damage.
        long hitDmg = dmg;
        bool isCritical = ChanceCalculate.Chance(ManagerCostumeData.dragonCriticalRate * 100f);
        if (isCritical)
        {
            hitDmg = (long)(dmg * (1f + ManagerCostumeData.dragonCriticalEffect));
        }
        enemy.Hit(hitDmg, 0.767f);
        DamageTextPool.current.ShowDamageText(hitDmg, isCritical, false, transform);
    }
}
