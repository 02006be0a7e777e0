using UnityEngine;

/// <summary>
/// 値を入れておくだけの入れ物（コインの生の値）。set で保持する。
/// </summary>
public class intTTK2 {
	double v;

	public void set(double v){
		this.v = v;
	}
}
