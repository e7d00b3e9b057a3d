using UnityEngine;

/// <summary>
/// Marks the player as a cheater when a saved value was tampered with; the mark is saved and
/// blocks the fairy shop, the boss battle and tournaments.
/// </summary>
public class SecureControl : MonoBehaviour {
    public static SecureControl current;
    static readonly string SecureControl_key = "SecureControl";
    static readonly string cheating_key = "cheating";

    void Awake() {
        current = this;
    }

    public void ChectingDetaction() {
        Debug.LogWarning("Cheating detected");
        SaveData.data[SecureControl_key][cheating_key] = true.ToString();
        SaveData.save();
    }

    public static bool isCheating() {
        return SaveData.data[SecureControl_key][cheating_key] != null && SaveData.data[SecureControl_key][cheating_key].AsBool;
    }
}
