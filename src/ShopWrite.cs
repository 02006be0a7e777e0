/*
 * Posts the player's ID and MID with the crystals used and bought; no end callback is passed, so
 * the result is not checked.
 */
using UnityEngine;

/// <summary>
/// 使ったクリスタルと買ったクリスタルの数をサーバーに書く（MainParameMana が 起動25秒後・MID取得3秒後・使って5秒後に呼ぶ）。
/// </summary>
public class ShopWrite : ServerWrite {

	public void useCrystalInf(int useCrystal, int crystalBuyTimes){
		POST("ShopWrite", new string[]{ "s_key", "s_id", "s_mid", "s_use", "s_buy" },
			new string[]{ "YOUR_SHOP_KEY", mainParaMana.getID() + string.Empty, mainParaMana.getPto15(2) + string.Empty,
				useCrystal + string.Empty, crystalBuyTimes + string.Empty });
	}
}
