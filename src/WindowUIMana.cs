/*
 * Drives the game's pop-up windows: options and their sub-pages, treasure and gold-treasure
 * results, video-ad prompts and rewards, coin and daily-bonus notices, quest prompts, yes/no and
 * message boxes, and offline warnings. Most windows that open over the main list raise
 * wallBackObjClosePoint and show wallBackObj, and their close handlers lower the count and hide
 * the backdrop once it reaches zero. Update also clears the backdrop every 1.5 seconds when none
 * of the tracked dialogs is active. gameStart must run after mainParaMana is assigned, because it
 * reads saved sound flags and the stored forced-update data.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowUIMana : MonoBehaviour {

    [HideInInspector] public MyManager myMana;
    [HideInInspector]public MainParameMana mainParaMana;
    [HideInInspector]public MainGameUI mainGaUIC;
    [HideInInspector]public AdsMana adsMana;


    /// <summary>
    /// Icons for the music and sound toggles: full white (1) when the matching AudioSource is
    /// enabled, 0.85 grey when it is off.
    /// </summary>
    public Image bgmImage;
    public Image seImage;
    public AudioSource bgm;
    public AudioSource se;
    public Text var_id;
    public Text my_id;


    /// <summary>
    /// Time gathered toward the next 1.5-second backdrop check in Update.
    /// </summary>
    float wallBackCheckTime;


    public GameObject optionBack;
    public GameObject windowOption;
    public GameObject windowCredit;
    public GameObject windowInfo;
    public GameObject windowOuen;
    public GameObject windowHoukoku;
    public GameObject wallBackObj;

    //information
    float infoUpdateTime;
    [HideInInspector]public InfoWindow infoWindowC;

    //takarabakoWindow
    public GameObject takarabakoWindow;
    private Text takarabakoWindowtitleText;//cache
    private Text takarabakoWindowsetumeiText;//cache
    private Text takarabakoWindownameText;//cache
    private Image takarabakoWindowicoImage;//cache
    /// <summary>
    /// Counts treasure-window closes since this component was created; the shown code keeps it only
    /// in memory, so it restarts at 0 on every launch.
    /// </summary>
    int konoKidouDenoTakarabakoGetCloseTimes = 0;

    //goldTakarabako
    public GoldItemGetWindow goldTakarabakoWindow;

    //dougaWindow
    public GameObject dougaWindow;

    //dougaGetWindows
    [HideInInspector]public YesWindow dougaGetWindowC;

    /// <summary>
    /// Count of open windows that asked for the shared backdrop. Each opener adds one and each
    /// matching close subtracts one, with the count clamped back to 0 when the backdrop is hidden.
    /// </summary>
    int wallBackObjClosePoint = 0;

    //kakutokuWindow;
    public YesWindow yesWindowC;
    /// <summary>
    /// Mode of the current yes-window use: 0 is a coin reward paid out on close, 4 is the
    /// daily-bonus notice, and -1 is a plain message with no payout and no backdrop bookkeeping.
    /// </summary>
    int kakutokuMode;
    double kakutokuTimes;

    //notNetWarning
    public delegate void notNetWarning_syousai_func(int mode);
    /// <summary>
    /// One-shot callback for notNetWarning_syousai, called with 0 when offline and 1 when online,
    /// then cleared.
    /// </summary>
    public notNetWarning_syousai_func tbFunc;

    //kuesutoStart
    public GameObject kuesutoStartWindow;
    private int kuesutoStartMode;
    public Text kuesutoStartTitle;
    public Text kuesutoStartSetumei;
    public Text kuesutoStartButton;

    //yesnowindow;
    [HideInInspector]public YesNoWindow yesNoWindowC;


    //massageWindow
    public GameObject massageWindow;
    /// <summary>
    /// Per-message display counts indexed by message id, loaded lazily and saved under "neMeTimes"
    /// each time a counted message is shown.
    /// </summary>
    private int[] neMeTimes;
    public MassageWindow massageWindowC;

    //kyousei
    double[] kunch;



    [HideInInspector]public AutoHuinOpWindow autoHuinOpWindowC;
    [HideInInspector]public SnsFunc snsFuncC;

    /// <summary>
    /// True when the support window was opened from the shop, so optionOK closes everything instead
    /// of going back to the options menu.
    /// </summary>
    bool ouenFromShop;

    public void gameStart() {
        // Both sound flags default to on when nothing is saved. Disabling the AudioSource
        // component is what mutes the sound.
        bgm.enabled = ES2Load.LoadBool(true, "bgmBool");
        se.enabled = ES2Load.LoadBool(true, "seBool");

        Color bC = bgmImage.color;
        if (bgm.enabled) {
            bC.r = bC.g = bC.b = 1;
        } else {
            bC.r = bC.g = bC.b = 0.85f;
        }
        bgmImage.color = bC;

        Color sC = seImage.color;
        if (se.enabled) {
            sC.r = sC.g = sC.b = 1;
        } else {
            sC.r = sC.g = sC.b = 0.85f;
        }
        seImage.color = sC;

        // The version label and the player ID are filled in here but kept hidden; optionStart and
        // optionOuenFromShop show them.
        var_id.text = "Ver 1.5.3";
        var_id.gameObject.SetActive(false);
        my_id.text = mainParaMana.getOutID();
        my_id.gameObject.SetActive(false);

        // Runs last so the forced-update message can open over the main list, once the saved flags
        // and labels are set.
        kyouseiUpdCheck();
    }
    void Update() {
        //インフォメーションウィンドウアップデート
        infoUpdateTime += Time.deltaTime;
        // Refreshes the information window about twice a second. infoStart primes the timer at 0.4
        // so the first refresh comes about 0.1 s after opening.
        if (infoUpdateTime >= 0.5f) {
            infoWindowC.infoUpdFunc();
            infoUpdateTime = 0;
        }

        wallBackCheckTime += Time.deltaTime;
        if (wallBackCheckTime >= 1.5f) {
            // Fallback cleanup for the backdrop: if the count is positive or the backdrop is
            // visible, but none of the listed dialogs is active, the count is reset to 0 and the
            // backdrop hidden. A leftover count from a missed close can therefore last at most
            // about 1.5 seconds.
            if (wallBackObjClosePoint > 0 || wallBackObj.activeInHierarchy) {
                if (!yesWindowC.gameObject.activeInHierarchy) {
                    if (!kuesutoStartWindow.activeInHierarchy) {
                        if (!massageWindow.activeInHierarchy) {
                            if (!autoHuinOpWindowC.gameObject.activeInHierarchy) {
                                if (!yesNoWindowC.gameObject.activeInHierarchy) {
                                    if (!dougaGetWindowC.gameObject.activeInHierarchy) {
                                        if (!goldTakarabakoWindow.gameObject.activeInHierarchy) {
                                            wallBackObjClosePoint = 0;
                                            wallBackObj.SetActive(false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            wallBackCheckTime = 0;
        }
    }

    /// <summary>
    /// Sets the timer to 0.4 instead of 0, so Update's 0.5-second threshold triggers the next
    /// refresh almost at once.
    /// </summary>
    void infoStart() {
        infoWindowC.infoStart();
        infoUpdateTime = 0.4f;
    }




    //////////////////////////////
    //宝箱全体。宝箱の共通のコールはここから
    ///////////////////



    //takarabako
    public void onTakarabakoWindow(string titleStr, string nameStr, string setumeiStr, Sprite ico) { //wallback
        // The window is activated before its children are looked up, and each child reference is
        // found once by path and cached for later calls.
        takarabakoWindow.SetActive(true);
        if (takarabakoWindowtitleText == null) {
            takarabakoWindowtitleText = takarabakoWindow.transform.Find("Title").GetComponent<Text>();
        }
        if (takarabakoWindowsetumeiText == null) {
            takarabakoWindowsetumeiText = takarabakoWindow.transform.Find("Window2/Setumei").GetComponent<Text>();
        }
        if (takarabakoWindownameText == null) {
            takarabakoWindownameText = takarabakoWindow.transform.Find("Window1/Name").GetComponent<Text>();
        }
        if (takarabakoWindowicoImage == null) {
            takarabakoWindowicoImage = takarabakoWindow.transform.Find("Ico").GetComponent<Image>();
        }

        takarabakoWindowicoImage.sprite = ico;
        takarabakoWindowtitleText.text = titleStr;
        takarabakoWindowsetumeiText.text = setumeiStr;
        takarabakoWindownameText.text = nameStr;
        // Loads an interstitial ad now, so it is ready if the close handler decides to show one.
        adsMana.loadInter();
    }
    public void onTakarabakoWindowCloseButton() {
        takarabakoWindow.SetActive(false);
        konoKidouDenoTakarabakoGetCloseTimes++;
        // Opens the review prompt on close number 9 + itemTimes × 0.0015 (truncated) and on every
        // 150th close. For example, itemTimes = 2000 gives 9 + 3, so the 12th close. When the
        // prompt opens, no interstitial is attempted for that close.
        if (konoKidouDenoTakarabakoGetCloseTimes == 9 + (int)(mainParaMana.kakeraParaMana.itemTimes * 0.0015f) || konoKidouDenoTakarabakoGetCloseTimes%150==0) {
            if (konoKidouDenoTakarabakoGetCloseTimes > 5) {
                snsFuncC.rebyuOuenOpen();
                return;
            }
        }
        // The interstitial chance is 0.9 at exactly 4 items. After that it is 0.3 on multiples of
        // 3 from 22 up; 22 itself is not a multiple, so the first is 24, then 27, 30 and so on.
        if (mainParaMana.kakeraParaMana.itemTimes == 4) {
            mainGaUIC.adsMana.onInterShowFunc(0.9f);
        } else if (mainParaMana.kakeraParaMana.itemTimes % 3 == 0 && mainParaMana.kakeraParaMana.itemTimes >= 22) {
            mainGaUIC.adsMana.onInterShowFunc(0.3f);
        }
    }
    ////////////////////////////////
    //金の宝箱
    ////////////////////////
    public void onGoldTakarabakoWindow(int floor) {
        // Like the other backdrop windows, this hides the main list and the quest window and adds
        // one to the backdrop count; goldTakarabakoWindowClose removes it.
        mainGaUIC.mainList.SetActive(false);
        wallBackObj.SetActive(true);
        wallBackObjClosePoint++;
        mainParaMana.mainC.kuestMana.kuestWindowC.gameObject.SetActive(false);
        goldTakarabakoWindow.setStart(floor);

    }
    public void goldTakarabakoWindowClose() {
        SE.ok();
        // Lets the main UI update the gold-treasure indicator before the backdrop count is
        // lowered.
        mainGaUIC.goldTakarabaOnOffCheck();
        wallBackObjClosePoint--;
        if (wallBackObjClosePoint <= 0) {
            wallBackObj.SetActive(false);
            wallBackObjClosePoint = 0;
        }
    }




    /////////////////////////////////
    //動画広告から報酬
    ///////////////////////////////
    /// <summary>
    /// お互いの動画広告ウィンドウはこの関数1つで表示
    /// </summary>
    public void dougaWindowStart() {

        // Prepares the rewarded video and an interstitial before showing the offer window, so
        // either one can play after the player chooses.
        adsMana.movieADManaC.initAndLoad();
        adsMana.loadInter();
        dougaWindow.SetActive(true);
    }
    /// <summary>
    /// 動画広告のウィンドウデフォルトを閉じる
    /// </summary>
    public void dougaWindowClose() {

        dougaWindow.SetActive(false);
        // Declining the offer adds one to the saved counter in GEI slot 8, then may show an
        // interstitial with a 0.4 argument.
        int seigen = (int)mainParaMana.save2Mana.getGEI(8);
        seigen++;
        mainParaMana.save2Mana.setGEI_Save(8, seigen);
        adsMana.onInterShowFunc(0.4f);
    }
    /// <summary>
    /// 動画広告を開始
    /// </summary>
    public void dougaShow() {

        // Passing 60 to setNotInterTime stops an interstitial from following straight after the
        // rewarded video. Each play also adds one to the saved counter in GEI slot 7.
        adsMana.dougaStart();
        //動画広告起動後の連続起動に制限をかける
        adsMana.setNotInterTime(60);

        int saiseiTimes = (int)mainParaMana.save2Mana.getGEI(7);
        saiseiTimes++;
        mainParaMana.save2Mana.setGEI_Save(7, saiseiTimes);
        dougaWindow.SetActive(false);
    }
    //ここから下は動画広告再生直後に開始してはだめ。暗転消してから開始

    /// <summary>
    /// 動画広告開始時の時刻を保存して、次回動画広告再開始時、条件を満たしていたら、
    /// そのときの状態を保持して再生する
    /// bfoを使って状態を保持する
    /// </summary>
    /// <param name="save">アプリを一度落とすと、リセットされるなら</param>
    public void yoyakuDougaGetWindowStart(bool save) {
        // bfo25 slot 7 holds the time the video was requested. An existing positive value is kept,
        // so repeated calls do not move the start time forward. The save flag chooses whether the
        // value is persisted or kept only for the current run.
        int boot7 = myMana.getBfo25(7);
        if (boot7 <= 0) {
            boot7 = (int)mainParaMana.getNowTime();
        }
        if (save) {
            myMana.setSaveBfo25(7, boot7);
        } else {
            myMana.setBfo25_notSave(7, boot7);
        }
    }
    /// <summary>
    /// bfo7が再生以外で0
    /// </summary>
    /// <param name="save"></param>
    public void yoyakuDougaSippai(bool save) {
        // Clears slot 7 to 0 so dougaGetWindowStart will not grant a reward for a video that did
        // not finish playing.
        int boot7 = myMana.getBfo25(7);

        boot7 = 0;
        if (save) {
            myMana.setSaveBfo25(7, boot7);
        } else {
            myMana.setBfo25_notSave(7, boot7);
        }
    }
    /// <summary>
    /// 動画広告再生完了後条件を満たしていたら表示
    /// 30秒以上経ってたら再生し、
    /// </summary>
    /// <returns></returns>
    public bool dougaGetWindowStart(bool directSaiseiComp) {
        // A non-positive slot 7 means no video is pending, and an already open reward window
        // blocks a second grant.
        int boot7 = myMana.getBfo25(7);
        if (boot7 <= 0) {
            return false;
        }

        if (dougaGetWindowC.gameObject.activeInHierarchy) {
            return false;
        }

        int nowTime = (int)mainParaMana.getNowTime();
        // Seconds since the request were recorded. For example, a request at 1000 checked at 1020
        // gives 20, which is under 30, so the reward is refused unless directSaiseiComp reports
        // that playback finished directly.
        int katitaNoTime = nowTime - boot7;

        if (katitaNoTime < 30) {
            if (directSaiseiComp) {
            } else {
                return false;
            }
        }

        // Slot 7 is cleared (without saving) before the reward is paid, so calling this twice
        // cannot pay twice.
        boot7 = 0;
        myMana.setBfo25_notSave(7, boot7);
        mainParaMana.setCrystalP(1, -1, string.Empty);
        mainGaUIC.mainList.SetActive(false);
        wallBackObj.SetActive(true);
        wallBackObjClosePoint++;
        mainParaMana.mainC.kuestMana.kuestWindowC.gameObject.SetActive(false);
        string s1 = L.g("クリスタル獲得！");
        string s2 = L.g("クリスタルを獲得しました！");
        string s3 = L.g("閉じる");
        dougaGetWindowC.setStart(s1, s2, s3, 320, 546, false, null);

        return true;
    }

    public void dougaGetWindowClose() {
        SE.ok();
        wallBackObjClosePoint--;
        if (wallBackObjClosePoint <= 0) {
            wallBackObj.SetActive(false);
            wallBackObjClosePoint = 0;
        }
        dougaGetWindowC.close();
    }






    /////////////////////////
    //クリスタル、コインをゲットしたウィンドウ
    //////////////////////
    public void kakutokuWindowStart(int mode, double times, string addStr = "", bool houti = false) {
        // Records the mode and amount for kakutokuWindowClose, which does the actual payout. Only
        // mode 0 builds text here; other modes just set up the backdrop and leave the caller to
        // fill the yes window.
        kakutokuMode = mode;
        kakutokuTimes = times;
        mainGaUIC.mainList.SetActive(false);
        wallBackObj.SetActive(true);
        wallBackObjClosePoint++;
        mainParaMana.mainC.kuestMana.kuestWindowC.gameObject.SetActive(false);
        if (kakutokuMode == 0) {
            string s1 = L.g("コイン獲得！");
            string s2 = L.g("[0]コインを獲得しました！");
            s2 = s2.Replace("[0]", L.Tani(times));
            string setumei = s2 + addStr;
            string s3 = L.g("獲得");
            // The window grows by 40 in height when extra text is appended to the coin message.
            yesWindowC.setStart(s1, setumei, s3, 320 + (addStr == string.Empty ? 0 : 40), 546, houti, null);
            yesWindowC.setTextFont(26);
        }

    }

    public void roguinBounasuKakutokuWindowStart(int day, int times, int asitaTimes, bool uketorizumi = false, bool noNet = false) {

        // Offline path: mode 4 with amount 0 raises the backdrop, then the yes window shows only
        // an error notice, with no close callback.
        if (noNet) {
            kakutokuWindowStart(4, 0f);
            string s1 = L.g("デイリーボーナス");
            string s2 = L.g("デイリーボーナスはインターネットに");
            string s3 = L.g("閉じる");
            yesWindowC.setStart(s1, s2, s3, 320, 546, false, null);

        } else {
            // Adding the local UTC offset to midnight UTC gives the local clock time at which the
            // day changes over. For example, +9 h shows 09:00:00 and −5 h gives 1999-12-31 19:00,
            // shown as 19:00:00. The time is only added when the offset is not zero.
            System.DateTime startTime = new System.DateTime(2000, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            System.TimeSpan tsp = System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now);


            if (!uketorizumi) {
                // Crystals are granted at once, and the window only reports them. The mode-4 entry
                // pays nothing on close because its amount is 0.
                mainParaMana.setCrystalP(times);
                kakutokuWindowStart(4, 0d, string.Empty);

                string s1 = L.g("デイリーボーナス");
                string s2 = L.g("[0]を獲得しました！");
                s2 = s2.Replace("[0]", " " + L.g("クリスタル") + "x" + times + " ");
                s2 += "\n\n" + L.g("明日のデイリーボーナス") + string.Empty;

                if (tsp.TotalSeconds != 0d) {
                    s2 += "<size=20> (" + L.g("更新時間") + " " + startTime.Add(tsp).ToString("HH:mm:ss") + ")</size>";
                }
                s2 += "\n  " + L.g("クリスタル") + "x" + asitaTimes;

                string s3 = L.g("閉じる");
                yesWindowC.setStart(s1, s2, s3, 380, 620 +L.LZ(0,0,0,0,0,30,-30), false, roguinBounasuKakutokuWindowClose);
                yesWindowC.setTextFont(26);

                // Records the bonus day after the grant, so the uketorizumi branch handles later
                // visits on the same day.
                mainParaMana.roguinBounasUpdateLastDay(day);
            } else {
                // Already-claimed path: the same backdrop setup and next-day preview, but nothing
                // is granted and the window is taller.
                kakutokuWindowStart(4, 0, string.Empty);
                string s1 = L.g("デイリーボーナス");
                string s2 = L.g("今日のデイリーボーナスは");
                s2 += "\n\n\n" + L.g("明日のデイリーボーナス") + string.Empty;

                if (tsp.TotalSeconds != 0d) {
                    s2 += "<size=20> (" + L.g("更新時間") + " " + startTime.Add(tsp).ToString("HH:mm:ss") + ")</size>";
                }
                s2 += "\n  " + L.g("クリスタル") + "x" + asitaTimes;

                string s3 = L.g("閉じる");
                yesWindowC.setStart(s1, s2, s3, 420, 620 + L.LZ(0, 0, 0, 0, 0, 30, -30), false, roguinBounasuKakutokuWindowClose);
            }
        }
    }
    /// <summary>
    /// Passed as the close callback of both daily-bonus windows, so the native ad restarts after
    /// the notice is dismissed.
    /// </summary>
    public void roguinBounasuKakutokuWindowClose() {
        adsMana.nativeAdManaC.adStartOn();
    }

    public void kakutokuWindowClose() {
        SE.ok();
        // Mode -1 comes from yesWindowStart, which never raised the backdrop count, so only the
        // window closes.
        if (kakutokuMode == -1) {
            yesWindowC.close();
            return;
        }

        // Coins are added only for mode 0 with a non-zero amount. Mode and amount are then reset
        // so a second close call pays nothing.
        if (kakutokuTimes != 0) {
            if (kakutokuMode == 0) {
                mainParaMana.setCoinP(kakutokuTimes);
            }
        }
        kakutokuMode = -1;
        kakutokuTimes = 0;

        wallBackObjClosePoint--;
        if (wallBackObjClosePoint <= 0) {
            wallBackObj.SetActive(false);
            wallBackObjClosePoint = 0;
        }
        yesWindowC.close();
    }



    //////////////////////////////
    //yesだけ
    ///////////////////////
    public void yesWindowStart(string titleStr, string setimeiStr, string yesStr, float sizeH = 320, int fontSize = 28) {
        // Marks the yes window as a plain message so kakutokuWindowClose will not pay out or touch
        // the backdrop count. The font is only changed when it differs from the default of 28.
        kakutokuMode = -1;
        yesWindowC.setStart(titleStr, setimeiStr, yesStr, sizeH, 546, false, null);
        if (fontSize != 28) {
            yesWindowC.setTextFont(fontSize);
        }
    }
    //////////////////////////
    //ネットがおかしかったらウィンドウ表示
    ///////////////////////////
    public bool notNetWarning(bool offNet = false, bool syousaiNet = false) {
        if (syousaiNet) {
            print("notNetWarning_syousaiを使え"); 
        }

        // Returns true and shows an error when the caller forces offline or the device reports no
        // reachability. Callers should stop their network action when this returns true.
        if (offNet || Application.internetReachability == NetworkReachability.NotReachable) {
            string s1 = L.g("エラー");
            string s2 = L.g("インターネットに接続して");
            string s3 = L.g("閉じる");
            yesWindowC.setStart(s1, s2, s3, 320, 546, false, null);
            return true;
        }
        return false;
    }

    public void notNetWarning_syousai(notNetWarning_syousai_func b) {
        tbFunc = b;
        // When the device is unreachable, Android gets a second opinion from getTIMEC through a
        // callback. Other platforms go straight to the error path with mode 0. When the device is
        // reachable, the callback gets 1 at once.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            if (Application.platform == RuntimePlatform.Android) {
                mainParaMana.getTIMEC.startFunc(notNetWarning_syousai_OnNetTime);
            }else {
                notNetWarning_syousai_OnNetTime(0, 0);
            }
        } else {
            tbFunc(1);
            tbFunc = null;
        }
    }
    private void notNetWarning_syousai_OnNetTime(int mode, double time) {
        // Mode 0 shows the connection error and passes 0 to the stored callback; any other mode
        // passes 1. Either way the callback is cleared, so each request is answered once.
        if (mode == 0) {
            string s1 = L.g("エラー");
            string s2 = L.g("インターネットに接続して");
            string s3 = L.g("閉じる");
            yesWindowC.setStart(s1, s2, s3, 320, 546, false, null);
            tbFunc(0);
            tbFunc = null;
        } else {
            tbFunc(1);
            tbFunc = null;
        }
    }



    ///////////////////////////
    //クエストwindow
    ///////////////////////
    public void kuesutoStartWindowStart(int mode, int kuestTime = 0, int[] kuestuHousyu = null) {//0:oki

        // Every mode raises the backdrop and hides the main list. Only modes 2 and 3 rewrite the
        // texts, so other modes show whatever the labels last held.
        kuesutoStartMode = mode;
        kuesutoStartWindow.SetActive(true);
        mainGaUIC.mainList.SetActive(false);

        wallBackObj.SetActive(true);
        wallBackObjClosePoint++;
        if (kuesutoStartMode == 2) {
            kuesutoStartTitle.text = L.g("クエスト");
            // Mode 2 is the quest offer. The "[0]" placeholder is replaced with kuestTime in the
            // localized line.
            kuesutoStartSetumei.text = L.g("クエストが発生しました") + "\n" + L.g("新ダンジョンから10分後、").Replace("[0]", kuestTime + string.Empty);
            kuesutoStartButton.text = L.g("開始");
        } else if (kuesutoStartMode == 3) {
            kuesutoStartTitle.text = L.g("クエスト");
            // ＝＝　クエストが成功し
            // クリスタルを12ケ、
            // 道具を4種獲得しました
            string fuku = string.Empty;
            // Mode 3 needs kuestuHousyu with at least two entries: crystal count at index 0 and
            // item count at index 1. Zero leaves that line out, and a count of 1 replaces "[0]"
            // with nothing so no number is shown. Lines are joined by a newline only when both are
            // present.
            if (kuestuHousyu[0] != 0) {
                fuku += L.g("[0]クリスタルを獲得").Replace("[0]", kuestuHousyu[0] == 1 ? string.Empty : kuestuHousyu[0] + string.Empty);
            }
            if (kuestuHousyu[1] != 0) {
                if (fuku != string.Empty) {
                    fuku += "\n";
                }
                fuku += L.g("[0]アイテムを獲得").Replace("[0]", kuestuHousyu[1] == 1 ? string.Empty : kuestuHousyu[1] + string.Empty);
            }
            kuesutoStartSetumei.text = L.g("クエストが終了し") + "\n" + fuku + string.Empty;
            kuesutoStartButton.text = L.g("はい");
        }
    }

    public void kuesutoStartWindowClose() {
        SE.ok();
        // Closing the offer (mode 2) starts the quest; closing a result (mode 3) only dismisses
        // it.
        if (kuesutoStartMode == 2) {
            mainParaMana.mainC.kuestMana.startKuesut();
        }

        wallBackObjClosePoint--;
        if (wallBackObjClosePoint <= 0) {
            wallBackObj.SetActive(false);
            wallBackObjClosePoint = 0;
        }
        kuesutoStartWindow.SetActive(false);
    }


    //yesNoWindow;
    public void onYesNoWindow(string titleStr, string setimeiStr, string yesStr, string noStr, YesNoWindow.yesFunc yes, YesNoWindow.noFunc no = null, bool wallBackOn = false, float sizeH = 350f) {
        yesNoWindowC.setStart(titleStr, setimeiStr, yesStr, noStr, yes, no, sizeH, wallBackOn);
        // The yes/no window adds to the backdrop count only when wallBackOn is set;
        // yesNoWindowClose_wallBackOn must then be called once to balance it.
        if (wallBackOn) {
            wallBackObj.SetActive(true);
            wallBackObjClosePoint++;
        }
    }
    public void yesNoWindowClose_wallBackOn() {
        wallBackObjClosePoint--;
        if (wallBackObjClosePoint <= 0) {
            wallBackObj.SetActive(false);
            wallBackObjClosePoint = 0;
        }
    }




    //////////////////////
    //MassageWindow;
    ///////////////////////


    public void onMessegeWindow(int id, int hyouziTimes, string setimeiStr, string yesStr, MassageWindow.yesFunc yes = null) {
        // Loaded on first use. id indexes the loaded array, and the message shows only while its
        // saved count is below hyouziTimes. The strings "0" and "1" are shorthand for two standard
        // localized button labels.
        if (neMeTimes == null) {
            neMeTimes = ES2Load.LoadIntArray(100, "neMeTimes");
        }
        if (neMeTimes[id] < hyouziTimes) {
            if (yesStr == "0") {
                yesStr = L.g("はい");
            } else if (yesStr == "1") {
                yesStr = L.g("閉じる");
            }

            neMeTimes[id]++;
            ES2Load.Save(neMeTimes, "neMeTimes");
            massageWindowC.setStart(setimeiStr, yesStr, yes);
        }

        // The main list is hidden and the backdrop count raised even when the message was not
        // shown because its limit was reached.
        mainGaUIC.mainList.SetActive(false);
        wallBackObj.SetActive(true);
        wallBackObjClosePoint++;
    }


    /// <summary>
    /// Uncounted message: shown every time, with no callback and no backdrop change.
    /// </summary>
    public void onMessegeWindow(string setimeiStr, string yesStr) {
        massageWindowC.setStart(setimeiStr, yesStr, null);

        mainGaUIC.mainList.SetActive(false);
    }


    /// <summary>
    /// kunch stores forced-update data: index 0 is the time after which an update is required,
    /// index 1 is the required version number. Both are saved together.
    /// </summary>
    public void onMessegeWindowUpd(double updtime, int updvar) {
        if (kunch == null) {
            kunch = ES2Load.LoadDoubleArray(5, "kunch");
        }
        kunch[0] = updtime;
        kunch[1] = updvar;
        ES2Load.Save(kunch, "kunch");
    }
    void kyouseiUpdCheck() {
        if (kunch == null) {
            kunch = ES2Load.LoadDoubleArray(5, "kunch");
        }
        // A zero time or zero version means nothing is stored. The message opens only when the
        // stored version is above the running one and the current time has passed the stored time.
        double time = kunch[0];
        int var = (int)kunch[1];
        if (var != 0 && time != 0d) {
            int mae = mainParaMana.getCurrentVarInt();
            if (var > mae && mainParaMana.getNowTime() > time) {
                massageWindowC.setStart(L.g("アプデして"), L.g("アプデ"), onKyoUpd);
                mainGaUIC.mainList.SetActive(false);
                wallBackObj.SetActive(true);
                wallBackObjClosePoint++;
            }
        }


    }
    void onKyoUpd() {
        string url = string.Empty;
        // Chooses the store page by platform: Android gets its own link and every other platform
        // gets the alternative. It does not close the message.
        if (Application.platform == RuntimePlatform.Android) {
            url = "https://play.google.com/store/apps/details?id=com.Cybeto.Tower";
        } else {
            url = "https://itunes.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=993117266&mt=8";
        }
        Application.OpenURL(url);
    }

    public void messegeWindowClose() {
        SE.ok();
        // The backdrop count drops only when the message window's yes handler returns true; on
        // false, the message and backdrop stay.
        if (massageWindowC.onYesFunc()) {
            wallBackObjClosePoint--;
            if (wallBackObjClosePoint <= 0) {
                wallBackObj.SetActive(false);
                wallBackObjClosePoint = 0;
            }
        }
    }

    /////////////////////////////
    //自動回復オプションウィンドウ

    ////////////////////////////
    public void onZitouHuinOption() {
        // Pairs with autoHuinOptionClose, which removes the one backdrop count added here.
        SE.ok();
        mainGaUIC.mainList.SetActive(false);
        wallBackObj.SetActive(true);
        wallBackObjClosePoint++;

        autoHuinOpWindowC.open();
    }

    public void autoHuinOptionClose() {
        SE.ok();
        wallBackObjClosePoint--;
        if (wallBackObjClosePoint <= 0) {
            wallBackObj.SetActive(false);
            wallBackObjClosePoint = 0;
        }
    }





    /////////////////////////
    //オプション関連。
    ////////////////////
    public void optionStart() {
        // Ignored until the main game has started. Opening the menu shows the version and a fresh
        // player ID, hides ads and the main list, and saves all game data.
        if (!mainParaMana.mainC.gameStartOn) {
            return;
        }
        SE.ok();
        var_id.gameObject.SetActive(true);
        my_id.text = mainParaMana.getOutID();
        my_id.gameObject.SetActive(true);
        optionBack.SetActive(true);
        windowOption.SetActive(true);
        mainGaUIC.mainList.SetActive(false);
        mainParaMana.mainC.kuestMana.kuestWindowC.gameObject.SetActive(false);
        adsMana.aiHide();
        adsMana.nativeAdManaC.optionOpen();
        mainParaMana.mainC.allSave();

        adsMana.loadInter();
    }

    public void optionBGM() {
        // Toggles the music source, dims its icon when it turns off, and saves the flag read by
        // gameStart.
        bgm.enabled = !bgm.enabled;
        Color bC = bgmImage.color;
        if (bgm.enabled) {
            bC.r = bC.g = bC.b = 1;
        } else {
            bC.r = bC.g = bC.b = 0.85f;
        }
        bgmImage.color = bC;
        ES2Load.Save(bgm.enabled, "bgmBool");
        SE.ok();
    }

    public void optionSE() {
        // Same toggle for sound effects, saved under "seBool".
        se.enabled = !se.enabled;
        Color sC = seImage.color;
        if (se.enabled) {
            sC.r = sC.g = sC.b = 1;
        } else {
            sC.r = sC.g = sC.b = 0.85f;
        }
        seImage.color = sC;
        ES2Load.Save(se.enabled, "seBool");
        SE.ok();
    }

    public void optionRanking() {
        SE.ok();
    }

    public void optionInfo() {
        SE.ok();
        // Primes the information refresh timer before the window becomes visible.
        infoStart();
        windowOption.SetActive(false);
        windowInfo.SetActive(true);
    }

    public void optionCredit() {
        SE.ok();
        windowOption.SetActive(false);
        windowCredit.SetActive(true);
    }

    public void optionOuen() {
        SE.ok();
        ouenFromShop = false;
        windowOption.SetActive(false);
        windowOuen.SetActive(true);
        snsFuncC.openWin();
    }

    public void optionHoukoku() {
        SE.ok();
        windowOption.SetActive(false);
        windowHoukoku.SetActive(true);
        // The report window must carry a HuguaiHoukokuNet component; houkokuOpen is called each
        // time it opens.
        HuguaiHoukokuNet hc = windowHoukoku.GetComponent<HuguaiHoukokuNet>();
        hc.houkokuOpen();
    }

    public void optionOuenFromShop() {
        // Opens the support window straight from the shop without the options menu, so optionOK
        // will close it fully instead of returning to options.
        ouenFromShop = true;
        var_id.gameObject.SetActive(true);
        my_id.text = mainParaMana.getOutID();
        my_id.gameObject.SetActive(true);
        optionBack.SetActive(true);
        windowOption.SetActive(false);
        windowOuen.SetActive(true);
        mainGaUIC.mainList.SetActive(false);
        adsMana.aiHide();
        adsMana.nativeAdManaC.optionOpen();
        snsFuncC.openWin();
    }


    public void optionOK() {
        SE.ok();
        // Closes the top-most options layer. The main menu closes fully and may show an
        // interstitial; info, credit and report pages go back to the menu through optionStart. The
        // support page goes back to the menu, or closes fully when it was opened from the shop.
        if (windowOption.activeInHierarchy) {
            var_id.gameObject.SetActive(false);
            my_id.gameObject.SetActive(false);
            optionBack.SetActive(false);
            windowOption.SetActive(false);
            mainGaUIC.adsMana.onInterShowFuncGoogle(0.65f);
            adsMana.aiShow();
            adsMana.nativeAdManaC.optionClose();
            return;
        }

        if (windowInfo.activeInHierarchy) {
            windowInfo.SetActive(false);
            optionStart();
            return;
        }

        if (windowCredit.activeInHierarchy) {
            windowCredit.SetActive(false);
            optionStart();
            return;
        }
        if (windowHoukoku.activeInHierarchy) {
            windowHoukoku.SetActive(false);
            optionStart();
            return;
        }
        if (windowOuen.activeInHierarchy) {
            if (!ouenFromShop) {
                windowOuen.SetActive(false);
                optionStart();
            } else {
                var_id.gameObject.SetActive(false);
                my_id.gameObject.SetActive(false);
                optionBack.SetActive(false);
                windowOuen.SetActive(false);

                adsMana.aiShow();
                adsMana.nativeAdManaC.optionClose();
            }
            // The SNS window is closed on both support exits, pairing with openWin in optionOuen
            // and optionOuenFromShop.
            snsFuncC.closeWin();
            return;
        }
    }



}
