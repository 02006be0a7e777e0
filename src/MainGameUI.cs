/*
 * Runs the main game HUD. It shows the coin, crystal, floor and count texts, animates a floating
 * message and the fade-in of two bonus buttons, and toggles the four bottom lists under mainList.
 * Other components push values in through setCoin, setCrystal, setBestFloor and the other setters.
 * Update then eases the shown coin and crystal figures toward those targets and polls two badge
 * objects on timers. Every list close ends in onListClose, which counts closes, saves through
 * mainC, and on certain counts shows an interstitial ad or opens a window through snsFuncC.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainGameUI : MonoBehaviour
{
    public MainGame mainC;
    public MainParameMana mainParaMana;
    /// <summary>
    /// enemyFloorMane and myMane are private and are copied from mainC in Awake, so mainC must be
    /// assigned in the inspector before this object wakes.
    /// </summary>
    EnemyFloorManager enemyFloorMane;
    MyManager myMane;
    public ParameMane parameMane;
    public WindowUIMana windowUIMana;
    public RankS1Write rankS1Write;

    public Text Coin;
    public Text BestFloor;
    public Text HeroTimes;
    public Text SoldierTimes;
    public Text HuinTimes;

    public GameObject mainList;
    public GameObject heroBikkuri;
    public GameObject soldierBikkuri;
    public GameObject heroList;
    public ListSoldierContentMane listSoldierContentMana;
    public GameObject soldierList;
    public GameObject kakeraList;
    public GameObject shopList;
    public GameObject itemHatenaButtonObj;
    public TakarabakoBounsButton takarabakoObjC;
    public TakarabakoBounsButton roguinBounasButtonC;
    public TakarabakoBounsButton houtiBounasButtonC;
    public TakarabakoBounsButton goldTakarabakoObjC;
    public GameObject kuesutoButtonObj;

    public RectTransform topMainButtonUIRT;
    /// <summary>
    /// Vertical shift applied to topMainButtonUIRT in Start; it keeps its inspector value unless
    /// the device check there sets it to 54.
    /// </summary>
    public float tMBUIRTposZureY;
    

    /// <summary>
    /// Last floor written to BestFloor. It starts at -1 so the first setBestFloor call with any
    /// other value updates the text and the ranking.
    /// </summary>
    int tBestFloor = -1;
    public Text keikokuText;
    public GameObject crystalBack;
    public Text crystalText;

    /// <summary>
    /// Seconds since this component started, summed in Update; onListClose compares it with
    /// interShowTime to keep interstitials more than 15 minutes apart.
    /// </summary>
    float gameStartTime = 0f;

    float keikokuTime;
    bool keikokuOn;

    /// <summary>
    /// Last value written to HuinTimes; -1 lets the first setHuinTimes call with any other value go
    /// through.
    /// </summary>
    int tempHuinTimes = -1;
    float bikkuriUpadateTime;
    float coinUpdateTime;

    /// <summary>
    /// Floored target from setCoin; tcoindispley is the value on screen, which Update moves toward
    /// it.
    /// </summary>
    double tcoin;
    double tcoindispley;

    intTTK2 tcoinTTK = new intTTK2();
    intTTK2 tcoindispleyTTK=new intTTK2();

    /// <summary>
    /// Target from setCrystal; tCrystalDispley is the eased value whose floor is shown.
    /// </summary>
    int tCrystal;
    float tCrystalDispley;

    /// <summary>
    /// True while the takarabakoObjC fade-in runs in Update; takarabakoObjTime is its progress,
    /// going from 0 to past 2.
    /// </summary>
    bool takarabakoObjOn;
    float takarabakoObjTime;

    bool goldTakarabakoObjOn;
    float goldTakarabakoObjTime;

    public Button bottomButton3;
    public Button bottomButton4;
    public AdsMana adsMana;
    /// <summary>
    /// Count of list closes; its remainders against 77, 150, 3, 36 and 66 decide ad loads,
    /// interstitials and extra windows.
    /// </summary>
    int listCloseTimes;

    /// <summary>
    /// gameStartTime when onListClose last showed an interstitial. Starting at 0 means the first
    /// one needs more than 15 minutes of play.
    /// </summary>
    float interShowTime;

	void Awake()
    {
        mainList.SetActive(false);

        kuesutoButtonObj.SetActive(false);


        // Chained assignment clears all five texts at once until the setters fill them.
        HuinTimes.text = SoldierTimes.text = HeroTimes.text = BestFloor.text = Coin.text = string.Empty;

        // Cached here so the setters and the gold checks can use them without going through mainC.
        enemyFloorMane = mainC.enemyFloorMana;
        myMane = mainC.myMana;

    }

	// Use this for initialization
	void Start ()
    {
        var deviceModel = SystemInfo.deviceModel;
        // If the device model contains any of these four identifiers, the top button panel is
        // moved down by 54 units; on any other device it keeps its layout position.
        if (deviceModel.IndexOf("SM-N920") != -1
        || deviceModel.IndexOf("SM-G928") != -1 || deviceModel.IndexOf("SM-G935") != -1
        || deviceModel.IndexOf("SCV33") != -1)
        {
            var v1 = topMainButtonUIRT.localPosition;
            tMBUIRTposZureY=54f;
            v1.y -= tMBUIRTposZureY;
            topMainButtonUIRT.localPosition = v1;
        }


        // Starts from L.Tani(0), matching the initial tcoindispley of 0 that Update eases away
        // from.
        Coin.text = L.Tani(0);
        mainList.SetActive(false);

        keikokuText.enabled = false;

        // takarabakoObjC and goldTakarabakoObjC start hidden; gameStart2 evaluates them again once
        // play begins.
        takarabakoOffEneable();
        goldTakarabakoOffEneable();

        roguinBounasButtonC.gameObject.SetActive(false);
        houtiBounasButtonC.gameObject.SetActive(false);
    }



    /// <summary>
    /// Re-checks both buttons. Their enable methods return early while mainC.gameStartOn is false,
    /// so calling this before that flag is set leaves them hidden.
    /// </summary>
    public void gameStart2()
    {
        takarabaOnOffCheck();
        goldTakarabaOnOffCheck();
    }

    public void gameReset()
    {
        mainList.SetActive(false);
        listSoldierContentMana.uiScrollC.reset();
        listSoldierContentMana.seigen();
    }

	// Update is called once per frame
	void Update ()
    {
        gameStartTime+=Time.deltaTime;

        coinUpdateTime += Time.deltaTime;
        // Easing runs at most once per frame, and only after more than 0.03 s has built up.
        // Resetting to 0 drops the remainder, so the real rate follows frame pace.
        if(coinUpdateTime>0.03f)
        {
            coinUpdateTime = 0f;
            
            if(tcoindispley<tcoin)
            {
                // Each step closes 70% of the gap, adds 1 and clamps so it never overshoots.
                // Example: shown 0 and target 100 gives 71, 92.3, 98.69, then 100.6 clamped to
                // 100.
                tcoindispley -= (tcoindispley - tcoin) * 0.7;
                tcoindispley += 1;
                if (tcoindispley > tcoin)
                    tcoindispley = tcoin;
                Coin.text = L.Tani(tcoindispley);
            }
            else if (tcoindispley>tcoin)
            {
                // Mirror of the rise: 70% of the gap, then minus 1, clamped from below at the
                // target.
                tcoindispley -= (tcoindispley - tcoin) * 0.7;
                tcoindispley -= 1;
                if (tcoindispley<tcoin)
                    tcoindispley = tcoin;
                Coin.text = L.Tani(tcoindispley);
            }


            // Crystal eases more slowly, by 25% of the gap plus 1 per step. Example: 0 to 10 shows
            // 3, 6, 8, 9, then 10 after clamping.
            if (tCrystalDispley < tCrystal)
            {
                tCrystalDispley -= (tCrystalDispley - tCrystal) * 0.25f;
                tCrystalDispley += 1;
                if (tCrystalDispley > tCrystal)
                    tCrystalDispley = tCrystal;
                crystalText.text = ""+ Math.Floor(tCrystalDispley);
            }
            else if (tCrystalDispley > tCrystal)
            {
                tCrystalDispley -= (tCrystalDispley - tCrystal) * 0.25f;
                tCrystalDispley -= 1;
                if (tCrystalDispley < tCrystal)
                    tCrystalDispley = tCrystal;
                crystalText.text = "" + Math.Floor(tCrystalDispley);
            }

        }
        
       
        bikkuriUpadateTime+=Time.deltaTime;
        // Both badges are polled from parameMane every 1.1 seconds rather than every frame.
        if(bikkuriUpadateTime>=1.1f)
        {
            heroBikkuri.SetActive(parameMane.heroBikkuriyouKakunin());
            soldierBikkuri.SetActive(parameMane.soldierBikkuriyouKakunin());
            bikkuriUpadateTime = 0f;
        }
        


        if(keikokuOn)
        {
            keikokuTime+=Time.deltaTime;
            // Simplifies to p0 = 1 - 0.15·t⁴: near 1 at first, then falling fast. The message is
            // hidden once p0 reaches 0.08, at t ≈ 1.57 s.
            float p0 = (1-keikokuTime * keikokuTime * keikokuTime * keikokuTime*0.3f) * 0.5f + 0.5f;
            if (p0 > 0.08f)
            {
                Vector3 vv1 = keikokuText.transform.localPosition;
                // Rise is (1 - p0)·50 plus 15 per second; at t = 1, p0 = 0.85, so y = 7.5 + 15 =
                // 22.5.
                vv1.y = (1- p0) * 50f + (keikokuTime * 15f);
                keikokuText.transform.localPosition = vv1;
                // Alpha stays at the 1 set by setKeikoku until p0 drops below 0.9, about 0.9 s in,
                // and after that follows p0.
                if (p0 < 0.9f)
                {
                    Color cc1 = keikokuText.color;
                    cc1.a = p0;
                    keikokuText.color = cc1;
                }
            }
            else
            {
                keikokuText.enabled = false;
                keikokuOn = false;
            }
        }


        if (takarabakoObjOn)
        {
            // Progress grows 2.1 per second. From 0 to 1 the images fade in from transparent, with
            // icon and back black. From 1 to 2 the icon and back brighten from black to white at
            // full alpha. After 2 all three are white and the animation stops, each stage lasting
            // about 0.48 s.
            takarabakoObjTime += Time.deltaTime * 2.1f;
            if(takarabakoObjTime<=1)
            {
                Color cc2 = new Color( 0f, 0f, 0f, takarabakoObjTime/1f);
                takarabakoObjC.ico.color = takarabakoObjC.back.color = cc2;
                takarabakoObjC.bikkuri.color = new Color(1f,1f,1f, takarabakoObjTime / 1f);
            }
            else if (takarabakoObjTime <= 2)
            {
                float v2 =  (takarabakoObjTime-1) / 1f;
                Color cc2 = new Color(v2, v2, v2);
                takarabakoObjC.ico.color = takarabakoObjC.back.color = cc2;
            }
            else
            {
                takarabakoObjC.back.color = takarabakoObjC.ico.color = takarabakoObjC.bikkuri.color = Color.white;
                takarabakoObjOn = false;
            }
        }
        // Same three-stage fade as above, applied to goldTakarabakoObjC.
        if (goldTakarabakoObjOn)
        {
            goldTakarabakoObjTime += Time.deltaTime * 2.1f;
            if (goldTakarabakoObjTime <= 1)
            {
                Color cc2 = new Color(0f, 0f, 0f, goldTakarabakoObjTime / 1f);
                goldTakarabakoObjC.ico.color = goldTakarabakoObjC.back.color = cc2;
                goldTakarabakoObjC.bikkuri.color = new Color(1f, 1f, 1f, goldTakarabakoObjTime / 1f);
            }
            else if (goldTakarabakoObjTime <= 2)
            {
                float v2 = (goldTakarabakoObjTime - 1) / 1f;
                Color cc2 = new Color(v2, v2, v2);
                goldTakarabakoObjC.ico.color = goldTakarabakoObjC.back.color = cc2;
            }
            else
            {
                goldTakarabakoObjC.back.color = goldTakarabakoObjC.ico.color = goldTakarabakoObjC.bikkuri.color = Color.white;
                goldTakarabakoObjOn = false;
            }
        }
	}

 

    public void setHeroTimes(int times,int syoukan)
    {
        // Shown as "times/syoukan", for example 3 and 10 give "3/10".
        HeroTimes.text = "" + times + "/" + syoukan;
    }
    public void setSoldierTimes(int times)
    {
        SoldierTimes.text = "" + times;
    }

    /// <summary>
    /// Acts only on a change: it updates the text, passes the floor to rankS1Write.startFunc and
    /// runs enemyFloorMane.updateActiveFloorMinAutoSet. Repeat calls with the same value do
    /// nothing.
    /// </summary>
    public void setBestFloor(int times)
    {
        if(times!=tBestFloor)
        {
            BestFloor.text = "" + times;
            tBestFloor = times;
            rankS1Write.startFunc(times);
            enemyFloorMane.updateActiveFloorMinAutoSet();
        }

    }
    /// <summary>
    /// A changed count also pushes myMane.bestFloor through setBestFloor, which does nothing unless
    /// that floor changed too.
    /// </summary>
    public void setHuinTimes(int times)
    {
        if (tempHuinTimes != times)
        {
            HuinTimes.text = "" + times;
            tempHuinTimes = times;
            setBestFloor(myMane.bestFloor);
        }
    }
    /// <summary>
    /// Only sets the target; Update animates toward it. Flooring makes the eased value settle on a
    /// whole number, while tcoinTTK receives the raw value.
    /// </summary>
    public void setCoin(double t)
    {
        tcoinTTK.set(t);
        tcoin = Math.Floor(t);
    }
    /// <summary>
    /// Restarts the float from y = 0 at full opacity, replacing any message still on screen.
    /// </summary>
    public void setKeikoku(string str)
    {
        keikokuText.enabled = true;
        keikokuText.text = str;
        keikokuTime = 0;
        keikokuOn = true;
        var c1 = keikokuText.transform.localPosition;
        c1.y = 0f;
        keikokuText.transform.localPosition = c1;
        var cc1 = keikokuText.color;
        cc1.a = 1f;
        keikokuText.color = cc1;
    }

    /// <summary>
    /// Target only; Update eases the crystal text toward it.
    /// </summary>
    public void setCrystal(int t)
    {
        tCrystal = t;
    }

    /// <summary>
    /// takarabakoObjC is shown when getNotGetItemTimes is non-zero and hidden at zero.
    /// </summary>
    public void takarabaOnOffCheck()
    {
        if (mainParaMana.getNotGetItemTimes()==0)
        {
            takarabakoOffEneable();
        }
        else
        {
            takarabakoOnEnable();
        }
    }

    /// <summary>
    /// Returns before activating if the game has not started. Resetting the time and making the
    /// images transparent lets Update's fade begin from nothing.
    /// </summary>
    void takarabakoOnEnable()
    {
        if (mainC.gameStartOn == false) return;
        takarabakoObjC.gameObject.SetActive(true);
        takarabakoObjOn = true;
        takarabakoObjTime = 0;
        takarabakoObjC.ico.color = takarabakoObjC.back.color = new Color(0f, 0f, 0f,0);
        takarabakoObjC.bikkuri.color = new Color(1f, 1f, 1f, 0);
    }
    void takarabakoOffEneable()
    {
        takarabakoObjC.gameObject.SetActive(false);
    }


    /// <summary>
    /// Takes an item only when the count is non-zero, then re-checks, so the button hides once the
    /// count reaches zero.
    /// </summary>
    public void takarabakoOnButton()
    {
        if (mainC.gameStartOn == false) return;
        if(mainParaMana.getNotGetItemTimes()!=0)
        {
            SE.ok();
            mainParaMana.getOnGetItem();
        }

        takarabaOnOffCheck();
    }


    public void goldTakarabaOnOffCheck()
    {
        int nf = myMane.getBfo25(9);
        int nextFloor = enemyFloorMane.getEnemyDropGoldItemNextFloor(nf);
        int maxFloor = enemyFloorMane.getGoldItemBestSumFloor;

        // Example: with nextFloor 30 and maxFloor 40, nf 25 shows the button, while nf 30 or
        // maxFloor 20 hides it.
        bool goldOn = maxFloor >= nextFloor && nf != nextFloor;

        if (goldOn)
        {
            goldTakarabakoOnEnable();
        }
        else
        {
            goldTakarabakoOffEneable();
        }
    }

    void goldTakarabakoOnEnable()
    {
        if (mainC.gameStartOn == false) return;
        goldTakarabakoObjC.gameObject.SetActive(true);
        goldTakarabakoObjOn = true;
        goldTakarabakoObjTime = 0;
        goldTakarabakoObjC.ico.color = goldTakarabakoObjC.back.color = new Color(0f, 0f, 0f, 0);
        goldTakarabakoObjC.bikkuri.color = new Color(1f, 1f, 1f, 0);
    }
    void goldTakarabakoOffEneable()
    {
        goldTakarabakoObjC.gameObject.SetActive(false);
    }


    /// <summary>
    /// Opens the window with the same nextFloor that goldTakarabaOnOffCheck computes; it does not
    /// check whether the button is visible.
    /// </summary>
    public void goldTakarabakoOnButton()
    {
        if (mainC.gameStartOn == false) return;

        int nf = myMane.getBfo25(9);
        int nextFloor = enemyFloorMane.getEnemyDropGoldItemNextFloor(nf);

        windowUIMana.onGoldTakarabakoWindow(nextFloor);
    }




    /// <summary>
    /// The TweenSXY.Add call is made only when the button is inactive, so repeat calls do not
    /// restart it.
    /// </summary>
    public void houtiBounasButtonOnEneable()
    {
        if (houtiBounasButtonC.gameObject.activeInHierarchy == false)
        {
            houtiBounasButtonC.gameObject.SetActive(true);
            TweenSXY.Add(houtiBounasButtonC.gameObject, 0.18f, 1f).From(0.5f).Delay(0.05f);
        }
    }
    public void houtiBounasButtonOffEneable()
    {
        houtiBounasButtonC.gameObject.SetActive(false);
    }
    public void houtiBounasuOnButton()
    {
        SE.ok();
        mainC.KidouBounsFromButton();
    }

    public void roguinBounasButtonOnEneable()
    {
        if (roguinBounasButtonC.gameObject.activeInHierarchy == false)
        {
            roguinBounasButtonC.gameObject.SetActive(true);
            TweenSXY.Add(roguinBounasButtonC.gameObject, 0.18f, 1f).From(0.5f).Delay(0.05f);
        }
    }



    /// <summary>
    /// Hands roguinBounasGetCheck to getTIMEC.startFunc as a callback and hides the button at once;
    /// the window opens only when the callback runs.
    /// </summary>
    public void roguinBounasuOnButton()
    {
        SE.ok();

        mainParaMana.getTIMEC.startFunc(roguinBounasGetCheck);

        roguinBounasButtonC.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only mode 1 reads the time; any other mode opens the window with every count 0 and the last
    /// flag true.
    /// </summary>
    void roguinBounasGetCheck(int mode,double time)
    {
        if(mode==1)
        {
            int lastDay=(int)mainParaMana.getPto15(14);
            // Seconds turned into whole days. The bonus window gets the day count only when it is
            // more than the stored value lastDay; otherwise it opens as already claimed.
            int day = (int)(time / (24 * 60 * 60 * 1.0));
            // Example: time 200000 gives day 2 (2.31 truncated). A lastDay of 1 takes this branch,
            // a lastDay of 2 takes the else.
            if(day>lastDay)
            {
                int kyouTimes = mainParaMana.getRoguinBounasKyou();
                int asitaTimes = mainParaMana.getRoguinBounasAsita();
                windowUIMana.roguinBounasuKakutokuWindowStart((day), kyouTimes, asitaTimes, false, false);
            }
            else
            {
                // Claimed case: counts of 0 and 0, getRoguinBounasKyou as the third argument, and
                // the fourth flag true.
                windowUIMana.roguinBounasuKakutokuWindowStart(0, 0, mainParaMana.getRoguinBounasKyou(),true,false);
            }
        }
        else
        {
            windowUIMana.roguinBounasuKakutokuWindowStart(0, 0,0, false,true);
        }

    }



    public void onClickHeroButton()
    {
        // Ignored before game start and while optionBack, yesWindowC or wallBackObj is active.
        if (mainC.gameStartOn == false) return;

        if (windowUIMana.optionBack.activeInHierarchy) return;
        if (windowUIMana.yesWindowC.gameObject.activeInHierarchy) return;
        if (windowUIMana.wallBackObj.activeInHierarchy) return;

        // 0 % 77 is 0, so before the first close every list opening asks adsMana to load an
        // interstitial.
        if (listCloseTimes % 77 == 0) { adsMana.loadInter(); }
        adsMana.aiHide();

        soldierList.SetActive(false);
        kakeraList.SetActive(false);
        shopList.SetActive(false);

        // Toggle: pressing the open list's button closes it and runs onListClose; otherwise the
        // other lists are hidden and this one opens.
        bool listOpen = !heroList.activeInHierarchy;
        
        mainList.SetActive(listOpen);
        heroList.SetActive(listOpen);
        crystalBack.SetActive(false);
        itemHatenaButtonObj.SetActive(false);

        if (listOpen == false)
        {
            onListClose(false);
        }

        SE.ok();
    }
    /// <summary>
    /// Same pattern as onClickHeroButton, switching to soldierList.
    /// </summary>
    public void onClickSoldierButton()
    {
        if (mainC.gameStartOn == false) return;

        if (windowUIMana.optionBack.activeInHierarchy) return;
        if (windowUIMana.yesWindowC.gameObject.activeInHierarchy) return;
        if (windowUIMana.wallBackObj.activeInHierarchy) return;

        if (listCloseTimes % 77 == 0) { adsMana.loadInter(); }
        adsMana.aiHide();

        heroList.SetActive(false);
        kakeraList.SetActive(false);
        shopList.SetActive(false);

        bool listOpen = !soldierList.activeInHierarchy;

        mainList.SetActive(listOpen);
        soldierList.SetActive(listOpen);
        crystalBack.SetActive(false);
        itemHatenaButtonObj.SetActive(false);

        
        if (listOpen == false)
        {
            onListClose(false);
        }
        SE.ok();
    }
    /// <summary>
    /// Same pattern, but this list also shows itemHatenaButtonObj.
    /// </summary>
    public void onClickTounokakeraButton()
    {
        if (mainC.gameStartOn == false) return;

        if (windowUIMana.optionBack.activeInHierarchy) return;
        if (windowUIMana.yesWindowC.gameObject.activeInHierarchy) return;
        if (windowUIMana.wallBackObj.activeInHierarchy) return;

        if (listCloseTimes % 77 == 0) { adsMana.loadInter(); }
        adsMana.aiHide();

        heroList.SetActive(false);
        soldierList.SetActive(false);
        shopList.SetActive(false);

        bool listOpen = !kakeraList.activeInHierarchy;

        mainList.SetActive(listOpen);
        kakeraList.SetActive(listOpen);
        crystalBack.SetActive(false);
        itemHatenaButtonObj.SetActive(true);

        if (listOpen == false)
        {
            onListClose(false);
        }
        SE.ok();
    }
    /// <summary>
    /// Skips the interstitial load, shows crystalBack, and on close passes true so onListClose
    /// skips the ad and window logic.
    /// </summary>
    public void onClickShopButton()
    {
        if (mainC.gameStartOn == false) return;

        if (windowUIMana.optionBack.activeInHierarchy) return;
        if (windowUIMana.yesWindowC.gameObject.activeInHierarchy) return;
        if (windowUIMana.wallBackObj.activeInHierarchy) return;

        adsMana.aiHide();

        heroList.SetActive(false);
        soldierList.SetActive(false);
        kakeraList.SetActive(false);

        bool listOpen = !shopList.activeInHierarchy;

        mainList.SetActive(listOpen);
        shopList.SetActive(listOpen);
        crystalBack.SetActive(true);
        itemHatenaButtonObj.SetActive(false);

        if (listOpen == false)
        {
            onListClose(true);
        }
        SE.ok();
    }

    public void onClickListClose()
    {
        heroList.SetActive(false);
        soldierList.SetActive(false);
        kakeraList.SetActive(false);

        // Read before shopList is hidden, so onListClose gets the right flag. onListClose runs
        // even if no list was open.
        var fromShop=shopList.activeInHierarchy;

        shopList.SetActive(false);
        
        mainList.SetActive(false);
        onListClose(fromShop);
        SE.ok();
    }

    /// <summary>
    /// Every close counts, saves through mainC.allSaveFromMenuCloseFunc, and calls aiShow and
    /// nativeAdManaC.listClose before the count-based checks.
    /// </summary>
    public void onListClose(bool fromShop)//onClickListCloseより
    {
        listCloseTimes++;

        mainC.allSaveFromMenuCloseFunc();

        adsMana.aiShow();
        adsMana.nativeAdManaC.listClose();

        if (!fromShop)
        {
            bool intershowOn = false;
            // An interstitial needs every 150th close, no crystal purchases and bestFloorSum at 80
            // or more. It then also needs getPto15(12) at most 1, over 900 s since the last one,
            // and a 40% roll.
            if (listCloseTimes % 150 == 0 && mainParaMana.crystalBuyTimes == 0 && mainC.myMana.bestFloorSum >= 80)
            {
                int quick_mainAD_onoff = (int)mainParaMana.getPto15(12);
                if (quick_mainAD_onoff <= 1 && gameStartTime - interShowTime > 15f * 60f && UnityEngine.Random.Range(0f, 1f) < 0.4f)
                {
                    interShowTime = gameStartTime;
                    adsMana.onInterShowFunc(1f);
                    intershowOn = true;
                }
            }

            if (!intershowOn)
            {
                bool playOk = false;
                // Without an interstitial, every third close can open rebyuOuenOpen if resetTimes
                // is 2 or a non-zero multiple of 12 and bestFloor is 5 to 11. Example: resetTimes
                // 12, bestFloor 8 and close 9 open it; resetTimes 0 passes the % 12 test but fails
                // the >= 1 test.
                if (listCloseTimes % 3 == 0)
                {
                    if (mainParaMana.resetTimes % 12 == 0 || mainParaMana.resetTimes == 2)
                    {
                        if (mainParaMana.resetTimes >= 1 && myMane.bestFloor >= 5 && myMane.bestFloor <= 11)
                        {
                            playOk = true;
                        }
                    }
                }
                // Separately, at bestFloorSum 150 or more it opens on every 36th close off Android
                // and every 66th on Android.
                if (mainC.myMana.bestFloorSum >= 150)
                {
                    if (listCloseTimes % 36 == 0 && Application.platform != RuntimePlatform.Android) { playOk = true; }
                    else if (listCloseTimes % 66 == 0 && Application.platform == RuntimePlatform.Android) { playOk = true; }
                }

                if (playOk)
                {
                    windowUIMana.snsFuncC.rebyuOuenOpen();
                }
            }
        }
    }

    public void onListSoubiItemHatena()
    {
        // Closing first runs onListClose, so this counts as a close before the window opens.
        onClickListClose();

        // 23 plus the truncated result of the L.LZ call; 540 is passed to yesWindowStart
        // unchanged.
        int fontSize = 23 + (int)L.LZ(0f,-2,2, 2, 0, -4, 0);

        windowUIMana.yesWindowStart(L.g("装備アイテム"), L.g_item("setumei"), L.g("閉じる"), 540, fontSize);
    }
}
