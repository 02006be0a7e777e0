/*
 * Switches a list row between an on and an off look by recoloring its background, name strip,
 * gauge and two marker images, and toggles whether the row responds to input.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoldierListContent_OnOff : MonoBehaviour {
	public Button button;

	public Image contentIm;
	public Image nameBack;
	public Image gauge;
	public Image gaugeBack;
	public Image onoffIm;
	public Image batuIm;
	public Image haniScrIm;

	//状態
	private int zyoutai=-1;

	//色指定
	private Color contentColor = new Color (104.0f / 255.0f, 116.0f / 255.0f, 135.0f / 255.0f);
	private Color nameBackColor = new Color (133.0f / 255.0f, 164.0f / 255.0f, 195.0f / 255.0f);

	private Color contentColor_off = new Color (0.3f, 0.32f, 0.38f);
	private Color nameBackColor_off = new Color (0.4f, 0.44f, 0.48f);

	private Color gaugeColor = new Color (124.0f / 255.0f, 206.0f / 255.0f, 1.0f);
	private Color gaugeBackColor = new Color (32.0f / 255.0f, 69.0f / 255.0f, 176.0f / 255.0f);
	private Color gaugeColor_off = new Color (0.82f, 0.48f, 0.65f);
	private Color gaugeBackColor_off = new Color (0.45f, 0.2f, 0.15f);


	/// <summary>
	/// zyoutai starts at -1, so the first on() or off() always repaints; repeated calls with the
	/// same state return early without touching any color.
	/// </summary>
	public void on(){
		if (zyoutai != 1) {
			zyoutai = 1;
		} else {
			return;
		}

		contentIm.color = contentColor;
		nameBack.color = nameBackColor;
		// Only RGB is changed and the image's current alpha is kept; the same copy is reused, so
		// batuIm also takes onoffIm's alpha.
		Color c = onoffIm.color;
		c.r = c.g = c.b = 0.8f;
		onoffIm.color = c;
		c.r = c.g = c.b = 0.1f;
		batuIm.color = c;

		gauge.color = gaugeColor;
		gaugeBack.color = gaugeBackColor;
	}
	public void off(){
		if (zyoutai != 0) {
			zyoutai = 0;
		} else {
			return;
		}
		contentIm.color = contentColor_off;
		nameBack.color = nameBackColor_off;

		Color c = onoffIm.color;
		c.r = c.g = c.b = 1f;
		onoffIm.color = c;
		batuIm.color = c;
		gauge.color = gaugeColor_off;
		gaugeBack.color = gaugeBackColor_off;

	}

	/// <summary>
	/// Disables the haniScrIm image and the button without changing colors or zyoutai.
	/// </summary>
	public void activeFlase(){
		haniScrIm.enabled = false;
		button.interactable = false;
	}
	public void activeTrue(){
		haniScrIm.enabled = true;
		button.interactable = true;
	}
}
