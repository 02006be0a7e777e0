using UnityEngine;

/// <summary>
/// 応援（SNS・レビュー）まわり。
/// オプションの応援ウィンドウ（openWin / closeWin）、レビューのお願い（rebyuOuenOpen、サーバーの rebyuOn が 1 の間だけ、
/// プレイヤーが断ったら cVarRebyuOFF で保存して出さない）、ストアのページ（rebyu）、スクリーンショットの保存先（getImagePath）。
/// </summary>
public class SnsFunc : MonoBehaviour {

	public MainParameMana mainParaMana;
	/// <summary> スクリーンショットの間だけ隠すオプションの背景 </summary>
	public GameObject optionBackObj;
	/// <summary> 応援・レビューのお願いのウィンドウ </summary>
	public OuenWindowC ouenWindowC;

	/// <summary> サーバーから。1 ならレビューのお願いを出してよい（返事が来るまでは出さない） </summary>
	int rebyuOn = 0;

	/// <summary>
	/// 断った記録 "rebyuOFF"：[0] 0 まだ, 1 「後で」, 2 もう出さない　[1] その時のバージョン（153 など）
	/// </summary>
	int[] rebyuOFF;

	const string ssFileName = "tower_ss.png";

	void rebyuOFFLoad () {
		if (rebyuOFF == null) {
			rebyuOFF = ES2Load.LoadIntArray (2, "rebyuOFF");
		}
	}

	/// <summary>
	/// オプション（またはショップ）から応援ウィンドウを開いた時
	/// </summary>
	public void openWin () {
		ouenWindowC.ouenWinStart (1);
	}

	/// <summary>
	/// 応援ウィンドウを閉じた時（オプションの OK）
	/// </summary>
	public void closeWin () {
		ouenWindowC.gameObject.SetActive (false);
	}

	/// <summary>
	/// レビューのお願い。サーバーが許していて、プレイヤーが断っていない時だけ。
	/// 「後で」(1) はそのバージョンの間、ほかの断り (2) はずっと。rebyuMinVarInt より前のバージョンで断ったものは数えない。
	/// </summary>
	public void rebyuOuenOpen () {
		if (rebyuOn != 1) {
			return;
		}
		if (isRebyuOFF ()) {
			return;
		}
		ouenWindowC.ouenWinStart (0);
	}

	bool isRebyuOFF () {
		rebyuOFFLoad ();
		int mode = rebyuOFF [0];
		int var = rebyuOFF [1];
		if (mode == 0 || var < MainParameMana.rebyuMinVarInt) {
			return false;
		}
		if (mode == 1) {
			return var >= MainParameMana.currentVarInt;
		}
		return true;
	}

	/// <summary>
	/// サーバーの "rebyuOn"
	/// </summary>
	public void netRebyuOuenOk (int rebyuOn) {
		this.rebyuOn = rebyuOn;
	}

	/// <summary>
	/// レビューのお願いを止める。1 は最初のお願いの「後で」、2 はそれ以外の断り・報告。保存する
	/// </summary>
	public void cVarRebyuOFF (int mode) {
		rebyuOFFLoad ();
		rebyuOFF [0] = mode;
		rebyuOFF [1] = MainParameMana.currentVarInt;
		ES2Load.Save (rebyuOFF, "rebyuOFF");
	}

	/// <summary>
	/// ストアのページを開く（レビューした人にはもうお願いしない）
	/// </summary>
	public void rebyu () {
		string url;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			url = "https://store.example/ios/tower-game";
		} else {
			url = "https://store.example/android/tower-game";
		}
		Application.OpenURL (url);
		cVarRebyuOFF (2);
	}

	/// <summary>
	/// スクリーンショット（PNG）の保存先
	/// </summary>
	public string getImagePath () {
		return System.IO.Path.Combine (Application.persistentDataPath, ssFileName);
	}
}
