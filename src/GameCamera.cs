/*
 * Drives a vertically scrolling camera and the scenery tied to its height. Start restores the
 * saved camera y (parameter slot 13, or an ES2 key), records the background layers' start heights
 * and scatters the kumo sprites. Each Update then advances three timed sequences: the startAnime
 * fade, the reset fade with an optional girudoBousi drop, and the mahouRanpu modes. After that it
 * reads drag and double-tap input and moves the camera, with dy2 as a decaying velocity, clamped
 * to [70, bestFloor * 128]. Last, it places the sky, fog, background layers and kumo from the new
 * height. Other objects trigger save, girudoBousi_startAnime and mahouRanpu_startAnime.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{

    /// <summary>
    /// Start deactivates this many kumo from the end of the array, and Update turns them back on
    /// one by one as height rises, so kumo must hold at least this many entries.
    /// </summary>
    int offKumoTimes = 9;//Offにする夜の数
    /// <summary>
    /// Lower clamp for the camera y; it is also the zero point of pRand, which drives the parallax
    /// layers and the sky colour.
    /// </summary>
    private  const float cameraYMin = 70f;

    /// <summary>
    /// Captured once in Start from gameCamera's viewport above its top edge (y 1.2 and 1.25);
    /// nothing here updates them on scrolling.
    /// </summary>
    public Vector3 lt;//左上
    public Vector3 ltd;//ダメージ、回復用の左上
    /// <summary>
    /// World point of viewport (0, 0.5) taken in Start; Update adds the current camera y to it to
    /// place both fog objects.
    /// </summary>
    private Vector3 topLeftV;

    public GameObject backSora;
    public SpriteRenderer backSoraSR;
    /// <summary>
    /// Starts above 1 so the very first Update recolours the sky instead of waiting a second.
    /// </summary>
    float backSoraTime = 4;
    public GameObject fog;
    public GameObject fog2;
    public Transform haikeiYama1;
    public Transform haikeiYama2;
    public Transform haikeiYama3;
    public Transform haikeiMori;
    /// <summary>
    /// Scene heights before any parallax; Update recomputes each layer from these rather than
    /// accumulating offsets.
    /// </summary>
    float haikeiYama1FirstY;
    float haikeiYama2FirstY;
    float haikeiYama3FirstY;
    float haikeiMoriFirstY;
    public Transform[] kumo;
    SpriteRenderer[] kumoSR;
    public Sprite[] kumoSP;
    /// <summary>
    /// kumoXtime, kumoFirxtX and kumoMaxX give each kumo a sine sway: x = kumoFirxtX +
    /// sin(kumoXtime) * kumoMaxX.
    /// </summary>
    float[] kumoXtime;
    float[] kumoFirxtX;
    float[] kumoMaxX;

    float startAnimeTime;
    public GameObject startAnime;
    public SpriteRenderer startAnimeSP;

    public MyManager myManaC;
    public KuesutoMana kuestMana;
    public RectTransform mainUIRT;
    public MainGameUI mainUIC;
    MainParameMana mainParaManaC;
    public GameObject optionWindow;
    public GameObject uiWallBackObj;
    public GameObject kakinLoadBackObj;
    /// <summary>
    /// How many of the offKumoTimes disabled kumo have been re-enabled so far, from 0 up to
    /// offKumoTimes.
    /// </summary>
    int offKumoTimesOnTimes = 0;
    bool iosandroidDevice = false;
    /// <summary>
    /// The last two sprite indices returned by getKumoSPNum; both start at 0, so the first pick can
    /// never be index 0.
    /// </summary>
    int parentKumoNum, parentKumoNum2;

    public Camera gameCamera;


    /// <summary>
    /// モブ背景
    /// </summary>
    float fogTimeX;
    /// <summary>
    /// fogTimeX and fogTimeY are phase accumulators for the fog scale oscillation in Update.
    /// </summary>
    float fogTimeY;


    //加速
    bool tTouchOn = false;
    /// <summary>
    /// tMousePos is the pointer position from the previous frame, used to get the per-frame drag
    /// delta.
    /// </summary>
    Vector3 tMousePos;
    /// <summary>
    /// Press position; its y is overwritten with -9999999 once the drag passes 16 px, which marks
    /// the gesture as a scroll.
    /// </summary>
    Vector3 firstMousePos;
    /// <summary>
    /// Camera velocity in world units per frame, subtracted from y every frame that is not a direct
    /// drag.
    /// </summary>
    float dy2 = 0;
    /// <summary>
    /// Camera y at the end of the previous Update, so the kumo loop can shift clouds by this
    /// frame's camera movement.
    /// </summary>
    float tempY;

    public GameObject girudoBousiObj;//ギルド坊主
    public SpriteRenderer girudoBousiSR;//ギルド坊主

    bool resetAnimeOn = false;//霧アニメが始まるか
    bool resetAnimeKuesutoOn = false;//霧アニメでクエスト開始の為の追加文が始まるのか
    float resetAnimeTime = 0;//霧アニメが始まった時間
    /// <summary>
    /// Only ever set to true, so the intro fade in Update runs once per component lifetime.
    /// </summary>
    bool startAnimeEnd = false;

    int mahouRanpu_getItemTimes;//魔法のランプで取得アイテム数　
    int mahouRanpu_bestFloor = 0;//そのときのbestFloor
    bool mahouRanpuAnimeOn = false;//魔法のランプアニメ開始
    bool mahouRanpuItemKakutokuzumi = false;//魔法のランプの取得アイテム数確定済み？
    float mahouRanpuTime = 0;//魔法のランプアニメ時間
    /// <summary>
    /// 0 lamp rises and fades in, 1 items are granted, 2 one effect every 0.2 s, 3 lamp sinks and
    /// fades out, 4 finished.
    /// </summary>
    int mahouRanpuMode = 0;//魔法のランプアニメのモード
    public GameObject mahouRanpuObj;//魔法のランプ背景の魔法のランプ
    public SpriteRenderer mahouRanpuSR;//魔法のランプ背景の魔法のランプ

    private void Start()
    {
        // mainParaManaC must be set before the save slot is read below and before Update runs.
        mainParaManaC = mainUIC.mainParaMana;
        Vector3 v = transform.position;
        // The camera is placed at y = orthographicSize before the viewport points below are taken,
        // so those points come from this height, not from the saved one.
        v.y = gameCamera.orthographicSize;
        transform.position = v;

        lt = gameCamera.ViewportToWorldPoint(new Vector3(0, 1.2f));//左上
        ltd = gameCamera.ViewportToWorldPoint(new Vector3(-0.02f, 1.25f));//左上

        topLeftV = gameCamera.ViewportToWorldPoint(new Vector3(0, 0.5f));//左上

        //保存
        float sabveCameraY =(float) mainParaManaC.getPto15(13);
        if (sabveCameraY == -1)
        {
            sabveCameraY = ES2Load.LoadFloat(0, "gameCameraPosY");
            ES2Load.Delete("gameCameraPosY");
        }
        v.y = sabveCameraY;
        transform.position = v;

        // The startAnime overlay starts 400 left and 800 above the restored camera position.
        Vector3 sv = startAnime.transform.position;
        sv.x = v.x - 400;
        sv.y = v.y + 800;
        startAnime.transform.position = sv;

        Vector3 fog1v = fog.transform.localScale;
        fog.transform.localScale = fog1v;

        haikeiYama1FirstY = haikeiYama1.position.y;
        haikeiYama2FirstY = haikeiYama2.position.y;
        haikeiYama3FirstY = haikeiYama3.position.y;
        haikeiMoriFirstY = haikeiMori.position.y;

        tempY = v.y;
        int kumoNum = kumo.Length;
        kumoSR = new SpriteRenderer[kumoNum];
        for (int i = 0; i < kumoNum; i++)
        {
            kumoSR[i] = kumo[i].gameObject.GetComponent<SpriteRenderer>();
        }

        kumoXtime = new float[kumoNum];
        kumoFirxtX = new float[kumoNum];
        kumoMaxX = new float[kumoNum];

        float vy = transform.position.y;
        for (int i = 0; i < kumoNum; i++)
        {
            // Random side, base x of 90..259 (int Range excludes 260), sway phase 0..100 and sway
            // amplitude 18..36.
            float mul = Random.Range(0, 1f) < 0.5 ? 1 : -1;
            kumoFirxtX[i] = Random.Range(90, 260) * mul;
            kumoXtime[i] = Random.Range(0, 100f);
            kumoMaxX[i] = Random.Range(18f, 36f);
            kumoSR[i].sprite = kumoSP[getKumoSPNum()];
            Color c = kumoSR[i].color;
            // Later indices get fainter kumo: i = 0 gives alpha 0.7..0.8, and i = 10 gives a range
            // of 0.3..0.8 subtracted, so alpha 0.2..0.7.
            c.a = 1 - Random.Range(0.2f + i * 0.01f, 0.3f + i * 0.05f);
            kumoSR[i].color = c;
            Vector3 ss = kumo[i].localScale;
            // Base scale 1.3..1.55, shrunk more for later indices (i = 10 loses 0.225..0.6); y is
            // x minus up to 0.3, so clouds are never taller than wide.
            ss.x = Random.Range(1.3f, 1.55f) - Random.Range(0 + i * 0.03f, 0 + i * 0.08f) * 0.75f;
            ss.y = ss.x - Random.Range(0f, 0.3f);
            kumo[i].localScale = ss;

            Vector3 pos = kumo[i].position;
            pos.x = kumoFirxtX[i] + Mathf.Sin(kumoXtime[i]) * kumoMaxX[i];
            // Height split: 50% about 300–400 below the camera, 25% anywhere within ±400, and 25%
            // 300–400 above.
            if (Random.Range(0, 1f) < 0.5f)
            {
                pos.y = vy + Random.Range(-300, -400);
            }
            else if (Random.Range(0, 1f) < 1f / 2f)
            {
                pos.y = vy + Random.Range(-400, 400);
            }
            else
            {
                pos.y = vy + Random.Range(300, 400);
            }
            kumo[i].position = pos;
        }

        //雲をOffして数を減らす
        for (int i = 0; i < offKumoTimes; i++)
        {
            kumo[kumoNum - 1 - i].gameObject.SetActive(false);
        }

        // Mobile builds read Input.touches in Update; every other platform reads mouse button 0.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
             Application.platform == RuntimePlatform.Android)
        {
            iosandroidDevice = true;
        }
    }

    /// <summary>
    /// Draws random indices, recursing until one differs from both previous picks, then shifts the
    /// two-pick history; kumoSP needs three or more sprites for a pick to exist.
    /// </summary>
    int getKumoSPNum()
    {
        int kumoSPNum = Random.Range(0, kumoSP.Length);
        if (parentKumoNum == kumoSPNum)
        {
            return getKumoSPNum();
        }
        else if (parentKumoNum2 == kumoSPNum)
        {
            return getKumoSPNum();
        }
        parentKumoNum2 = parentKumoNum;
        parentKumoNum = kumoSPNum;
        return kumoSPNum;
    }


    //暗転()
    public void save()
    {
        // Stores the current camera y in slot 13, which Start reads back to restore the scroll
        // position.
        mainParaManaC.setPto15notSave(13, transform.position.y);
    }

    public void girudoBousi_startAnime()
    {
        startAnime.gameObject.SetActive(true);
        girudoBousiObj.gameObject.SetActive(true);
        Vector3 sv = startAnime.transform.position;
        sv.x = transform.position.x - 400;
        // Unlike Start, this y is the absolute 800, not an offset from the camera.
        sv.y = 800;
        startAnime.transform.position = sv;
        Vector3 ggH3 = transform.position;
        ggH3.z = 0;
        // Half the screen's pixel height plus 150 above the camera, which matches Update's drop
        // formula at its start value t = 1.
        ggH3.y += gameCamera.pixelHeight * 0.5f + 150;
        girudoBousiObj.transform.position = ggH3;
        // The quest check decides which reset branch Update runs and whether girudoBousi is shown.
        resetAnimeKuesutoOn = mainUIC.mainParaMana.mainC.kuestMana.kuesutoStartHantei();
        resetAnimeOn = true;
        resetAnimeTime = 0;
        Color c = startAnimeSP.color;
        // Opaque white resets both sprites so the fades in Update start from alpha 1.
        c.r = c.g = c.b = c.a = 1;
        startAnimeSP.color = c;
        girudoBousiSR.color = c;

        if (resetAnimeKuesutoOn)
        {
            girudoBousiSR.gameObject.SetActive(true);
        }
        else
        {
            girudoBousiSR.gameObject.SetActive(false);
        }

    }


    public void mahouRanpu_startAnime()
    {
        // Nothing happens unless item 44 has a level above 0 and bestFloor is at least 100 (ma2 >=
        // 1).
        if (mainUIC.mainParaMana.kakeraParaMana.getDataFromItemID(44).lv == 0)
        {
            return;
        }
        // bestFloor is also kept in mahouRanpu_bestFloor as the upper bound of the floors rolled
        // in mode 1.
        float ma=mahouRanpu_bestFloor = myManaC.bestFloor;

        float ma2 = ma * 0.01f;
        if (ma2 < 1)
        {
            return;
        }

        // Item count = item-44 parameter / 100 × random factor in [1, bestFloor/100], at least 2
        // when bestFloor > 200, truncated and clamped to 1..10. Example: bestFloor 350 and
        // parameter 150 with factor 2.0 give 1.5 × 2.0 = 3 items.
        float maP = mainUIC.mainParaMana.kakeraParaMana.getPara(44, 0) * 0.01f;
        float maP2 = maP * Random.Range(1, ma2);
        if (ma2 > 2 && maP2 < 2)
        {
            maP2 = 2;
        }
        int maP3 = (int)maP2;
        if (maP3 <= 0)
        {
            maP3 = 1;
        }
        if (maP3 > 10)
        {
            maP3 = 10;
        }

        mahouRanpuAnimeOn = true;
        mahouRanpuItemKakutokuzumi = false;
        mahouRanpu_getItemTimes = maP3;
        mahouRanpuMode = 0;
        mahouRanpuTime = 0;
        // The lamp starts invisible at a random x of -185..-170 and at the low y1 height; Update
        // raises it and fades it in.
        float ruX = Random.Range(-185, -170f);
        float ruY = item_mahounoRanpu_y1();
        Vector3 ruV = gameCamera.transform.position;
        ruV.x = ruX;
        ruV.y = ruY;
        ruV.z = 0;
        mahouRanpuObj.transform.position = ruV;
        Color ruColor = mahouRanpuSR.color;
        ruColor.a = 0;
        mahouRanpuSR.color = ruColor;
        mahouRanpuSR.gameObject.SetActive(true);
    }

    void Update()
    {
        // Total scaled time since the first Update; it timestamps taps for the double-tap check.
        time += Time.deltaTime;

        //GameCameraのStartアニメの処理
        if (!startAnimeEnd)
        {
            // The step is capped at 0.04 s so a long frame cannot skip the fade; after 0.15 s,
            // alpha drops 0.8 per capped second, about 1.2 s from 1 to 0.05.
            float s = Time.deltaTime;
            if (s > 0.04)
            {
                s = 0.04f;
            }


            startAnimeTime += s;
            if (startAnimeTime > 0.15f)
            {
                Color c3 = startAnimeSP.color;
                c3.a -= s* 0.8f;
                startAnimeSP.color = c3;
                if (c3.a <= 0.05f)
                {
                    startAnime.gameObject.SetActive(false);
                    startAnimeEnd = true;
                }
            }
        }

        //GameCameraのReserアニメの処理
        if (resetAnimeOn)
        {
            float s = Time.deltaTime;
            if (s>0.04)
            {
                s = 0.04f;
            }

            resetAnimeTime += s;
            if (!resetAnimeKuesutoOn)
            {
                // The alpha drop is per frame and grows with elapsed time (deltaTime × 0.02 + time
                // × 0.002); at 60 fps and 1 s that is about 0.0023 per frame. gameResetEnd is
                // reported once alpha reaches 0.05.
                if (resetAnimeTime > 0.6f)
                {
                    Color c3 = startAnimeSP.color;
                    c3.a -= Time.deltaTime * 0.02f + resetAnimeTime * 0.002f;
                    startAnimeSP.color = c3;
                    if (c3.a <=0.05f)
                    {
                        startAnime.gameObject.SetActive(false);
                        resetAnimeOn = false;
                        mainParaManaC.mainC.enemyFloorMana.seC.gameResetEnd();
                    }
                }
            }
            else
            {//クエスト受注する時

                if (resetAnimeTime > 0.6f)
                {
                    // For 4 s after the 0.6 s delay girudoBousi eases down: offset = (H/2 +
                    // 150t)·t² as t goes 1 → 0. At t = 0.5 the offset is (H/2 + 75) × 0.25.
                    float resetAnimeTime2 = resetAnimeTime - 0.6f;
                    if (resetAnimeTime2 < 4f)
                    {
                        float t = 1f - resetAnimeTime2 / 4.0f;
                        if (t<0)
                        {
                            t = 0;
                        }
                        Vector3 ggH3 = transform.position;
                        ggH3.z = 0;
                        ggH3.y += (gameCamera.pixelHeight * 0.5f + 150 * t) * t * t;
                        girudoBousiObj.transform.position = ggH3;
                    }
                    else
                    {//停滞
                        Vector3 ggH3 = transform.position;
                        ggH3.z = 0;
                        girudoBousiObj.transform.position = ggH3;
                        Color c3 = startAnimeSP.color;
                        c3.a -= Time.deltaTime * 0.05f + resetAnimeTime * 0.01f;
                        startAnimeSP.color = c3;

                        Color c4 = girudoBousiSR.color;
                        // girudoBousi alpha follows the overlay on a curve 0.5a² + 0.5a; a = 0.5
                        // gives 0.375. At the end the quest window opens, then gameResetEnd is
                        // reported.
                        c4.a = c3.a * c3.a * 0.5f + c3.a * 0.5f;
                        girudoBousiSR.color = c4;

                        if (c3.a <= 0.05f)
                        {
                            girudoBousiObj.SetActive(false);
                            startAnime.gameObject.SetActive(false);
                            mainUIC.mainParaMana.mainC.kuestMana.kuesutoWindowStart();
                            resetAnimeOn = false;
                            mainParaManaC.mainC.enemyFloorMana.seC.gameResetEnd();
                        }
                    }

                }
            }
        }

        //魔法のランプをゲットした際の処理
        if (mahouRanpuAnimeOn && !resetAnimeOn)
        {
            //落下モード
            if (mahouRanpuMode == 0)
            {
                if (mahouRanpuTime <= 2)
                {
                    Vector3 ruV = mahouRanpuObj.transform.position;
                    // Over 2 s the lamp moves from y1 to y2, and its alpha (z1 × 1.6, capped) is
                    // full after 1.25 s.
                    float z1 = mahouRanpuTime / 2f;
                    ruV.y =  item_mahounoRanpu_y2() * z1 + item_mahounoRanpu_y1() * (1 - z1);
                    mahouRanpuObj.transform.position = ruV;
                    Color c = mahouRanpuSR.color;
                    c.a = z1 *1.6f;
                    if (c.a > 1)
                    {
                        c.a = 1;
                    }
                    mahouRanpuSR.color = c;
                }
                else
                {
                    Vector3 ruV = mahouRanpuObj.transform.position;
                    ruV.y = item_mahounoRanpu_y2();
                    mahouRanpuObj.transform.position = ruV;
                    mahouRanpuSR.color = Color.white;
                    // Time is set to 10 so the 0.2 s check in mode 2 spawns the first effect on
                    // the next frame.
                    mahouRanpuTime = 10f;
                    mahouRanpuMode = 1;
                }

            }
            else if (mahouRanpuMode == 1 || mahouRanpuMode == 2)
            {
                if (mahouRanpuMode == 1)
                {
                    // Items are rolled once per sequence. Each floor is drawn in [100, bestFloor),
                    // rounded down to a multiple of 10, then reduced by 1: 237 gives 230 and then
                    // 229, with 99 as the lowest.
                    if (!mahouRanpuItemKakutokuzumi)
                    {
                        int maNumLenth = mahouRanpu_getItemTimes;
                        int[] maNum = new int[maNumLenth];
                        for (int i = 0; i < maNumLenth; i++)
                        {
                            int maNum2 = Random.Range(100, mahouRanpu_bestFloor);
                            maNum2 = maNum2 - maNum2 % 10;
                            if (maNum2 < 100)
                            {
                                maNum2 = 100;
                            }
                            maNum[i] = maNum2 - 1;
                        }
                        //一気にギルドに追加
                        mainUIC.mainParaMana
                            .setNotGetItem(maNum
                            , false
                            , true);

                        mahouRanpuItemKakutokuzumi = true;
                    }

                    mahouRanpuMode = 2;
                }
                if (mahouRanpuTime >= 0.2f)
                {

                    // The horizontal spread around x = -175 grows with the remaining count: 3 left
                    // gives r1 = (1.2 + 0.6) × 1.4 + 5.5 ≈ 8.0. One effect is shown per item, and
                    // mode 3 begins after the last.
                    float r1 = (mahouRanpu_getItemTimes * 0.4f + 0.6f) * 1.4f+5.5f;
                    float rx = Random.Range(-175f - r1, -175 + r1);
                    float ry = Random.Range(-15, 10);
                    float ryy = item_mahounoRanpu_y2();
                    Vector3 ruV = gameCamera.transform.position;
                    ruV.x = rx;
                    ruV.y = ryy + ry;
                    ruV.z = 0;
                    myManaC.effectC.OnGetItem(ruV, 1);

                    mahouRanpuTime = 0;
                    mahouRanpu_getItemTimes--;
                    if (mahouRanpu_getItemTimes <= 0)
                    {
                        mahouRanpuTime = 0;
                        mahouRanpuMode = 3;

                    }


                }
            }
            else if (mahouRanpuMode == 3)
            {

                if (mahouRanpuTime <= 2)
                {
                    Vector3 ruV = mahouRanpuObj.transform.position;
                    // Reverse of mode 0 over 2 s; alpha (1 - z1) × 1.2 stays capped at 1 for the
                    // first third of a second.
                    float z1 = mahouRanpuTime /2f;
                    ruV.y = item_mahounoRanpu_y1() * z1 + item_mahounoRanpu_y2() * (1 - z1);
                    mahouRanpuObj.transform.position = ruV;
                    Color c = mahouRanpuSR.color;
                    c.a = (1-z1) * 1.2f;
                    if (c.a > 1)
                    {
                        c.a = 1;
                    }
                    mahouRanpuSR.color = c;
                }
                else
                {
                    mahouRanpuSR.gameObject.SetActive(false);
                    mahouRanpuMode = 4;
                    mahouRanpuAnimeOn = false;

                }
            }

            // Time advances after the mode logic, so each transition sees the time from the
            // previous frame.
            mahouRanpuTime += Time.deltaTime;
        }


        //UpDown
        bool touchTouch = false;
        float moveY = 0;

        // While any of these windows or waits is active, no input is read, so moveY stays 0 and
        // the camera coasts on dy2.
        if (!optionWindow.activeInHierarchy
            && !uiWallBackObj.activeInHierarchy
            && !kuestMana.kuestuStartMati
            && !kakinLoadBackObj.activeInHierarchy)
        {
            if (iosandroidDevice)
            {
                foreach (Touch t in Input.touches)
                {
                    // Only fingerId 0 is handled; meeting any other finger stops the scan of the
                    // remaining touches for this frame.
                    if (t.fingerId != 0)//指すべて受け入れる→最初に接触した指以外は拒否
                    {
                        break;
                    }
                    if (t.phase == TouchPhase.Began)
                    {
                        Vector3 tPos = t.position;
                        // A press counts only inside the viewport vertically and above the bottom
                        // UI border; it also feeds the double-tap check.
                        if (cameraInY(tPos))
                        {
                            if (bottomUIKyoukai(tPos))
                            {
                                tTouchOn = true;
                                tMousePos = firstMousePos = tPos;

                                onTopDaburuClick(tPos);
                            }
                        }
                    }
                    else if (tTouchOn)
                    {
						if( t.phase == TouchPhase.Ended ) {
							tTouchOn = false;
						} else if (t.phase == TouchPhase.Moved) {

							Vector3 newT = t.position;
							Vector3 newT2 = newT - tMousePos;
							moveY = newT2.y;
							tMousePos = newT;
							// On touch, motion is ignored until the 16 px threshold is passed.
							// After that, the sentinel makes hosei huge, so every later Moved
							// phase counts as a drag.
							if (firstMousePos.y != -9999999f) {
								moveY = 0;
							}
							float hosei = firstMousePos.y - newT.y;
							if (hosei < -16 || hosei > 16) {
								firstMousePos.y = -9999999;
								touchTouch = true;

							}
						}
                    }
                }

            }
            else if (Input.GetMouseButtonDown(0))
            {

                Vector3 mPos = Input.mousePosition;

                if (cameraInY(mPos))
                {
                    if (bottomUIKyoukai(mPos))
                    {
                        tTouchOn = true;
                        tMousePos = firstMousePos = mPos;

                        onTopDaburuClick(mPos);
                    }
                }


            }
            else if (tTouchOn)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    tTouchOn = false;
                }
                else
                {
                    Vector3 newM = Input.mousePosition;
                    Vector3 newM2 = newM - tMousePos;
                    moveY = newM2.y;

                    tMousePos = newM;
                    float sabun = firstMousePos.y - newM.y;
                    // With the mouse, every held frame past the threshold counts as a drag even
                    // with no motion, so dy2 becomes 0 and the camera stops when the pointer
                    // rests.
                    if (sabun < -16 || sabun > 16)
                    {
                        firstMousePos.y = -9999999;
                        touchTouch = true;
                    }
                }
            }
        }





        if (topOn)
        {
            // A double tap sets the velocity to 15000 units per second upward each frame until the
            // upper clamp clears topOn.
            dy2 = -15000 * Time.deltaTime;
        }

        if (touchTouch)
        {
            Vector3 vg = transform.position;
            // The camera moves opposite to the pointer, so the scene follows the finger; the last
            // delta is kept in dy2 as the release speed.
            vg.y -= moveY;
            transform.position = vg;

            dy2 = moveY;
        }
        else
        {

            Vector3 vg = transform.position;
            vg.y -= dy2;
            transform.position = vg;

            float uki = Time.deltaTime;
            if (uki>0.25f)
            {
                uki =0.25f;
            }
            // The speed loses 4 * deltaTime of itself each frame, with deltaTime capped at 0.25 s. At
            // 60 fps that is about 6.7% per frame, and with a 0.25 s or longer frame it stops at
            // once.
            dy2 -= dy2 *4* uki;
        }

        // Upper limit is 128 units per best floor, so bestFloor 10 allows y up to 1280; the lower
        // clamp is checked first and wins if they conflict.
        float btF = myManaC.bestFloor * 128;
        //カメラの限界
        if (transform.position.y < cameraYMin)
        {
            Vector3 vg = transform.position;
            vg.y = cameraYMin;
            transform.position = vg;
        }
        else if (transform.position.y > btF)
        {
            Vector3 vg = transform.position;
            vg.y = btF;
            transform.position = vg;
            if (topOn)
            {
                dy2 = 0;
                topOn = false;
            }
        }
        Vector3 pos = transform.position;
        pos.z = 0.0f;
        backSora.transform.position = pos;

        Vector3 fogPos = topLeftV;
        fogPos.y += pos.y;
        fogPos.z = 0;
        fog2.transform.position = fog.transform.position = fogPos;
        Vector3 fogSC = fog.transform.localScale;

        // Fog scale oscillates around 1.66 by ±0.2 with periods of about 38 s (x) and 57 s (y).
        // fog2 averages both axes and subtracts 0.4, so 1.66 and 1.66 give 1.26.
        fogTimeX += Time.deltaTime * 1.5f * 1.1f;
        fogTimeY += Time.deltaTime * 1f * 1.1f;

        fogSC.x = 1.7f + Mathf.Cos(fogTimeX * 0.1f) * 0.2f - 0.1f + 0.06f;

        fogSC.y = 1.7f + Mathf.Sin(fogTimeY * 0.1f) * 0.2f - 0.1f + 0.06f;
        fog.transform.localScale = fogSC;
        Vector3 fogSC2 = fogSC;
        fogSC2.x = fogSC.y * 0.5f + fogSC.x * 0.5f - 0.44f + 0.04f;
        fogSC2.y = fogSC.x * 0.5f + fogSC.y * 0.5f - 0.44f + 0.04f;
        fog2.transform.localScale = fogSC2;


        //背景の山的なやつ
        float pRand = transform.position.y - cameraYMin;
        // Layers rise at 38%, 30%, 24% and 9% of the height gained. Above 900 they keep whatever
        // offset they had on the last frame below it.
        if (pRand < 900)
        {//一定標高以上だと固定する
            Vector3 y1 = haikeiYama1.position;
            y1.y = haikeiYama1FirstY + pRand * 0.38f;
            haikeiYama1.position = y1;

            Vector3 y2 = haikeiYama2.position;
            y2.y = haikeiYama2FirstY + pRand * 0.3f;
            haikeiYama2.position = y2;

            Vector3 y3 = haikeiYama3.position;
            y3.y = haikeiYama3FirstY + pRand * 0.24f;
            haikeiYama3.position = y3;

            Vector3 y4 = haikeiMori.position;
            y4.y = haikeiMoriFirstY + pRand * 0.09f;
            haikeiMori.position = y4;
        }

        //背景空
        backSoraTime += Time.deltaTime;
        if (backSoraTime > 1f)
        {
            backSoraTime = 0;
            Color c = backSoraSR.color;
            // Once per second, red falls as tt = 1 - pRand/100000 (floor 0.3, reached at 70000)
            // and green = 0.5·tt + 0.5. Blue and alpha are left as they are.
            float t = pRand / (133.0f * 1) + 30;
            float tt = 1 - pRand / 100000;
            if (tt < 0.3f)
            {
                tt = 0.3f;
            }
            c.r = tt;
            c.g = tt * 0.5f + 0.5f;
            backSoraSR.color = c;


            // k = (pRand/133 - 60)/80 - 1, so the first disabled kumo returns at pRand ≥ 29260 and
            // each next one needs about 10640 more, at most one per second. Its y of 0 lies far
            // outside the ±860 band, so the loop below respawns it near the camera.
            float k = ((t - 90) / 80.0f) - 1;
            int kk = (int)k;

            if (kk > offKumoTimesOnTimes && offKumoTimesOnTimes < offKumoTimes)
            {
                int kkk = kumo.Length - offKumoTimes + offKumoTimesOnTimes;
                kumo[kkk].gameObject.SetActive(true);
                Vector3 pos2 = kumo[kkk].position;
                pos2.y = 0;
                kumo[kkk].position = pos2;
                offKumoTimesOnTimes += 1;
            }
        }

        //雲
        float posY = transform.position.y;

        int numMax = kumo.Length;
        for (int i = 0; i < numMax; i++)
        {

            // Depth effects use the index capped at 12.
            int gyou = i;
            if (gyou > 12)
            {
                gyou = 12;
            }
            Vector3 pos2 = kumo[i].position;
            // A kumo more than 860 from the camera is respawned 670–829 above or below it. It gets
            // a new x base of ±70..329, phase, amplitude and sprite; alpha (only for i > 3) and
            // scale are each rerolled half the time.
            if (pos2.y < posY - 860 || pos2.y > posY + 860)
            {
                float mul = Random.Range(0, 1f) < 0.5 ? 1 : -1;
                float mul2 = Random.Range(0, 1f) < 0.5 ? 1 : -1;
                kumoFirxtX[i] = pos2.x = Random.Range(70, 330) * mul2;
                kumoXtime[i] = Random.Range(0, 100f);
                kumoMaxX[i] = Random.Range(18f, 36f);
                pos2.y = posY + Random.Range(670, 830) * mul;
                kumoSR[i].sprite = kumoSP[getKumoSPNum()];
                if (i > 3 && Random.Range(0, 1f) < 0.5)
                {
                    Color c3 = kumoSR[i].color;
                    c3.a = 1 - Random.Range(0.2f + gyou * 0.008f, 0.3f + gyou * 0.05f);
                    kumoSR[i].color = c3;
                }

                if (Random.Range(0, 1f) < 0.5)
                {
                    Vector3 ss = kumo[i].localScale;
                    float mul3;
                    mul3 = Random.Range(0 + gyou * 0.03f, 0 + gyou * 0.08f);

                    ss.x = Random.Range(1.3f, 1.55f) - mul3 * 0.75f;
                    ss.y = ss.x - Random.Range(0f, 0.3f);
                    kumo[i].localScale = ss;
                }
            }
            pos2.x = kumoFirxtX[i] + Mathf.Sin(kumoXtime[i]) * kumoMaxX[i];

            // Height factor: 1.5 at y = 0, falling to 1 at y ≥ 2500.
            float ritu = 1.5f - pos2.y / 5000;
            if (ritu<1f)
            {
                ritu = 1f;
            }

            float pRand2 = tempY - posY;
            float rit = (gyou * 0.03f + (gyou * gyou * 0.0025f));
            if (rit > 0.3f)
            {
                rit = 0.3f;
            }
            // Each kumo follows a fraction of the camera's movement, (0.2 + rit) × ritu. rit =
            // 0.03g + 0.0025g² is 0.2125 at g = 5 and capped at 0.3 from g = 7, so higher indices
            // keep up with the camera more.
            pos2.y -=  pRand2 * (0.2f + rit)* ritu;
            kumo[i].position = pos2;

            // Sway phase advances 0.3 rad/s, a period of about 21 s.
            kumoXtime[i] += Time.deltaTime * 0.3f;
        }
        // Must be updated after the loop so the next frame's parallax uses this frame's camera y.
        tempY = posY;
    }

    /// <param name="t">tMousePos</param>
    void onTopDaburuClick(Vector3 t)
    {
        // The previous tap is shifted into daburuKurikku2, and the current one is stored with its
        // time in z.
        daburuKurikku2 = daburuKurikku1;

        t.z = time;
        daburuKurikku1 = t;

        float x = daburuKurikku2.x - daburuKurikku1.x;
        float y = daburuKurikku2.y - daburuKurikku1.y;
        float move = x * x + y * y;
        // A double tap needs squared distance under 800 (about 28 px) and under 0.35 s between
        // taps.
        if (move < 20 * 20 * 2)
        {
            float dTime = daburuKurikku1.z - daburuKurikku2.z;
            if (dTime < 0.35f)
            {
                // safeAreaHeiti is 1 when mainUIRT is 1260 high. In that case only taps more than
                // 732 world units above the bottom of the view start the climb.
                float safeAreaHeiti = 1260f / mainUIRT.sizeDelta.y;
                float underLimit = gameCamera.ViewportToWorldPoint(Vector3.zero).y;
                float limitX = 732f / (safeAreaHeiti * 0.16f + 0.84f) + underLimit;
                Vector3 mousePos2 = daburuKurikku1;
                mousePos2.z = 1;
                mousePos2 = gameCamera.ScreenToWorldPoint(mousePos2);
                if (limitX < mousePos2.y)
                {
                    topOn = true;
                }
            }
        }
    }

    /// <summary>
    /// time is the double-tap clock; topOn is set by a double tap and cleared at the upper clamp;
    /// daburuKurikku1 and daburuKurikku2 hold the last two taps with their time in z.
    /// </summary>
    float time;
    bool topOn;
    Vector3 daburuKurikku1;
    Vector3 daburuKurikku2;

    public float item_mahounoRanpu_y1()
    {

        // y1 is 5 × safeAreaHeiti below the view's bottom edge and y2 below is 58 × safeAreaHeiti
        // above it. Both are recomputed per call, so they follow the camera.
        float safeAreaHeiti = 1260f / mainUIRT.sizeDelta.y;
        float underLimit = gameCamera.ViewportToWorldPoint(Vector3.zero).y;
        return -5f * safeAreaHeiti + underLimit;
    }
    public float item_mahounoRanpu_y2()
    {
        float safeAreaHeiti = 1260f / mainUIRT.sizeDelta.y;
        float underLimit = gameCamera.ViewportToWorldPoint(Vector3.zero).y;
        return 58f * safeAreaHeiti + underLimit;
    }


    /// <summary>bottomUIの境界線より上ならtrue</summary>
    bool bottomUIKyoukai(Vector3 mPos)
    {
        // In world space: below limitX (21 above the bottom at safeAreaHeiti 1) is rejected, and
        // above border (361) is accepted. Between the two, a point is accepted only while mainList
        // is inactive.
        mPos.z = 1;
        mPos = gameCamera.ScreenToWorldPoint(mPos);
        float safeAreaHeiti = 1260f / mainUIRT.sizeDelta.y;

        float underLimit = gameCamera.ViewportToWorldPoint(Vector3.zero).y;
        float limitX = 21f * (safeAreaHeiti * 3.524f - 2.524f) + underLimit;

        if (limitX > mPos.y)
        {
            return false;
        }
        float border = 361f * (safeAreaHeiti * 1.14f - 0.14f) + underLimit;
        if (border < mPos.y|| !mainUIC.mainList.activeInHierarchy)
        {
            return true;
        }

        return false;
    }
    /// <summary>上下範囲は動かせる場所 = true </summary>
    bool cameraInY(Vector3 mPos)
    {
        //y
        mPos = gameCamera.ScreenToWorldPoint(mPos);
        mPos = gameCamera.WorldToViewportPoint(mPos);
        // The screen → world → viewport round trip accepts viewport y from 0 to 1 inclusive.
        if (mPos.y < 0 || mPos.y > 1)
        {
            return false;
        }
        return true;
    }
}
