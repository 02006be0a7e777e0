using UnityEngine;

/// <summary>
/// デバッグ用のスイッチ。NetOff = true でGetMIDが通信しない（出荷時はfalse）。
/// </summary>
public class DebugInfo : MonoBehaviour {
	public bool NetOff = false;
}
