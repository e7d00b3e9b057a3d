using UnityEngine;

/// <summary>
/// Effect sounds and background music, played through one music source (looped) and one effect
/// source on a "SoundControl" object made on first use.
/// </summary>
public static class SoundControl {
    static AudioSource bgmSource, effectSource;

    static void Play(string clipName, bool bgm) {
        // Made again after a scene load has destroyed the old object.
        if (!bgmSource) {
            GameObject obj = new GameObject("SoundControl");
            bgmSource = obj.AddComponent<AudioSource>();
            bgmSource.loop = true;
            effectSource = obj.AddComponent<AudioSource>();
        }
        AudioSource source = bgm ? bgmSource : effectSource;
        source.Stop();
        source.clip = new AudioClip(clipName, 1f);
        source.Play();
    }

    public static void BasicBGM() { Play("BasicBGM", true); }
    public static void BossBGM() { Play("BossBGM", true); }

    public static void Attack() { Play("Attack", false); }
    public static void Berserk() { Play("Berserk", false); }
    public static void EquipUp() { Play("EquipUp", false); }
    public static void Explosion1() { Play("Explosion1", false); }
    public static void FairyStones() { Play("FairyStones", false); }
    public static void FariyBless() { Play("FariyBless", false); }
    public static void GetFairyCoin() { Play("GetFairyCoin", false); }
    public static void Heal() { Play("Heal", false); }
    public static void HeroHit() { Play("HeroHit", false); }
    public static void ItemGet() { Play("ItemGet", false); }
    public static void NewEquip() { Play("NewEquip", false); }
    public static void PowerUp() { Play("PowerUp", false); }
    public static void SpeedUp() { Play("SpeedUp", false); }
}
