using UnityEngine;
using System.Collections;

/// <summary>
/// Random draws.
/// </summary>
public static class ChanceCalculate {
    /// <summary>
    /// True with a probability of percent / 100.
    /// </summary>
    public static bool Chance(float percent) {
        return Random.Range(0f, 100f) < percent;
    }

    /// <summary>
    /// Draws one key; each key's chance is its int weight over the sum of the weights.
    /// </summary>
    public static string Chance(Hashtable weights) {
        int total = 0;
        foreach (DictionaryEntry entry in weights)
            total += (int)entry.Value;
        int pick = Random.Range(0, total);
        foreach (DictionaryEntry entry in weights) {
            pick -= (int)entry.Value;
            if (pick < 0)
                return entry.Key.ToString();
        }
        return null;
    }
}
