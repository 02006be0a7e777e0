/*
 * Posts the best floor and MyManager.bestFloorSum to the ranking server, skipping floors not above
 * the last one this instance sent.
 */
using UnityEngine;

/// <summary>
/// ランキングに最上階を書く（MainGameUI.setBestFloor が最上階の変わるたびに呼ぶ）。前に送った階より高い時だけ送る。
/// </summary>
public class RankS1Write : ServerWrite {

	/// <summary>
	/// Starts at 0 on every launch.
	/// </summary>
	int sentFloor;//送った階

	public void startFunc(int bestFloor){
		if(bestFloor <= sentFloor){
			return;
		}
		sentFloor = bestFloor;
		POST("RankS1Write", new string[]{ "s_key", "s_id", "s_mid", "s_floor", "s_sum" },
			new string[]{ "YOUR_RANK_KEY", mainParaMana.getID() + string.Empty, mainParaMana.getPto15(2) + string.Empty,
				bestFloor + string.Empty, mainParaMana.mainC.myMana.bestFloorSum + string.Empty });
	}
}
