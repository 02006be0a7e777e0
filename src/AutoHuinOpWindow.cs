/*
 * Lets the player choose how many top floors to keep before the lower ones are sealed
 * automatically. Each button passes its fixed count (0, 3, 10, 30 or 100) through setHuin to
 * EnemyFloorManager.setAutoHuin, and hyouzi then redraws the setting and the resulting lowest
 * unsealed floor.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 自動封印のオプションウィンドウ（WindowUIMana.onZitouHuinOption で開く）。
/// 上から何階を残して下の階を封印するかを選ぶ（しない / 3 / 10 / 30 / 100 階）。設定は EnemyFloorManager が保存する。
/// ボタン（子のオブジェクト、名前 = フィールド名）は Awake で onClick につなぐ。
/// </summary>
public class AutoHuinOpWindow : MonoBehaviour
{
    public EnemyFloorManager enemyFloorMane;
    public WindowUIMana windowUIMana;

    public Text titleText;
    public Text setumeiText;
    public Text nowText;

    public Button buttonOff;
    public Button button3;
    public Button button10;
    public Button button30;
    public Button button100;
    public Button buttonClose;

    void Awake()
    {
        buttonOff.onClick.AddListener(huinOff);
        button3.onClick.AddListener(huin3);
        button10.onClick.AddListener(huin10);
        button30.onClick.AddListener(huin30);
        button100.onClick.AddListener(huin100);
        buttonClose.onClick.AddListener(close);
    }

    public void open()
    {
        gameObject.SetActive(true);
        titleText.text = L.g("自動封印");
        setumeiText.text = L.g("上の階だけを残して、下の階を自動で封印します。兵士は封印していない一番下の階に出ます。");
        hyouzi();
    }

    void hyouzi()
    {
        int n = enemyFloorMane.autoHuinFloor;
        string s;
        // Any value of 0 or below is shown as off.
        if (n <= 0)
        {
            s = L.g("自動封印しない");
        }
        else
        {
            // The [0] placeholder in the translated text is replaced with the count.
            s = L.g("上の[0]階を残す").Replace("[0]", "" + n);
        }
        // activeFloorMin is read after setAutoHuin has recomputed it, so it changes with each
        // button: keeping 10 with 25 floors open (and bestFloor not above 25) shows 15.
        nowText.text = s + "\n" + L.g("封印") + " : " + enemyFloorMane.activeFloorMin;
    }

    void setHuin(int n)
    {
        SE.ok();
        // The manager saves the setting itself, so the window stores nothing.
        enemyFloorMane.setAutoHuin(n);
        hyouzi();
    }

    void huinOff() { setHuin(0); }
    void huin3() { setHuin(3); }
    void huin10() { setHuin(10); }
    void huin30() { setHuin(30); }
    void huin100() { setHuin(100); }

    void close()
    {
        gameObject.SetActive(false);
        windowUIMana.autoHuinOptionClose();
    }
}
