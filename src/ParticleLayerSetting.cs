/*
 * Applies a sorting layer name and order to this object's renderer and to every child renderer. It
 * does this once each time the Setting flag is turned on, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleLayerSetting : MonoBehaviour {

    public string Layer;
    public int Order;
    public bool Setting;

    // Use this for initialization
    void Start () {
        
    }
    
    void SetRender() {
        Renderer[] gaos = gameObject.GetComponentsInChildren<Renderer>();
        Renderer target = gameObject.GetComponent<Renderer>();

        target.sortingLayerName = Layer;
        target.sortingOrder = Order;

        foreach (var r in gaos) {
            r.sortingLayerName = Layer;
            r.sortingOrder = Order;
        }
    }

    // Update is called once per frame
    void Update () {
        if ( Setting ) {
            SetRender();
            // Clearing the flag limits the work to one pass per toggle.
            Setting = false;
        }
    }
}
