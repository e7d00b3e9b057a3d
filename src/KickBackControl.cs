using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class KickBackControl : MonoBehaviour {
    public static KickBackControl current;

    /// <summary>
    /// Holds the most recently awakened instance. A second instance replaces the first.
    /// </summary>
    void Awake() {
        current = this;
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }
        
    /// <summary>
    /// Fires the kick back request.
    /// </summary>
    /// <param name="cancelAction">Cancel action.</param>
    public static void FireKickBackRequest(Action cancelAction) {

    }

    void JustSell() {
    }

    /// <summary>
    /// Does the kickback.
    /// </summary>
    void DoKickback() {
    }
}
