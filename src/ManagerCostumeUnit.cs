/*
 * Holds one costume's sprite set, matched by its costume field in ManagerCostumeControl.
 */
using UnityEngine;

public class ManagerCostumeUnit : MonoBehaviour {

	public ManagerCostumeData.ManagerCostume costume;
	public Sprite WorkFace;
	public Sprite NomalFace;
	public Sprite Body;
	public Sprite RightArm;
	public Sprite LeftArm;
	public Sprite Leg;
}
