/*
 * Shows a floating blue chest at a random spot in view for 30 seconds; a tap inside its box hides
 * it and opens the video ad window. MainGame calls setAoTkarabako to show the chest and, while on
 * is true, forwards taps to setMpos as world positions. Update moves the chest, fades it in and
 * out, and hides it when the time runs out.
 */
using UnityEngine;

/// <summary>
/// 雲に乗った青い宝箱（動画広告の秘密道具）。MainGame のタイマーが切れたら setAoTkarabako で塔の見えている所に出て、
/// しばらく（hyouziTimeMax 秒）ふわふわ浮かぶ。タップされたら（MainGame が setMpos にワールド座標を渡す）
/// 動画広告のウィンドウ（WindowUIMana.dougaWindowStart）を開いて消える。消えたら on = false で MainGame のタイマーがまた進む。
/// </summary>
public class KumoTakarabako : MonoBehaviour {

	public MainGame mainC;
	/// <summary> 宝箱の絵。Awake で子 "aoTakarabako" として作る </summary>
	SpriteRenderer aoTakarabakoSR;

	/// <summary> 表示中（MainGame はこの間タイマーを止めて、タップを setMpos に渡す） </summary>
	public bool on;

	const float hyouziTimeMax = 30f;//表示時間
	const float atariX = 60f;//当たり判定の幅（半分）
	const float atariY = 60f;

	float hyouziTime;
	Vector3 kihonPos;//出した場所

	void Awake () {
		GameObject g = new GameObject ("aoTakarabako");
		g.transform.SetParent (transform, false);
		aoTakarabakoSR = g.AddComponent<SpriteRenderer> ();
		// The sprite is loaded from Resources by name.
		aoTakarabakoSR.sprite = Resources.Load<Sprite> ("aoTakarabako");
		aoTakarabakoSR.gameObject.SetActive (false);
		on = false;
	}

	/// <summary>
	/// 青い宝箱を出す。カメラに映っている塔の中（下のUIより上）のランダムな場所
	/// </summary>
	public void setAoTkarabako () {
		Camera cam = mainC.gameCamera;
		float size = cam.orthographicSize;
		Vector3 v = cam.transform.position;
		// x is an absolute world range, not relative to the camera; y is 5%–45% of
		// orthographicSize above the camera center, so the chest lands in the upper half of the
		// view.
		v.x = Random.Range (-130f, 130f);
		v.y += Random.Range (0.05f, 0.45f) * size;
		v.z = 0;
		kihonPos = v;
		aoTakarabakoSR.transform.position = v;
		Color c = aoTakarabakoSR.color;
		// Starts fully transparent; Update fades it in.
		c.a = 0;
		aoTakarabakoSR.color = c;
		aoTakarabakoSR.gameObject.SetActive (true);
		hyouziTime = 0;
		on = true;
		Vector3 sp = cam.WorldToScreenPoint (v);
		Debug.Log ("aoTakarabako on (screen " + (int)sp.x + " " + (int)sp.y + ")");
	}

	/// <summary>
	/// 表示中のタップ（ワールド座標）。宝箱に当たったら動画広告のウィンドウを開いて消える
	/// </summary>
	public void setMpos (Vector3 mPos) {
		if (!on) {
			return;
		}
		Vector3 p = aoTakarabakoSR.transform.position;
		// The hit box is 120 x 120 world units centered on the chest's current position, drift
		// included.
		if (Mathf.Abs (mPos.x - p.x) <= atariX && Mathf.Abs (mPos.y - p.y) <= atariY) {
			off ();
			mainC.windowUIMana.dougaWindowStart ();
		}
	}

	void off () {
		on = false;
		aoTakarabakoSR.gameObject.SetActive (false);
	}

	void Update () {
		if (!on) {
			return;
		}
		hyouziTime += Time.deltaTime;
		// ふわふわ（雲）。最初の1秒で出てきて、最後の1秒で消えていく
		Vector3 v = kihonPos;
		// Drifts up to ±12 on x and ±6 on y around kihonPos, at different rates so the path does
		// not repeat each cycle.
		v.x += Mathf.Sin (hyouziTime * 0.8f) * 12f;
		v.y += Mathf.Sin (hyouziTime * 2.1f) * 6f;
		aoTakarabakoSR.transform.position = v;
		Color c = aoTakarabakoSR.color;
		// Alpha is the smaller of elapsed and remaining time, clamped: 0.5 at 0.5 s, 1 at 15 s,
		// and 0.5 again at 29.5 s.
		c.a = Mathf.Clamp01 (Mathf.Min (hyouziTime, hyouziTimeMax - hyouziTime));
		aoTakarabakoSR.color = c;

		if (hyouziTime >= hyouziTimeMax) {
			off ();
		}
	}
}
