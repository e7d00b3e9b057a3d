using UnityEngine;

/// <summary>
/// Debug switches and the app version. Every switch is off in the game.
/// </summary>
public class GameControl : MonoBehaviour {
    /// <summary>
    /// 10-second ad cooldowns, no fairy-stone cheat check, pets may be removed.
    /// </summary>
    public static bool isDevMode = false;
    /// <summary>
    /// Faster hero, helper and enemy attacks.
    /// </summary>
    public static bool balanceMode = false;
    /// <summary>
    /// With dev mode, high boxes always give grade 5.
    /// </summary>
    public static bool accessoryTestMode = false;

    public static GameControl Instance;

    /// <summary>
    /// Below 1.62 the Korean tax notice is shown once.
    /// </summary>
    public float CurrentVersion = 1.61f;

    void Awake() {
        Instance = this;
    }
}
