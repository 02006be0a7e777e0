/*
 * Computes once in Awake the side margin, in UI units, around a 720-wide layout scaled to the
 * screen height.
 */
using UnityEngine;

/// <summary>
/// 画面の横幅とUIの横幅の差。marginW = UIの左右の余白（UI単位）。
/// UIは高さ1280に合わせて拡大縮小されるので、縦長の画面ほど余白は小さく、横長ほど大きい。
/// </summary>
public class ScreenTTK : MonoBehaviour {
	/// <summary> UIの基準の幅と高さ </summary>
	const float uiW = 720f, uiH = 1280f;

	public float marginW;

	void Awake () {
		marginUpd();
	}

	void marginUpd(){
		// 高さに合わせた時のUI単位での画面の幅
		float screenW = (float)Screen.width / Screen.height * uiH;
		// A 1080×1080 screen gives a width of 1280 and a margin of 280; narrower screens clamp to
		// 0.
		marginW = (screenW - uiW) * 0.5f;
		if (marginW < 0f) {
			marginW = 0f;
		}
	}
}
