// Stands in for the second rewarded-video ad network behind ADControl and VungleController: it never has an ad to show.
public class ADCController
{
    public static readonly ADCController current = new ADCController();

    /// <summary>
    /// No ad is available here, so only onFailed runs.
    /// </summary>
    public void ShowAd(System.Action onRewarded, System.Action onFailed)
    {
        if (onFailed != null) onFailed();
    }
}
