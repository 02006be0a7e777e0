using UnityEngine;

/// <summary>
/// 二つ目の動画広告ネットワーク（MovieADManager の mode 1）。読み込み・再生・結果の返し方は UnityAdsScript と同じ。
/// </summary>
public class ADFManager : UnityAdsScript
{
	/// <summary>
	/// 最初の読み込み（MovieADManager.init で一度）
	/// </summary>
	public void firstload () {
		initIDFunc();
	}
}
