using UnityEngine;

/// <summary>
/// プレイヤーの ID と MID をサーバーに書く（MID が分かって firstInit が終わった後、起動ごとに1回）。
/// </summary>
public class PlayerMIDWrite1 : ServerWrite {

	public void startFunc(){
		POST("PlayerMIDWrite1", new string[]{ "s_key", "s_id", "s_mid", "s_os", "s_lan", "s_var" },
			new string[]{ "YOUR_PLAYER_KEY", mainParaMana.getID() + string.Empty, mainParaMana.getPto15(2) + string.Empty,
				osNum(), L.getContry() + string.Empty, mainParaMana.getVerStr() });
	}
}
