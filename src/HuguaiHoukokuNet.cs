/*
 * Sends a player's bug report through the inherited POST together with the ID, version, OS number,
 * device model and language, and passes the outcome to houkokuEnd. houkokuOpen fills in the
 * explanation text, houkokuSend posts the report, and houkokuEnd either clears the text and thanks
 * the player or shows the network warning.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 不具合報告のウィンドウ（WindowUIMana.windowHoukoku の上）。プレイヤーの書いた文（houkokuText）を
/// ID（getOutID）とバージョン（getVerStr）と一緒にサーバーに送る。届いたらお礼、届かなかったらネットの警告。
/// </summary>
public class HuguaiHoukokuNet : ServerWrite {

	/// <summary> 説明（ID とバージョンも出す） </summary>
	public Text houkokuSetumei;
	/// <summary> プレイヤーが書いた不具合の内容（入力欄の文字） </summary>
	public Text houkokuText;
	/// <summary> 送信ボタン </summary>
	public Button houkokuSendButton;

	void Awake () {
		// The send button is wired up once here.
		houkokuSendButton.onClick.AddListener (houkokuSend);
	}

	//届いたらお礼、届かなかったらネットの警告
	void houkokuEnd (bool ok) {
		if (ok) {
			// The text is cleared only on success, so a failed report can be sent again.
			houkokuText.text = string.Empty;
			mainParaMana.windowUIMana.yesWindowStart(L.g("不具合報告"), L.g("送信しました。ありがとうございました！"), L.g("閉じる"));
		} else {
			mainParaMana.windowUIMana.notNetWarning(true, false);
		}
	}

	/// <summary>
	/// オプションから不具合報告を開いた時
	/// </summary>
	public void houkokuOpen () {
		houkokuSetumei.text = L.g("不具合の内容を書いて送信してください") + "\n" + mainParaMana.getOutID() + "  Ver " + MainParameMana.currentVar;
	}

	/// <summary>
	/// 送信ボタン
	/// </summary>
	public void houkokuSend () {
		SE.ok();
		// When notNetWarning() returns true, nothing is sent.
		if (mainParaMana.windowUIMana.notNetWarning()) {
			return;
		}
		// Field names and values pair up by position, so both arrays must keep the same order and
		// the same length of 7.
		POST("HuguaiHoukoku", new string[]{ "s_key", "s_id", "s_var", "s_os", "s_model", "s_lan", "s_text" },
			new string[]{ "YOUR_HOUKOKU_KEY", mainParaMana.getOutID(), mainParaMana.getVerStr(), osNum(),
				SystemInfo.deviceModel, L.getContry() + string.Empty, houkokuText.text }, houkokuEnd);
	}
}
