/*
 * Wraps Easy Save 2 so that each load falls back to a value supplied by the caller when the key is
 * absent. Scalar loads go through tryLoad, which checks ES2.Exists before reading. Array loads go
 * through loadArray, which also pads shorter saved arrays to the requested length, so slots added
 * later read as 0 or null. Saves pass straight to ES2, with the type fixed by the overload.
 */
using UnityEngine;
using System;

/// <summary>
/// Easy Save 2 (ES2) の読み書きをまとめたもの。
/// Load はキーがあれば保存された値、なければ初期値を返す。
/// 配列は、なければ指定の長さの0の配列（string は null の配列）。保存された配列が指定より短ければ
/// 指定の長さまで0（null）で伸ばして返す。長さ0を指定してキーがなければ null（古い形式のキーの確認用）。
/// </summary>
public static class ES2Load {

	public static bool fileCheck(string key){
		return ES2.Exists(key);
	}

	public static void Delete(string key){
		ES2.Delete(key);
	}

	static bool tryLoad<T>(string key, out T v){
		// Set first so the out value is defined on the false path.
		v = default(T);
		if (!ES2.Exists(key)) {
			return false;
		}
		v = ES2.Load<T>(key);
		return true;
	}

	static T[] loadArray<T>(int length, string key){
		T[] v;
		// A stored null array is treated like a missing key.
		if (!tryLoad<T[]>(key, out v) || v == null) {
			// A length of 0 or less lets the caller tell a missing key apart by the null result.
			if (length <= 0) {
				return null;
			}
			return new T[length];
		}
		// Saved [5,6] with length 4 gives [5,6,0,0], while a saved array longer than length is
		// returned whole, not cut.
		if (v.Length < length) {
			T[] n = new T[length];
			Array.Copy(v, n, v.Length);
			v = n;
		}
		return v;
	}

	#region Load

	public static bool LoadBool(bool defaultValue, string key){
		bool v;
		return tryLoad<bool>(key, out v) ? v : defaultValue;
	}

	public static int LoadInt(int defaultValue, string key){
		int v;
		return tryLoad<int>(key, out v) ? v : defaultValue;
	}

	public static float LoadFloat(float defaultValue, string key){
		float v;
		return tryLoad<float>(key, out v) ? v : defaultValue;
	}

	public static double LoadDouble(double defaultValue, string key){
		double v;
		return tryLoad<double>(key, out v) ? v : defaultValue;
	}

	/// <summary>
	/// notExistsOn が true なら、キーが無いときは notExistsValue を返す（コインが無いことを見分ける用）。
	/// </summary>
	public static double LoadDouble(double defaultValue, string key, bool notExistsOn, double notExistsValue){
		// Checked before the normal load, so a missing key yields notExistsValue rather than
		// defaultValue.
		if (notExistsOn && !ES2.Exists(key)) {
			return notExistsValue;
		}
		return LoadDouble(defaultValue, key);
	}

	public static string LoadString(string defaultValue, string key){
		string v;
		// A stored null string also falls back to the default.
		return (tryLoad<string>(key, out v) && v != null) ? v : defaultValue;
	}

	public static int[] LoadIntArray(int length, string key){
		return loadArray<int>(length, key);
	}

	public static float[] LoadFloatArray(int length, string key){
		return loadArray<float>(length, key);
	}

	public static double[] LoadDoubleArray(int length, string key){
		return loadArray<double>(length, key);
	}

	public static string[] LoadStringArray(int length, string key){
		return loadArray<string>(length, key);
	}

	#endregion

	#region Save

	public static void Save(int value, string key){
		ES2.Save<int>(value, key);
	}

	public static void Save(bool value, string key){
		ES2.Save<bool>(value, key);
	}

	public static void Save(double value, string key){
		ES2.Save<double>(value, key);
	}

	public static void Save(int[] value, string key){
		ES2.Save<int[]>(value, key);
	}

	public static void Save(double[] value, string key){
		ES2.Save<double[]>(value, key);
	}

	public static void Save(string[] value, string key){
		ES2.Save<string[]>(value, key);
	}

	#endregion
}
