/*
 * Shows how full the bag is as two colored bars and a "current/max" label, and keeps a persisted
 * bag-full flag. setBag reloads both counts from ItemData on Start and whenever the bag-upgrade or
 * pet-equip events fire. InputBag instead adds a delta to the local count. Both paths go through
 * changeBagVal, which sets the flag, text, bounce animations, color and bar sizes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagControl : MonoBehaviour {

	public Image BagGrothBar;
	public Animation BounceAnim;
	public Image BagGrothBar2;
	public Text BagCapacityLabel2;
	public Text BagCapacityShadow2;
	public Animation BounceAnim2;
	[HideInInspector]
	public int currentCapacity = 0;
	[HideInInspector]
	public int bagCapacity = 10;

	private static readonly string bagIsFull_key = "BagIsFull";

	/// <summary>
	/// Setting true raises bagIsFullEvent on every assignment, even when already full, before the
	/// value is written; reads go straight to PlayerPrefsX.
	/// </summary>
	public static bool BagIsFull {
		get {
			return PlayerPrefsX.GetBool(bagIsFull_key);
		}set {
			if(value && bagIsFullEvent != null) {
				bagIsFullEvent();
			}
			PlayerPrefsX.SetBool(bagIsFull_key, value);
		}
	}

	public static BagControl current;

	void Awake() {
		current = this;
	}

	void Start () {
		setBag ();
	}

	void OnEnable() {
		ItemData.bagUpgrade += setBag;
		PetControl.petEquiped += setBag;
	}

	void OnDisable() {
		ItemData.bagUpgrade -= setBag;
		PetControl.petEquiped -= setBag;
	}

	public void setBag() {
		bagCapacity = ItemData.BagMaxCapacity;
		currentCapacity = ItemData.BagCurrentCapacity;
		// With bagCapacity 0 the float division gives infinity or NaN instead of throwing.
		float value = (float)currentCapacity / (float)bagCapacity;
		changeBagVal (value);
	}

	void Update () {
	
	}

	public void InputBag(int capacity) {
		currentCapacity += capacity;
		// Only the lower bound is clamped, so counts above capacity give a value over 1, which is
		// treated as full.
		if (currentCapacity < 0) {
			currentCapacity  = 0;
		}

		float value = (float)currentCapacity / (float)bagCapacity;
		changeBagVal (value);
	}

	private void BounceBag(float amount) {
	}

	private void changeBagVal(float value) {

		if (value < 1f) {
			BagIsFull = false;
		}else {
			BagIsFull = true;
		}

		string s = currentCapacity.ToString () + "/" + bagCapacity.ToString ();
		BagCapacityLabel2.text = s;
		BagCapacityShadow2.text = s;

		BounceAnim.Play ();
		BounceAnim2.Play ();
		
		Color col = Color.white;
		// Green-to-yellow-to-red ramp: value 0.25 gives r 0.5, g 1; value 0.75 gives r 1, g 0.5.
		if (value < 0.51f) {
			col.r = value*2f;
			col.g = 1f;
			col.b = 0f;
		}else {
			col.r = 1f;
			col.g = 1f-(value-0.5f)*2f;
			col.b = 0f;
		}

		BagGrothBar.color = col;
		BagGrothBar2.color = col;

		BagGrothBar.fillAmount = value;
		RectTransform rect = BagGrothBar2.rectTransform;
		Vector2 size = new Vector2();
		size = rect.sizeDelta;
		// The second bar's width is scaled rather than filled, reaching 231 units at full; value
		// 0.5 gives 115.5.
		size.x = 231f*value;
		rect.sizeDelta = size;
	}


	public delegate void BagControlEvent();
	public static event BagControlEvent bagIsFullEvent;
}
