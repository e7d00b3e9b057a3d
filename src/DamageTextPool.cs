/*
 * Shows each hit's damage as a pooled label at a given transform, colored and sized by hit kind.
 * The label rises one unit over 0.8 seconds through iTween, and a coroutine hides it after the
 * same time so GetIdle can hand it out again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Pool of the damage numbers that rise over the enemy for a moment after each hit.
/// </summary>
public class DamageTextPool : ObjectPool
{
    public static DamageTextPool current;

    public GameObject DamageTextPrefab;
    public Color NomalColor = Color.white;
    public Color CriticalColor = new Color(1f, 0.3f, 0.2f);
    public Color BlessColor = new Color(1f, 0.9f, 0.2f);

    void Awake()
    {
        current = this;
    }

    public void ShowDamageText(long damage, bool isCritical, bool isBless, Transform at)
    {
        GameObject obj = GetIdle(DamageTextPrefab);
        Text label = obj.GetComponent<Text>();
        // Groups thousands: 1234567 shows as "1,234,567" and 0 shows as "0".
        label.text = string.Format("{0:#,##0}", damage);
        // A critical hit takes CriticalColor even when isBless is also true.
        label.color = isCritical ? CriticalColor : (isBless ? BlessColor : NomalColor);
        obj.transform.position = at.position;
        obj.transform.localScale = isCritical ? new Vector3(1.5f, 1.5f, 1f) : Vector3.one;
        obj.SetActive(true);
        iTween.MoveTo(obj, iTween.Hash("y", at.position.y + 1f, "time", 0.8f, "easetype", iTween.EaseType.easeOutQuad));
        StartCoroutine(Deactive(obj));
    }

    IEnumerator Deactive(GameObject obj)
    {
        // Matches the 0.8-second rise, so the label is hidden just as its move ends.
        yield return new WaitForSeconds(0.8f);
        obj.SetActive(false);
    }
}
