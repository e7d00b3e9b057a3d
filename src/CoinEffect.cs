using UnityEngine;

/// <summary>
/// Pooled coin visual that hides itself after a delay.
/// </summary>
public class CoinEffect : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Delay is in seconds.
    /// </summary>
    public void deActive(float val)
    {
        Invoke("deActiveThisGameobject", val);
    }

    void deActiveThisGameobject()
    {
        gameObject.SetActive(false);
    }
}
