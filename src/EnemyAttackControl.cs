/*
 * Enemy attack loop. AttackStart schedules AttackHero after a 3 s delay, repeating every 3 s, or
 * every 1 s in a tournament; StopAttack cancels it. Each tick hits the hero for AttackPoint with a
 * chance that rises with the stage, and never while the hero is moving.
 */
using UnityEngine;

public class EnemyAttackControl : GageControl
{

    [HideInInspector]
    public long AttackPoint;

    public HeroControl heroControl;

    [HideInInspector]
    public bool NowAttack = false;
    float attackSpeed = 2.5f;

    public void AttackStart()
    {
        NowAttack = true;
        if (GameControl.balanceMode)
        {
            attackSpeed = attackSpeed * 3f;
        }

        if (TournamentData.NowTournament)
        {
            InvokeRepeating("AttackHero", 3f, 1f);
        }
        else
        {
            InvokeRepeating("AttackHero", 3f, 3f);
        }
    }

    public void StopAttack()
    {
        NowAttack = false;
        CancelInvoke("AttackHero");
        
    }

    void AttackHero()
    {
        // Thresholds run in order and the last one passed wins: stage 100 stays at 20, 250 gives
        // 30, 450 gives 40, above 1000 gives 70, and a tournament always gives 100.
        int percent = 20;
        int stage = GameData.CurrentStage;
        if (stage > 100) {
            percent = 30;
        }
        if (stage > 300)
        {
            percent = 35;
        }
        if (stage > 400)
        {
            percent = 40;
        }
        if (stage > 500)
        {
            percent = 45;
        }
        if (stage > 600)
        {
            percent = 50;
        }
        if (stage > 700)
        {
            percent = 55;
        }
        if (stage > 800)
        {
            percent = 60;
        }
        if (stage > 900)
        {
            percent = 65;
        }
        if (stage > 1000)
        {
            percent = 70;
        }
        if (TournamentData.NowTournament)
        {
            percent = 100;
        }
        if (ChanceCalculate.Chance((float)percent) && !heroControl.moveCharacter)
        {
            heroControl.Hit(AttackPoint);
        }
    }
}
