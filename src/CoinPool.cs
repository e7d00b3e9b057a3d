using UnityEngine;

/// <summary>
/// Pool of the coins that fly from the fairy gold pot (StartPos) to the gold label (EndPos).
/// </summary>
public class CoinPool : ObjectPool
{
    public static CoinPool current;

    public GameObject CoinPrefab;
    public Transform StartPos;
    public Transform EndPos;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Sends one coin; it hides itself when it arrives.
    /// </summary>
    public static void getCoin()
    {
        current.SendCoin();
    }

    void SendCoin()
    {
        GameObject obj = GetIdle(CoinPrefab);
        obj.transform.position = StartPos.position;
        obj.SetActive(true);
        iTween.MoveTo(obj, iTween.Hash("x", EndPos.position.x, "y", EndPos.position.y, "time", 0.8f, "easetype", iTween.EaseType.easeInOutQuad));
        obj.GetComponent<CoinEffect>().deActive(0.8f);
    }
}
