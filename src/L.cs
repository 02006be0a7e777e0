/*
 * Static text and number helpers. g returns its UI key unchanged, g_item looks up item text loaded
 * lazily from Resources, and Tani formats large numbers with Japanese units. getContry maps the
 * system language to an index from 0 to 6, and LZ uses that index to pick one of its per-language
 * values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 文言と数字の表記。
/// g: UIの文言。キーは日本語の文言そのものなので、キーをそのまま返す。
/// g_item: アイテムの文言（Resources/ItemText.txt の "キー=値" の行、値の中の \n は改行）。
/// Tani: 数字を 万・億・兆・京・垓… の単位つき、有効数字4桁（切り捨て）で書く。例 12345 → "1.234万"、999 → "999"。
/// LZ: 言語ごとの調整値。順番は getContry と同じ
///   0 日本語, 1 英語, 2 中国語(簡体), 3 中国語(繁体), 4 韓国語, 5 ほかのヨーロッパの言語（独仏西伊葡露など）, 6 それ以外。
/// getContry: 言語番号（上の順番と同じ）。サーバーにも送る。
/// </summary>
public static class L {

	static Dictionary<string, string> itemText;

	public static string g(string key){
		return key;
	}

	public static string g_item(string key){
		// Loaded on first use; itemTextLoad always leaves a non-null dictionary, even when the
		// asset is missing, so loading is not retried.
		if (itemText == null) {
			itemTextLoad();
		}
		string s;
		if (itemText.TryGetValue(key, out s)) {
			return s;
		}
		return key;
	}

	static void itemTextLoad(){
		itemText = new Dictionary<string, string>();
		TextAsset ta = Resources.Load<TextAsset>("ItemText");
		if (ta == null || ta.text == null) {
			return;
		}
		// Removing CR makes CRLF and LF files split the same way.
		string[] lines = ta.text.Replace("\r", string.Empty).Split('\n');
		for (int i = 0; i < lines.Length; i++) {
			string line = lines[i];
			// 空行と # で始まる行は読まない
			if (line.Length == 0 || line[0] == '#') continue;
			int p = line.IndexOf('=');
			// Lines with no '=' or an empty key are skipped; a later duplicate key overwrites an
			// earlier one, and only the key is trimmed.
			if (p <= 0) continue;
			itemText[line.Substring(0, p).Trim()] = line.Substring(p + 1).Replace("\\n", "\n");
		}
	}

	/// <summary> 4桁ごとの単位 </summary>
	static readonly string[] taniStr = new string[]{ string.Empty, "万", "億", "兆", "京", "垓", "秭", "穣", "溝", "澗", "正", "載", "極" };

	public static string Tani(double value){
		// NaN and infinities are returned in their default string form.
		if (double.IsNaN(value) || double.IsInfinity(value)) {
			return value.ToString();
		}
		string fugou = string.Empty;
		if (value < 0) {
			fugou = "-";
			value = -value;
		}
		// 1万未満は整数で
		if (value < 10000) {
			// Floor truncates, so 9999.9 becomes "9999".
			return fugou + Math.Floor(value).ToString("0");
		}
		int t = 0;
		double m = value;
		// Divides by 10000 once per unit, stopping at the last unit (index 12).
		while (m >= 10000 && t < taniStr.Length - 1) {
			m /= 10000;
			t++;
		}
		// This happens only for values of 10^52 or more, which keep m at 10000 or above after 12
		// divisions.
		if (m >= 10000) {
			// 極より大きい時は単位の前が4桁を超える
			return fugou + Math.Floor(m).ToString("0") + taniStr[t];
		}
		// 整数部の桁数 1〜4、残りを小数に（有効数字4桁）
		int keta = (m >= 1000) ? 4 : (m >= 100) ? 3 : (m >= 10) ? 2 : 1;
		int syousuu = 4 - keta;
		double bai = Math.Pow(10, syousuu);
		// 割り算の誤差で 1.1 が 1.0999… にならないように少し足す
		double k = Math.Floor(m * bai * (1 + 1e-12));
		// "0.###" drops trailing zeros, so 10000 gives "1万"; InvariantCulture keeps a dot as the
		// decimal point on any device locale.
		string s = (k / bai).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
		return fugou + s + taniStr[t];
	}

	/// <summary>
	/// 0 日本語, 1 英語, 2 中国語(簡体), 3 中国語(繁体), 4 韓国語, 5 ほかのヨーロッパの言語, 6 それ以外
	/// </summary>
	public static int getContry(){
		switch (Application.systemLanguage) {
		case SystemLanguage.Japanese:
			return 0;
		case SystemLanguage.English:
			return 1;
		case SystemLanguage.ChineseSimplified:
		// The generic Chinese value is treated as simplified.
		case SystemLanguage.Chinese:
			return 2;
		case SystemLanguage.ChineseTraditional:
			return 3;
		case SystemLanguage.Korean:
			return 4;
		case SystemLanguage.German:
		case SystemLanguage.French:
		case SystemLanguage.Spanish:
		case SystemLanguage.Italian:
		case SystemLanguage.Portuguese:
		case SystemLanguage.Russian:
		case SystemLanguage.Dutch:
			return 5;
		}
		return 6;
	}

	public static float LZ(float ja, float en, float zhHans, float zhHant, float ko, float eu, float other){
		switch (getContry()) {
		case 0: return ja;
		case 1: return en;
		case 2: return zhHans;
		case 3: return zhHant;
		case 4: return ko;
		case 5: return eu;
		}
		return other;
	}
}
