/*
 * A one-button message window whose setStart sets texts, size and one of two marker objects, and
 * whose close hides it and runs a stored callback once.
 */
using UnityEngine;
using UnityEngine.UI;

public class YesWindow : MonoBehaviour {

	public Text titleText, title2Text, setumeiText, yesText;
	public RectTransform rectTF;
	public GameObject bikkuriObj,houtiObj;
	public delegate void Func1 ();
	Func1 gfunc;
	public void setStart(string titleStr, string setimeiStr, string yesStr, float sizeH = 320, float sizeW = 546,bool houti = false, Func1 func = null){

		if (title2Text != null) {
			titleText.text= title2Text.text = titleStr;
		} else {
			titleText.text = titleStr;
		}
		// Font size returns to 28 on every setStart, so setTextFont must be called after it to
		// take effect.
		setumeiText.fontSize = 28;
		setumeiText.text = setimeiStr;
		yesText.text = yesStr;
		Vector3 v = rectTF.sizeDelta;
		v.y = sizeH;
		v.x = sizeW;
		rectTF.sizeDelta = v;
		this.gameObject.SetActive (true);

		if (houtiObj != null) {
			houtiObj.SetActive (houti);
		}
		if (bikkuriObj != null) {
			bikkuriObj.SetActive (!houti);
		}
		// A null func leaves any earlier callback in place, so it still runs on the next close.
		if (func != null) {
			gfunc = func;
		}
	}
	public void setTextFont(int size){
		setumeiText.fontSize = size;
	}

	public void close(){
		this.gameObject.SetActive (false);
		// The callback is cleared, then runs once after hiding; it may open this window again with a new one.
		if (gfunc != null) {
			Func1 func = gfunc;
			gfunc = null;
			func ();
		}
	}
}
