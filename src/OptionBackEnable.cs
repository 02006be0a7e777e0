/*
 * Captures a screenshot without the option backdrop: it hides the backdrop, waits for rendering to
 * finish, saves the screen minus a top strip as PNG to snsFuncC's path, then shows the backdrop
 * again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OptionBackEnable : MonoBehaviour {

	public SnsFunc snsFuncC;
	public MainGameUI mainGameUIC;
	public void ssFunc(){
		
		StartCoroutine(ssFuncIE());
	}

	IEnumerator ssFuncIE(){
		
		string save_file_path = snsFuncC.getImagePath();
		
        snsFuncC.optionBackObj.SetActive(false);
		yield return new WaitForEndOfFrame();



        float multi = Screen.width/800.0f;
		// The strip height scales from an 800-wide layout: width 1600 with zero offset cuts 208
		// pixels.
		int iyU = (int)((104 + mainGameUIC.tMBUIRTposZureY) * multi);

		
        Texture2D tex = new Texture2D(Screen.width, Screen.height-iyU, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height-iyU), 0, 0, false);
		tex.Apply(false);
		
		System.IO.File.WriteAllBytes(save_file_path, tex.EncodeToPNG());
		Destroy(tex);
		
        snsFuncC.optionBackObj.SetActive(true);
		
		yield return new WaitForEndOfFrame();

		
		
	}
}
