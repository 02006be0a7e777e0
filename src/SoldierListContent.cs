/*
 * Holds UI references for one soldier row and has no methods of its own. LVUP, LVUP10, LVUP100 and
 * OnOff each appear as a ButtonScriptUpDownClick and a Button, and SLCOnOff points to the
 * component that recolors this row between its on and off states.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoldierListContent : MonoBehaviour {
	public SoldierListContent_OnOff SLCOnOff;
	public ButtonScriptUpDownClick buttonCLVUP;
	public ButtonScriptUpDownClick buttonCLVUP10;
	public ButtonScriptUpDownClick buttonCLVUP100;
	public ButtonScriptUpDownClick buttonCOnOff;
	public Button buttonLVUP;
	public Button buttonLVUP10;
	public Button buttonLVUP100;
	public Button buttonOnOff;

	public Image contentIm;
	public Image nameBack;
	public Image contentListGauge;
	public Image imageIcon;
	public Image bikkuriIcon;

	public Text textLVUP10;
	public Text textLVUP100;
	public Text textName;
	public Text textLV;
	public Text textHP;
	public Text textATK;
	public Text textSPEED;
	public Text textAddTime;
	public Text textCost;
	public Text textLvUpTitle;

	public Text textPHP;
	public Text textPATK;
	public Text textPSPEED;
	public Text textPAddTime;


}
