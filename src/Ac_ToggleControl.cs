using UnityEngine;

/// <summary>
/// Holds references to three tab labels.
/// </summary>
public class Ac_ToggleControl : MonoBehaviour
{
    public ShadowText Toggle1;
    public ShadowText Toggle2;
    public ShadowText Toggle3;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    
}
