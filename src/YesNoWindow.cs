/*
 * A reusable confirmation window: setStart fills its four texts, stores the yes and no callbacks,
 * sets its height and shows it; either button then hides it, tells windowUIMana when wallBackOn
 * was set, and runs its callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class YesNoWindow : MonoBehaviour {

	public WindowUIMana windowUIMana;
	private bool wallBackOn;
	public RectTransform rectTF;
	public Text titleText, setumeiText, noText, yesText;
	public delegate void yesFunc ();
	public delegate void noFunc ();
	public yesFunc yes;
	 public noFunc no;

	/// <summary>
	/// no defaults to null, so the No button may only close; each call replaces both callbacks and
	/// wallBackOn.
	/// </summary>
	public void setStart(string titleStr, string setimeiStr, string yesStr, string noStr, yesFunc yes, noFunc no = null, float sizeH = 331, bool wallBackOn = false){
		titleText.text = titleStr;
		setumeiText.text = setimeiStr;
		yesText.text = yesStr;
		noText.text = noStr;
		this.yes = yes;
		this.no = no;
		Vector3 v = rectTF.sizeDelta;
		v.y = sizeH;
		rectTF.sizeDelta = v;
		this.wallBackOn = wallBackOn;
		this.gameObject.SetActive (true);
	}

	public void onYesFunc(){
		// The window hides before the callback runs, so a callback may reopen it via setStart.
		this.gameObject.SetActive (false);
		if (wallBackOn) {
			windowUIMana.yesNoWindowClose_wallBackOn ();
		}
		//yes delegate
		if (yes != null) {
			yes ();
		}
	}
	public void onNoFunc(){
		this.gameObject.SetActive (false);
		if (wallBackOn) {
			windowUIMana.yesNoWindowClose_wallBackOn ();
		}
		//no delegate
		if (no != null) {
			no ();
		}
	}
}
