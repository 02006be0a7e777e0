/*
 * Lets any code test a screen position against the rect of the last enabled instance through
 * static state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMouseOverHantei : MonoBehaviour {
	public RectTransform rt;
	public static RectTransform strt;

	public static UIMouseOverHantei instance;


	void Start () {
	
	}

	void Update () {
	
	}

	void OnEnable(){
		// The last enabled instance wins; disabling it clears instance but leaves strt set.
		instance = this;  
		strt = rt;
	}

	void OnDisable(){
		instance = null;
	}

	public static bool IsMouseOver(Vector3 mPos) {     
		if (instance == null) {
			return false;
		}
		// Tests the point against a box extending up and right from the rect's world pivot by size
		// times lossyScale: pivot (100,50), size 200x80, scale 1 accepts (150,90) but not (90,60).
		mPos -= strt.position;
		Vector3 scale = strt.sizeDelta;
		scale.x *= strt.lossyScale.x;
		scale.y *= strt.lossyScale.y;
		scale.z *= strt.lossyScale.z;
		if (mPos.x >=0 && mPos.y >=0 && mPos.x <= scale.x && mPos.y <= scale.y) {
			return true;
		}
		return false;
	}
}
