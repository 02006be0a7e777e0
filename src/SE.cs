using UnityEngine;

/// <summary>
/// Plays sound effects and fades the BGM around a record reset; the static instance lets ok() and
/// buy() be called without a reference.
/// </summary>
public class SE : MonoBehaviour {
	public AudioSource sound;			//AudioSource
	public static SE instance;				//static
	public AudioClip seSyoukan;			//召喚
	public AudioClip seOk;				//ok
	public AudioClip seBuy;				//buy
	public AudioClip seTouZouka;		//begin
	public AudioClip seresetOnSE;		//記録削除

	public AudioSource bgm;				//BGM
	int resetOn;						//記録削除SE再生用
	int startOn;						//はじめからSE再生用
	float BGMVol = 0.31f;				//BGMのボリューム
	float bgmTime;//bgmタイム
	// Use this for initialization
	void Start () {
		// instance is set in Start, so calling ok() or buy() before this object's Start has run finds
		// instance null.
		instance = this;
	}
	//召喚
	public void syoukan(){
		sound.PlayOneShot(seSyoukan);
	}
	//ok
	public static void ok (){
		instance.sound.PlayOneShot(instance.seOk);
	}
	//buy
	public static void buy(){
		instance.sound.PlayOneShot(instance.seBuy);
	}
	//begin（げーむスタート）
	public void touZouka(){
		sound.PlayOneShot(seTouZouka);
	}
	//記録削除SE
	public void resetOnSE(){
		sound.PlayOneShot(seresetOnSE);
	}
	//記録削除
	public void gameReset(){
		if(bgm.enabled == false)
			return;
		resetOn = 1;
		// Restarts the fade clock; Update then lowers the volume from BGMVol to zero over 0.8
		// seconds.
		bgmTime = 0.0f;
		bgm.volume = BGMVol;
	}
	//記録削除終了
	public void gameResetEnd(){
		if(bgm.enabled == false)
			return;
		// Toggling enabled restarts the BGM from the beginning at 60% volume.
		bgm.enabled = false;
		bgm.volume = BGMVol * 0.6f;
		bgm.enabled = true;
		bgmTime = 0.0f;
		startOn = 1;
	}
	// Update is called once per frame
	void Update () {
		//記録削除時bgm音量
		if(resetOn >= 1 && resetOn <= 2){
			bgmTime += Time.deltaTime;
			float Lerp = bgmTime / 0.8f;
			float per = 1.0f - Lerp;
			bgm.volume = per * BGMVol;
			// The reset sound plays once, when per drops to 0.975 (about 0.02 s into the fade);
			// resetOn 2 stops it repeating.
			if(per <= 0.975f && resetOn == 1){
				resetOn = 2;
				resetOnSE();
			}
			if(per <= 0.0f){
				resetOn = 0;
			}
		}
		//開始時bgm音量
		if(startOn == 1){
			bgmTime += Time.deltaTime;
			float Lerp = bgmTime / 0.25f;
			// Rises from 0.6 to 1.0 over 0.25 s, for example 0.6 + 0.5*0.4 = 0.8 at 0.125 s.
			float per = Lerp * 0.4f + 0.6f;
			if(per >= 1.0f){
				startOn = 0;
				bgm.volume = BGMVol;
			}else{
				bgm.volume = per * BGMVol;
			}
		}
	}
}
