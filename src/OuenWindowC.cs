/*
 * Drives a small prompt window with three panels: ouenWinStart hides them all, then shows either
 * the first panel or, in mode 1, goes straight to the YES panel. Each button handler hides its
 * panel and the window, and most report to snsFunc through cVarRebyuOFF with 1 or 2, or open the
 * options screen through snsFunc.mainParaMana.windowUIMana.
 */
using UnityEngine;
using UnityEngine.UI;

public class OuenWindowC : MonoBehaviour{

	public SnsFunc snsFunc;

	public GameObject win1, winYES, winNO;
	public Text yesSetumei, atodeText;

	private int mode;

	public void ouenWinStart(int mode) {
		this.mode = mode;
		win1.SetActive(false);
		winYES.SetActive(false);
		winNO.SetActive(false);
		// Any mode other than 0 or 1 leaves every panel hidden and the window's active state and
		// atodeText unchanged, though yesSetumei is still set.
		if (mode == 0) {
			atodeText.text = L.g("後で");
			win1Start();
		} else if (mode == 1) {
			atodeText.text = L.g("閉じる");
			win1Start();
			win1YES ();
		}
		yesSetumei.text = "\n" + L.g("応援してくれると嬉しい")+ "<size=21>\n\n\n" + L.g("不具合があれば") + "</size>";

	}

	private void win1Start(){
		this.gameObject.SetActive (true);
		win1.SetActive (true);
	}

	public void win1YES(){
		winYES.SetActive (true);
		win1.SetActive (false);
	}
	public void win1NO(){
		winNO.SetActive (true);
		win1.SetActive (false);
		snsFunc.cVarRebyuOFF (2);
	}

	public void winYES_rebyu(){
		snsFunc.rebyu ();
		winYES.SetActive (false);
		this.gameObject.SetActive (false);
	}
	public void winYES_houkoku(){
		snsFunc.mainParaMana.windowUIMana.optionStart ();
		snsFunc.mainParaMana.windowUIMana.optionHoukoku ();
		winYES.SetActive (false);
		this.gameObject.SetActive (false);
		snsFunc.cVarRebyuOFF(2);
	}
	public void winYES_atode(){
		winYES.SetActive (false);
		this.gameObject.SetActive (false);
		// Only mode 0 reports 1; every other mode reports 2, the value win1NO and winYES_houkoku
		// also send.
		if (mode == 0) {
			snsFunc.cVarRebyuOFF (1);
		} else {
			snsFunc.cVarRebyuOFF (2);
		}
	}




	public void winNO_houkoku(){
		snsFunc.mainParaMana.windowUIMana.optionStart ();
		snsFunc.mainParaMana.windowUIMana.optionHoukoku ();
		winNO.SetActive (false);
		this.gameObject.SetActive (false);
	}
	public void winNO_close(){
		winNO.SetActive (false);
		this.gameObject.SetActive (false);
	}
}
