/*
 * Spins this object while enabled, turning toward 3600 degrees on z over nine seconds at constant
 * speed and looping, and stops the tween when disabled.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
		// Use this for initialization
		void Start () {
		
		}

		void OnEnable () {
			iTween.RotateTo(this.gameObject,iTween.Hash("z",3600f,"time",9f,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.loop));
		}

		void OnDisable()
		{
				iTween.Stop(this.gameObject);
		}
}
