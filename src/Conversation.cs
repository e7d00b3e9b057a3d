/// <summary>
/// Who speaks and how; the member names are the talker and emotion columns of the talk tables.
/// </summary>
public static class Conversation {
    public enum Talker {
        hero,
        manager,
        fairy,
        enemy,
        narrator
    }

    public enum Emotion {
        nomal,
        happy,
        sad,
        angry,
        surprised
    }

    /// <summary>
    /// Case-insensitive; unknown text throws.
    /// </summary>
    public static T ParseEnum<T>(string value) {
        return (T)System.Enum.Parse(typeof(T), value, true);
    }
}
