/*
 * Drives a step-by-step hint bubble. Update calls func about every 0.1 seconds. func picks the
 * hint from floor and level state, moves and resizes the bubble, and locks bottomButton3 and
 * bottomButton4 below floor 5. Once both end conditions hold, or resetTimes is nonzero, it unlocks
 * the buttons, calls tyutoriaruEndFunc and destroys itself.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialManager: MonoBehaviour {
  public RectTransform objRT;
  public Text objText;
  public Vector3 gamePos;
  public Camera gameCamera;
  public RectTransform mainUIRT;
  public MainGame mainC;
  public EnemyFloorManager enemyFloorMana;
  public ScreenTTK screenTTK;

  /// <summary>
  /// Remembers the hint on show, so its text and size are set only when the hint changes.
  /// </summary>
  public int mode = -1;
    // モード。
    // -1 初期化
    // 0 OFF
    // 1 タワーへようこそ
    // 2 勇者をレベルアップしましょう
    // 3 勇者突破、兵士を獲得
    // 4 兵士をレベルアップしましょう

  float time = 10;

  public void func() {
    // Counts met end conditions. Reaching 2 (floor 5 or more, and unit 0 at level 1 or more)
    // finishes the tutorial.
    int end = 0;

    if (mainC.mainParaMana.resetTimes != 0) {
      mainC.mainUIC.bottomButton3.interactable = true;
      mainC.mainUIC.bottomButton4.interactable = true;

      
      mainC.mainParaMana.tyutoriaruEndFunc();
      Destroy(gameObject);      



      return;
    }

    if (enemyFloorMana.activeFloorMax < 5) {
      mainC.mainUIC.bottomButton3.interactable = false;  
      mainC.mainUIC.bottomButton4.interactable = false;    
    } else {
      mainC.mainUIC.bottomButton4.interactable = true;    
      mainC.mainUIC.bottomButton3.interactable = true;    
      end ++;      
    }      

    if (enemyFloorMana.activeFloorMax == 1) {
      // 	タワーへようこそ！

      if (mode != 1) {
        mode = 1;

        var text = L.g("[0]へようこそ！");
        
        text = text.Replace("[0]"," "+L.g("勇者の塔")+" ");


        objText.text = text;
        objRT.sizeDelta = new Vector2(380f,170f);
      }

      Vector3 p = new Vector3(135, 130, 0f);
      // This hint follows a fixed world point, so it is re-projected on every call, unlike the
      // other hints.
      objRT.position = gameCamera.WorldToScreenPoint(p);
    } else if (mainC.parameMane.getHeroLvUpStat().lv == 1) {
      // 勇者をレベルアップしましょう

      if (mode != 2) {
        mode = 2;

        objText.text = L.g("勇者をレベルアップしよう！");
        objRT.sizeDelta = new Vector2(340f,90f);

        Vector3 scale = mainUIRT.localScale;

        Vector3 p = new Vector3(screenTTK.marginW + 240f,110,0f);

        // The position is built in unscaled UI units, then multiplied by mainUIRT's x scale.
        objRT.position = p * scale.x;
      }
    } else if (mainC.parameMane.getMyLvUpStat(0).lv == 0  && mainC.mainParaMana.coinIsUP(15) ) {
      // 兵士獲得
      if (mode != 3) {
        mode = 3;

        objText.text = L.g("兵士を獲得しよう！");
        objRT.sizeDelta = new Vector2(310f,90f);

        Vector3 scale = mainUIRT.localScale;

        Vector3 p = new Vector3(screenTTK.marginW + 400f,110,0f);

        objRT.position = p * scale.x;

      }
    } else if (mainC.parameMane.getMyLvUpStat(0).lv >= 1) {
      // Moves the bubble off screen without changing mode.
      Vector3 p = new Vector3(-9999f,110,0f);
      objRT.position = p;
      end ++;      

    } else {  
      // 消す
      mode = 0;
      Vector3 p = new Vector3(-9999f,110,0f);
      objRT.position = p;
    }
    
    
    if (end == 2) {
      mainC.mainUIC.bottomButton3.interactable = true;
      mainC.mainUIC.bottomButton4.interactable = true;
      mainC.mainParaMana.tyutoriaruEndFunc();
      Destroy(gameObject);      
      return;
    }

    
  }


  /// <summary>
  /// time starts at 10, so func runs on the first frame.
  /// </summary>
  void Update () {
    time += Time.deltaTime;
    if (time > 0.1f) {
      func();
      time = 0;  
    }
    
  }


}
