/*
 * Draws the on-screen manager in the saved costume by copying sprites from the matching
 * ManagerCostumeUnit in managerSprites, and hands the same sprites to shop cells. Awake publishes
 * the instance through the static current, which other scripts use. Start applies the saved
 * costume and sets up the effect cache. setManagerCostume redraws the manager and plays a
 * one-second change animation.
 */
using UnityEngine;
using DG.Tweening;

public class ManagerCostumeControl : MonoBehaviour {

	public SpriteRenderer WorkFace;
	public SpriteRenderer NomalFace;
	public SpriteRenderer Body;
	public SpriteRenderer RightArm;
	public SpriteRenderer LeftArm;
	public SpriteRenderer Leg1;
	public SpriteRenderer Leg2;

	public ManagerCostumeUnit[] managerSprites;
	
	public GameObject ChangeAnim;

	/// <summary>
	/// Set in Awake, so the instance that woke most recently is the one other scripts reach.
	/// </summary>
	public static ManagerCostumeControl current;

	void Awake(){
		current = this;
	}
	

	void Start () {
		chageManagerCostume ();
		ManagerCostumeData.managerCostumeEffectSet ();
	}



	public void setManagerCostume(){


		chageManagerCostume ();

		SoundControl.EquipUp ();
		ChangeAnim.SetActive (true);
		// EndAnim hides the animation object after one second; each call schedules its own
		// EndAnim.
		Invoke ("EndAnim", 1f);
	}


	void EndAnim(){
		ChangeAnim.SetActive (false);
	}

	/// <summary>
	/// Uses the first unit whose costume matches. If none matches, the sprites stay as they were.
	/// </summary>
	void chageManagerCostume(){
		ManagerCostumeData.ManagerCostume costume = ManagerCostumeData.currentCostume;

		for (int i = 0; i < managerSprites.Length; i++) {
			ManagerCostumeUnit cos = managerSprites[i];
			if(cos.costume == costume){
				WorkFace.sprite = cos.WorkFace;
				NomalFace.sprite = cos.NomalFace;
				Body.sprite = cos.Body;
				RightArm.sprite = cos.RightArm;
				LeftArm.sprite = cos.LeftArm;
				Leg1.sprite = cos.Leg;
				Leg2.sprite = cos.Leg;
				return;
			}
		}
	}



	/// <summary>
	/// Returns five sprites in the order face, body, right arm, left arm, leg, or null when no unit
	/// matches.
	/// </summary>
	public Sprite[] GetHeadAndBodySprites(ManagerCostumeData.ManagerCostume costume){

		for (int i = 0; i < managerSprites.Length; i++) {
			ManagerCostumeUnit cos = managerSprites[i];
			if(cos.costume == costume){
				Sprite[] result = new Sprite[5];
				result[0] = cos.NomalFace;
				result[1] = cos.Body;
				result[2] = cos.RightArm;
				result[3] = cos.LeftArm;
				result[4] = cos.Leg;
				return result;
			}
		}
		return null;
	}
}
