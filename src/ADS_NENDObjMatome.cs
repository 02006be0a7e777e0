/*
 * Animates one ad frame by scaling its transform relative to the scale captured in Awake, and
 * Update advances whichever animeMode is set over animeTimeMax seconds. setChangeAOn grows the
 * frame's width from 0 to full. setChangeAOff shrinks it, and then offEnd hides the object and
 * runs the stored callback once. tempOff and tempOn hide and restore the frame while changeOn
 * keeps track of whether it should be shown.
 */
using System;
using UnityEngine;

/// <summary>
/// ゲーム中のネイティブ広告の枠（日本語の時だけ NativeAdMana が使う）。
/// setChangeAOn で開く（横に伸びて出てくる）、setChangeAOff で閉じて（縮んで消える）から次の広告を作る関数を呼ぶ。
/// オプションの間は tempOff / tempOn で隠す・戻す。action はリストを閉じた時の目立たせる動き（ぴょこん）。
/// </summary>
public class ADS_NENDObjMatome : MonoBehaviour {

	/// <summary>
	/// With frames of about 1/60 s, each animation reaches t = 1 after roughly 12 frames.
	/// </summary>
	const float animeTimeMax = 0.2f;

	/// <summary> 開いている（setChangeAOn から setChangeAOff まで） </summary>
	bool changeOn;
	/// <summary> 0 なし, 1 開く, 2 閉じる, 3 ぴょこん </summary>
	int animeMode;
	float animeTime;
	Action activeOffFunc;
	Vector3 kihonScale = Vector3.one;

	void Awake () {
		// Every animation scales from this base, so setScaleX(0.5) on a base of (2,2,1) gives
		// (1,2,1).
		kihonScale = transform.localScale;
	}

	/// <summary> オプションを閉じた後。開いていたら戻す </summary>
	public void tempOn () {
		if (changeOn) {
			gameObject.SetActive (true);
			setScaleX (1);
		}
	}

	/// <summary> オプションを開いている間は隠す </summary>
	public void tempOff () {
		// Update never runs on an inactive object, so a close cut short here is finished at once
		// and its callback still runs.
		if (animeMode == 2) {
			offEnd ();
		}
		gameObject.SetActive (false);
	}

	/// <summary> 広告を出す </summary>
	public void setChangeAOn () {
		changeOn = true;
		// Drops any callback from a close that has not finished, so reopening cancels it.
		activeOffFunc = null;
		gameObject.SetActive (true);
		setScaleX (0);
		animeMode = 1;
		animeTime = 0;
	}

	/// <summary> 広告を閉じる。閉じ終わったら activeOffFunc（次の広告の準備） </summary>
	public void setChangeAOff (Action activeOffFunc) {
		changeOn = false;
		this.activeOffFunc = activeOffFunc;
		// An inactive object gets no Update calls, so the close completes immediately and the
		// callback runs now.
		if (!gameObject.activeInHierarchy) {
			offEnd ();
			return;
		}
		animeMode = 2;
		animeTime = 0;
	}

	/// <summary> 目立たせる動き </summary>
	public void action () {
		// The bounce only starts while the frame is shown, visible and idle, so it never
		// interrupts an open or a close.
		if (!changeOn || !gameObject.activeInHierarchy || animeMode != 0) {
			return;
		}
		animeMode = 3;
		animeTime = 0;
	}

	void offEnd () {
		animeMode = 0;
		setScaleX (1);
		gameObject.SetActive (false);
		// The field is cleared before the call, so if the callback closes the frame again, its new
		// callback is kept rather than wiped.
		Action f = activeOffFunc;
		activeOffFunc = null;
		if (f != null) {
			f ();
		}
	}

	void setScaleX (float x) {
		Vector3 s = kihonScale;
		s.x *= x;
		transform.localScale = s;
	}

	void Update () {
		if (animeMode == 0) {
			return;
		}
		animeTime += Time.deltaTime;
		float t = Mathf.Clamp01 (animeTime / animeTimeMax);
		if (animeMode == 1) {
			setScaleX (t);
			if (t >= 1) {
				animeMode = 0;
			}
		} else if (animeMode == 2) {
			setScaleX (1 - t);
			if (t >= 1) {
				offEnd ();
			}
		} else if (animeMode == 3) {
			// 1 → 1.12 → 1
			Vector3 s = kihonScale;
			// sin(t·π) is 0 at both ends and 1 at t = 0.5, so the scale peaks at 1.12× halfway; at
			// t = 0.25 it is about 1.085.
			float p = 1 + Mathf.Sin (t * Mathf.PI) * 0.12f;
			s.x *= p;
			s.y *= p;
			transform.localScale = s;
			if (t >= 1) {
				// Restores the exact base, because sin(π) in floats leaves a tiny offset.
				transform.localScale = kihonScale;
				animeMode = 0;
			}
		}
	}
}
