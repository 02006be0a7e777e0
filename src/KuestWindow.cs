/*
 * Plain holder for window texts plus icon and count arrays.
 */
using UnityEngine;
using UnityEngine.UI;


public class KuestWindow:MonoBehaviour {
	public Text setumei;
	public Text numFloorText;
	public Text numTimeText;
	
	public Image[] getIco;
	public Text[] getNum;

}
