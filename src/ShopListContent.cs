/*
 * Holds UI references for one shop row, with LVUP and Kounyu2 each kept as both a
 * ButtonScriptUpDownClick and a Button; it has no methods, so other code does all the work.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopListContent : MonoBehaviour {
	public ButtonScriptUpDownClick buttonCLVUP;
	public ButtonScriptUpDownClick buttonCKounyu2;
	public Button buttonLVUP;
	public Button buttonKounyu2;
	public Image buttonIcon;
	public Image imageIcon;
	public Text textName;
	public Text textSetumei;
	public Text textCost;
	public Text textKounyu2Cost;
	public Text textLvUpTitle;
	public Text textKounyu2Title;
	public RectTransform imageIconRT;
	public GameObject buttonKounyuu2Obj;
}
