/*
 * Maps each TournamentTextSort member, by its name, to the matching row of the tournament text
 * file in the current language; unmatched names give null.
 */
using UnityEngine;

public class TournamentTextControl : MonoBehaviour {

    /// <summary>
    /// Names such as tourmentStart must match the file keys exactly, spelling included.
    /// </summary>
    public enum TournamentTextSort
    {
        tourmentStart,
        quitBossBattle,
        tourmentEnd,
        newRecord, 
        currentStage,
        currentRank,
        nextMission,
        results,
        startNow,
        start,
        nextBossBattle,
        statBossBattle,
        endBattle,
        quest,
        bossBattleCount,
        bossKillCount,
        nextReward,
        lastResults,
        fairtAttackCount,
        noResults,
        tournamentEndTime,
        bossWaitTime ,
        lastRewardGet,
        notNomalEnd
    }

    public static string GetTournamentText(TournamentTextSort sort)
    {
        return TextParser.GetTournamentText(sort.ToString());
    }
}
