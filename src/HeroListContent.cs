/*
 * Holds references to one hero list row's UI parts for other code to fill: section objects,
 * level-up buttons and images, and stat, name, description and cost texts. It has no behavior of
 * its own.
 */
using UnityEngine;

using UnityEngine.UI;

public class HeroListContent : MonoBehaviour {
	public GameObject hero;
	public GameObject skill;
	public GameObject option;

	/// <summary>
	/// These report down, up and click, with their buttonId, to whatever delegates other code
	/// assigns.
	/// </summary>
	public ButtonScriptUpDownClick buttonCLVUP;
	public ButtonScriptUpDownClick buttonCLVUP10;
	public ButtonScriptUpDownClick buttonCLVUP100;
	
	public Image contentImage;
	public Image buttonLVUPImage;
	public Image kasenImage;
    
    public Button buttonLVUP;
	public Button buttonLVUP10;
	public Button buttonLVUP100;

	public Image imageLVUP;
	public Text textLVUP10;
	public Text textLVUP100;
	
	public Image imageBack;
	public Image imageIcon;
    public Image bikkuriIcon;
    
    public Text textLV;
	public Text textHP;
	public Text textATK;
	public Text textSPEED;
	public Text textCost;
    public Text textLvUpTitle;

    public Text textName;
	public Text textSetumei;
	public Text textZyouken;
    
    public Text textGenzai;
    public Text textAtai;

    public Text textPHP;
	public Text textPATK;
	public Text textPSPEED;
}
