/*
 * Holds the player's money, crystals, play time, player ID and several counters, loads them from
 * save data, keeps them up to date and writes them back. Most values live in the 20-slot pto15
 * array, where -1 means "no data". When a slot still reads -1 during firstInit, the value is taken
 * from an older separate save key instead. firstInit must run before the rest, because several
 * methods read arrays it fills. Update drives play time, the login-bonus check, retries for the
 * MID lookup and a delayed report of crystal use to shopWrite. Other methods award items, change
 * coins and crystals, build the info-panel text and perform the game reset.
 */
using UnityEngine;

/// <summary>
/// プレイタイム　攻撃力　防御力　スキルレベル consolPlay kakeraParate クリスタル
/// </summary>
public class MainParameMana : MonoBehaviour
{
    /// <summary>
    /// currentVar is the string added to the version history in firstInit. currentVarInt is the
    /// same number with the dots removed, and it becomes gameResetVarInt on a reset or on a fresh
    /// install.
    /// </summary>
    [HideInInspector]
    public const string currentVar = "1.5.3";
    [HideInInspector]
    public const int currentVarInt = 153;
    [HideInInspector]
    public const int rebyuMinVarInt = 152;

    #region　public
    public MainGame mainC;
    public ShopWrite shopWrite;//ストアコイン表記名解析・解析完了アイテム調整
    public MainGameUI mainGaUIC;
    public WindowUIMana windowUIMana;
    public KakeraParameMane kakeraParaMana;
    public ParameMane parameMane;
    public SkillTounokakeraGraMan skillTounokakeraGraMane;
    public Save2Mana save2Mana;
    public ShopParameMane shopParameMane;
    public GetMID getMIDC;
    public GetTIME getTIMEC;
    public PlayerMIDWrite1 playerMIDWriteC;

    /// <summary>
    /// Loaded in firstInit and changed by setCoinP, but only written to storage by save or
    /// saveCoin.
    /// </summary>
    public double coin;//今所持しているコイン

    /// <summary> 累計コイン </summary>
    private double coinRuikei;
    /// <summary> リセット時に引き継がれた累計コイン </summary>
    private double coinRuikeiSum;

    /// <summary>
    /// Holds 150 floor numbers in firstInit, where 0 marks an empty slot. The number of non-zero
    /// slots is mirrored in myMana Bfo25 slot 2.
    /// </summary>
    private int[] notGetItemData;
    /// <summary> ストアと使用しているクリスタル </summary>
    private int useCrystal = 0;
    /// <summary> ストアで使用し、サーバーまで到達している数 </summary>
    private int notBuyGetCrystal = 0;
    /// <summary> すとあで購入した回数保存データ </summary>
    public int[] crystalBuyIDTimes;
    /// <summary> ストアで購入した回数保存データ 文字列で </summary>
    public string crystalBuyIDZyun;
    /// <summary> ストアで購入した回数 </summary>
    public int crystalBuyTimes;

    /// <summary> ゲームリセット時の開始時間 </summary>
    private double startTime;
    /// <summary> バージョン　文字列　配列 </summary>
    private string[] versionStr;
    /// <summary> カレントリズム･プレイタイム 現在のプレイ時間 ゲームリセットすると0になる。 </summary>
    private float playTime = 0f;
    /// <summary> 累積プレイタイム ゲームリセットすると前回の値が足されます。 </summary>
    private float playTimeSum = 0f;

    /// <summary> スキルリセット回数　累積 </summary>
    public int resetTimes = 0;
    /// <summary> SNSボタンを押された回数 </summary>
    private int[] snsTimes;
    /// <summary> 最大のバージョン数int </summary>
    public int maxVarInt = 0;
    /// <summary> 最初に入ったバージョン数int </summary>
    public int firstVarInt = 0;
    /// <summary>
    ///
    /// 現在のスキルだとゲーム続行に支障がうまれるときに使用するバージョン
    /// 　0.7.2以下　０（リセット無し）
    /// 　0.7.3　ぼうぎょ　Lv20→40 / 4月19日　持参金減少　 151
    /// 　0.7.4以降 つかえないスキル修正 4月5日 150
    /// 
    /// </summary>
    public int gameResetVarInt = 0;
    /// <summary> チュートリアルが終わったか </summary>
    private bool tyutoriaruEnd = false;
    /// <summary>
    /// 変数の初期化が終わったか
    /// </summary>
    private bool firstInitOK = false;

    /// <summary>
    ///    mIDを取得して、ストアで課金をされた場合が重複する事を防ぐ
    ///    StoreもFirestoreも書き込んで欲しいMIDを取得しました用のBOOL +UseCrystalも書き込んで欲しい用のBOOL
    /// </summary>
    private bool MIDOn_UseCrystalOn = false;

    /// <summary>
    ///    MIDを取得できていない時　＃15秒に一度再取得
    /// </summary>
    private float MIDNotGet_ReGetTime = 0f;
    /// <summary>
    /// 　MIDは取得できているか
    /// </summary>
    private bool MIDGetOk = false;


    /// <summary>
    /// 　初めてのID書き込みか
    /// </summary>
    private bool firestPlayerMIDWrite = false;

    #endregion

    #region
    /// <summary>
    ///   保存番号
    ///pto01-20:
    ///     1＞　【PlayerID】
    ///
    /// ※データが無い時は-1で初期化される
    ///</summary>

    private double[] pto15 = new double[0];

    #endregion
    /// <summary>
    /// Loads the array lazily: it reads 20 doubles from the "pto" key, falls back to the save2Mana
    /// backup when slot 0 reads 0, and fills every slot with -1 if both are empty.
    /// </summary>
    public double getPto15(int setnum)
    {
        // Slot 0 serves as the loaded/empty marker rather than a value, so asking for it only
        // prints a message.
        if (setnum == 0)
        {
            print("エラーgetPto15 データチェック用 setnum: " + setnum);
        }
        // The cached array is reused only while it has at least two slots and slot 0 holds -1.
        // Otherwise it is read again from "pto".
        if (pto15.Length < 2 || pto15[0] != -1)
        {
            pto15 = ES2Load.LoadDoubleArray(20, "pto");
            if (pto15[0] == 0)
            {
                if (save2Mana.fileCheckPto15B()) { pto15 = save2Mana.getPto15B(); }
                if (pto15[0] == 0)
                {
                    for (int a = 0; a < 20; a++)
                    {
                        pto15[a] = -1;
                    }
                }
            }
        }
        return pto15[setnum];
    }

    /// <summary>
    /// pto15に値をセットして保存する
    /// </summary>
    public void setPto15Save(int set, double num)
    {
        // This writes into the cached array, then saves "pto" and starts the
        // backup sync.
        pto15[set] = num;
        ES2Load.Save(pto15, "pto");
        save2Mana.pto15StartFunc();
    }

    /// <summary>
    /// pto15に値をセットする（保存はしない）
    /// </summary>
    public void setPto15notSave(int set, double num)
    {
        pto15[set] = num;
    }

    /// <summary>
    /// Returns the cached array itself, so any write by the caller lands in the same data that
    /// setPto15Save stores.
    /// </summary>
    public double[] getPto15()
    {
        return pto15;
    }

    #region　VarMane

    /// <summary>
    /// 現在のバージョンが入っている配列を取得
    /// </summary>
    /// <returns></returns>
    public string getVerStr()
    {
        // Strips the dots and joins the entries until the first empty one. For example,
        // "1.5.2","1.5.3","" gives "152,153".
        string outstr = string.Empty;
        outstr += versionStr[0].Replace(".", string.Empty);
        for (int a = 1; a < versionStr.Length; a++)
        {
            string addVer = versionStr[a].Replace(".", string.Empty);
            if (addVer == string.Empty) { break; }
            outstr += "," + addVer;
        }
        return outstr;
    }

    /// <summary>
    /// 現在のバージョンが数字になった物を渡す
    /// </summary>
    /// <returns></returns>
    public int getCurrentVarInt()
    {
        return currentVarInt;
    }

    #endregion

    #region game

    /// <summary>
    /// チュートリアル終了
    /// </summary>
    public void tyutoriaruEndFunc()
    {
        tyutoriaruEnd = true;
    }

    /// <summary>
    /// セーブデータより初期化・初期化されたらparameManの初期化も始める
    /// </summary>
    public void firstInit()
    {
        //------------------------------------------------------------------------------------------
        notGetItemData = ES2Load.LoadIntArray(150, "notGetItemData");
        // Bfo25 slot 2 stores how many notGetItemData slots were filled when they were last saved.
        // -1 means it was never stored, so the current count is recorded. A different count clears
        // all 150 slots.
        int f = mainC.myMana.getBfo25(2);
        if (f == -1) { f = getNotGetItemTimes(); mainC.myMana.setSaveBfo25(2, f); }
        if (f != getNotGetItemTimes())
        {//資格実装時代のアイテムの残り
            for (int a = notGetItemData.Length, b = 0; b < a; b++)
            {
                notGetItemData[b] = 0;
            }
        }
        coinRuikei = ES2Load.LoadDouble(0, "coinRuikei");
        coinRuikeiSum = ES2Load.LoadDouble(0, "coinRuikeiSum");
        //------------------------------------------------------------------------------------------
        coin = ES2Load.LoadDouble(0, "coin", true, -999999);
        coinTTK.set(coin);
        //------------------------------------------------------------------------------------------
        //save
        int crystal = getSaveBfo25_4();
        // The crystal count lives in myMana Bfo25 slot 4. When that slot is -1, the older
        // "crystal" key is copied into it once.
        if (crystal == -1) { crystal = ES2Load.LoadInt(0, "crystal"); mainC.myMana.setSaveBfo25(4, crystal); }
        //------------------------------------------------------------------------------------------
        crystalBuyIDZyun = ES2Load.LoadString(string.Empty, "crystalBuyIDZyun");
        // save2Mana GEI slots 4 and 5 hold useCrystal and notBuyGetCrystal. A -1 there is replaced
        // by the older key value, which is set without saving.
        useCrystal = (int)save2Mana.getGEI(4);
        if (useCrystal == -1)
        {
            useCrystal = ES2Load.LoadInt(0, "useCrystal");
            save2Mana.setGEI_NotSave(4, useCrystal);
        }
        notBuyGetCrystal = (int)save2Mana.getGEI(5);
        if (notBuyGetCrystal == -1)
        {
            notBuyGetCrystal = ES2Load.LoadInt(0, "notBuyGetCrystal");
            save2Mana.setGEI_NotSave(5, notBuyGetCrystal);
        }
        crystalBuyIDTimes = ES2Load.LoadIntArray(10, "crystalBuyIDTimes");
        crystalBuyTimes = 0;
        // Multiplies each of the 10 stored purchase counts by shopParameMane.getCrystalTimes for
        // that ID and adds them up. For example, 2 purchases of an ID worth 3 count as 6.
        for (int a = 0; a < crystalBuyIDTimes.Length; a++)
        {
            crystalBuyTimes += (shopParameMane.getCrystalTimes(a) * crystalBuyIDTimes[a]);
        }
        //------------------------------------------------------------------------------------------
        startTime = ES2Load.LoadDouble(0, "startTime");
        // A 0 means no start time was ever saved, so the current Unix seconds are stored once.
        if (startTime == 0)
        {//初めてリセット開始
            startTime = getNowTime();
            ES2Load.Save(startTime, "startTime");
        }
        playTime = (float)getPto15(4);
        // Play time (slot 4) and total play time (slot 5) move from their old keys into pto15 when
        // the slot reads -1.
        if (playTime == -1) { playTime = ES2Load.LoadFloat(0, "playTime"); setPto15notSave(4, playTime); }
        playTimeSum = (float)getPto15(5);
        if (playTimeSum == -1) { playTimeSum = ES2Load.LoadFloat(0, "playTimeSum"); setPto15notSave(5, playTimeSum); }
        //----
        int kidouTimes = (int)getPto15(6);
        if (kidouTimes == -1) { kidouTimes = ES2Load.LoadInt(0, "kidouTimes"); }
        // Counts this launch. The new value reaches storage through the setPto15Save(10, …) call
        // further down.
        kidouTimes++;
        setPto15notSave(6, kidouTimes);
        //------------------------------------------------------------------------------------------
        snsTimes = ES2Load.LoadIntArray(4, "snsTimes");
        //------------------------------------------------------------------------------------------
        ES2Load.Delete("adDougaTimes");
        ES2Load.Delete("adCloseDougaTimes");
        //------------------------------------------------------------------------------------------        
        resetTimes = (int)getPto15(7);
        if (resetTimes == -1) { resetTimes = ES2Load.LoadInt(0, "resetTimes"); }
        setPto15notSave(7, resetTimes);
        //----
        versionStr = ES2Load.LoadStringArray(250, "versionStr");
        // A freshly created array holds nulls. A null in the last slot means no history was saved,
        // so every null becomes an empty string before the comparisons below.
        if (versionStr[249] == null) //new string[250] check
        {//初期化
            for (int a = 0; a < 250; a++)
            {
                if (versionStr[a] == null) { versionStr[a] = string.Empty; }
            }
        }
        // Appends currentVar after the last entry unless it already is the last entry. For
        // example, "1.5.2","" becomes "1.5.2","1.5.3" and is saved.
        for (int a = 0; a < 250; a++)
        {
            if (versionStr[a] == currentVar && versionStr[a + 1] == string.Empty) { break; }//一緒
            if (versionStr[a] == string.Empty)
            {
                versionStr[a] = currentVar;
                ES2Load.Save(versionStr, "versionStr"); break;
            }
        }
        //---
        for (int a = 0; a < 249; a++)
        {
            // Takes the last non-empty entry as maxVarInt, so "1.5.2","1.5.3" gives 153.
            if (versionStr[a + 1] == string.Empty)
            {
                maxVarInt = int.Parse(versionStr[a].Replace(".", string.Empty));
                break;
            }
        }
        // The "0" prefix lets an empty first entry parse as 0 instead of failing.
        firstVarInt = int.Parse("0" + versionStr[0].Replace(".", string.Empty));

        //-----
        gameResetVarInt = (int)getPto15(10);
        // Falls back to the old key, then to 150. A stored 0 is also read as 150.
        if (gameResetVarInt == -1) { gameResetVarInt = ES2Load.LoadInt(-1, "gameResetVarInt"); if (gameResetVarInt == -1) { gameResetVarInt = 150; } }
        if (gameResetVarInt == 0) { gameResetVarInt = 150; }
        // On the first launch with fewer than 2 coins ever earned, the player counts as starting
        // on the current version.
        if (kidouTimes <= 1 && ((coinRuikei + coinRuikeiSum) < 2))
        {
            gameResetVarInt = currentVarInt;
        }
        // This save writes the whole pto15 array, so slots 4 to 7 set above without saving are
        // stored here too.
        setPto15Save(10, gameResetVarInt);
        //------------------------------------------------------------------------------------------
        firstInitOK = true;//すべてのセーブデータの読み込みが終わった
        // firstInitOK is set first so that getMID can start the one-time player MID write once an
        // MID exists.
        getMID();
    }

    #endregion

    #region 　UnityEngine

    private void Start()
    {
        // Replaces the missing-coin marker from firstInit with five times the coin value of the
        // best floor.
        if (coin <= -99999)
        {
            coin = mainC.enemyFloorMana.getCoin(mainC.myMana.bestFloor, 0, false, true, true) * 5;
        }
        mainGaUIC.setCoin(coin);
        int crystal = getSaveBfo25_4();
        mainGaUIC.setCrystal(crystal);

        #region UsecystalVia
        // -1 keeps the crystal-use report idle. Players who have used or bought crystals get the
        // report 25 seconds after start.
        updateShopWriteUseCrystalInfo = -1;
        if ((useCrystal + crystalBuyTimes) != 0) { updateShopWriteUseCrystalInfo = 25; }
        #endregion
    }

    /// <summary>
    /// Starting at 1796 makes the first login-bonus check fire about 4 seconds after the tutorial
    /// ends. After that it fires every 1800 seconds.
    /// </summary>
    public float rouginBounasTime = 1796f;
    /// <summary>
    /// A countdown in seconds. When it reaches zero, Update sends useCrystal and crystalBuyTimes to
    /// shopWrite. Negative values mean idle.
    /// </summary>
    float updateShopWriteUseCrystalInfo = -1;
    private void Update()
    {
        // Counts up in memory only. save2 and gameReset copy it into pto15 slot 4.
        playTime += Time.deltaTime;
        if (updateShopWriteUseCrystalInfo >= 0)
        {
            updateShopWriteUseCrystalInfo -= Time.deltaTime;
            if (updateShopWriteUseCrystalInfo <= 0)
            {
                // Records that a report was sent while an MID was known, so getMID stops re-arming
                // the 3-second report.
                if (MIDGetOk) { MIDOn_UseCrystalOn = true; }
                shopWrite.useCrystalInf(useCrystal, crystalBuyTimes);
            }
        }
        if (tyutoriaruEnd)
        {
            rouginBounasTime += Time.deltaTime;
            if (rouginBounasTime > 1800)//30min
            {
                roguinBounasCheck();
                rouginBounasTime = 0;
            }
        }
        // While no MID is known, getMID is called again every 15 seconds. This re-sends the
        // request when slot 2 is -2.
        if (!MIDGetOk)
        {
            MIDNotGet_ReGetTime += Time.deltaTime;
            if (MIDNotGet_ReGetTime > 15)
            {
                getMID();
                MIDNotGet_ReGetTime = 0f;
            }
        }
    }
    #endregion

    #region 保存

    public void save()
    {
        ES2Load.Save(coin, "coin");
    }

    public void save2()
    {
        // Stores play time and the current Unix seconds in slot 9 and saves the array.
        // getParentTimeSa later measures elapsed time from slot 9.
        setPto15notSave(4, playTime);
        setPto15Save(9, getNowTime());//有料強化用同期
        ES2Load.Save(coinRuikei, "coinRuikei");
    }
    #endregion

    #region getCrystal

    /// <summary>
    /// サーバー･ゲストクリスタルを所持しているクリスタルの数を返す
    /// </summary>
    /// <returns></returns>
    private int getSaveBfo25_4()
    {
        return mainC.myMana.getBfo25(4);
    }

    /// <summary>
    /// プレイヤーのIDを返す
    /// </summary>
    /// <returns></returns>
    public string getOutID()
    {
        // Calling getID and getMID can start an MID request as a side effect.
        double mainID = getID();
        double mID = getMID();

        double addNum = mainID;
        if (addNum < 0) { addNum *= -1; }
        addNum /= 100; addNum += 7; addNum *= 3;
        addNum += 8; addNum *= 7; addNum += 3;
        addNum %= 1000;
        if (addNum >= 0 && addNum < 1000) { addNum = 628; }

        string addID = ((int)addNum) + string.Empty;
        // Returns empty while no MID exists, including -2 while a request is in progress.
        if (mID <= 0) { return string.Empty; }
        return "ID " + mID + "" + addID;
    }

    public double getMID()
    {
        // Slot 2 states: -1 means never requested, so it is marked -2 without saving and a request
        // starts. -2 means a request is in progress and is sent again. 0 or more is the MID. The
        // reply arrives in getMID_setFunc.
        double mID = getPto15(2);
        if (mID == -1)
        {
            mID = -2;//取得中
            setPto15notSave(2, mID);
            getMIDC.startFunc(getMID_setFunc, getID(), getNowTime());
        }
        else if (mID == -2)//取得中
        {
            getMIDC.startFunc(getMID_setFunc, getID(), getNowTime());
        }

        // Starts playerMIDWriteC at most once per session, and only after firstInit and with a
        // real MID.
        if (firstInitOK && !firestPlayerMIDWrite && mID >= 0)
        {//getMIDで超初期化されて、mIDを取得してからも行ってしまう場合だった。MIDが取得中だと動かないので対策　3/21
            firestPlayerMIDWrite = true;
            playerMIDWriteC.startFunc();
        }
        if (mID >= 0)
        {
            // When an MID first becomes known and no report has gone out with it, the crystal-use
            // report is scheduled 3 seconds later.
            if (!MIDGetOk && !MIDOn_UseCrystalOn) { updateShopWriteUseCrystalInfo = 3; }
            MIDGetOk = true;
        }
        return mID;
    }
    /// <summary>
    /// The callback for getMIDC. It saves the received MID into slot 2 and repeats getMID's
    /// first-MID steps.
    /// </summary>
    public void getMID_setFunc(double mid)
    {
        setPto15Save(2, mid);
        if (!MIDGetOk && !MIDOn_UseCrystalOn) { updateShopWriteUseCrystalInfo = 3; }
        MIDGetOk = true;
        if (firstInitOK && !firestPlayerMIDWrite)
        {
            firestPlayerMIDWrite = true;
            playerMIDWriteC.startFunc();
        }
    }

    #endregion

    #region　IDとMID

    /// <summary>
    /// プレイヤーIDを返す
    /// </summary>
    /// <returns></returns>
    public double getID()
    {
        // The cached ID avoids repeated pto15 reads. -1 means it has not been computed yet.
        if (tempPlayerID != -1)
        {
            return tempPlayerID;
        }

        double id = getPto15(1);
        bool firstID = false;
        // An ID still stored only under the older "playerID" key is moved into slot 1, and the old
        // key is deleted.
        if (id == -1) { id = ES2Load.LoadDouble(0, "playerID"); firstID = true; }
        if (id == 0)
        {
            // A new ID is seconds since 2012 (UTC) times 1,000,000 plus a random 0–999998. For
            // example, 100 s gives 100000000 + r.
            id = (IDtoUnixTime(System.DateTime.Now) * 1000000d) + UnityEngine.Random.Range(0, 999999);
            firstID = true;
        }
        if (firstID)
        {//計算が終わった
            ES2Load.Delete("playerID");
            setPto15Save(1, id);
        }
        // The cache must be set before calling getMID, because getMID calls getID again. Without
        // the cache, that call would repeat this whole path.
        tempPlayerID = id;
        getMID();
        return id;
    }
    private double tempPlayerID = -1;//double getID() 1048個の呼び出しの削減 3/8

    public int getSaveCheckID()
    {
        double id = getID();
        if (id < 0) { id = -id; }
        // Gives the last two digits of the absolute ID, limited to 1–99. For example, 123400 gives
        // 0, which becomes 1.
        int safesafe = (int)(id % 100);
        if (safesafe < 1)
        {
            safesafe = 1;
        }
        else if (safesafe > 99)
        {
            safesafe = 99;
        }
        return safesafe;
    }

    private System.DateTime UnixEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

    /// <summary>
    /// Returns whole seconds since 2012-01-01 UTC, or since 1970 if the clock is earlier than 2012.
    /// </summary>
    private double IDtoUnixTime(System.DateTime dateTime)
    {
        dateTime = dateTime.ToUniversalTime();//UTCへ変換
        double fanzenSeconds = System.Math.Floor(
            (dateTime.Subtract(new System.DateTime(2012, 1, 1, 0, 0, 0, System.DateTimeKind.Utc))).TotalSeconds);
        if (fanzenSeconds < 0) { fanzenSeconds = System.Math.Floor((dateTime.Subtract(UnixEpoch)).TotalSeconds); }
        return fanzenSeconds;
    }
    private double toUnixTime(System.DateTime dateTime)
    {
        dateTime = dateTime.ToUniversalTime();//UTCへ変換
        return System.Math.Floor(
            (dateTime.Subtract(UnixEpoch)).TotalSeconds);
    }
    /// <summary>
    /// Returns whole UTC seconds since 1970. Play-time saves, the login-bonus day count and
    /// startTime all use this value.
    /// </summary>
    public double getNowTime()
    {
        return toUnixTime(System.DateTime.Now);
    }

    #endregion

    #region playTime

    /// <summary>
    /// プレイ時間を文字列に変換
    /// 1分59秒>0:1:59
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    private string timeStringFromSec(int time)
    {
        // 3725 seconds gives h=1, min=2, smin=5, so the result is "1:2:5" with no zero padding.
        int smin = time % 60;
        int min = (time / 60) % 60;
        int h = time / 3600;
        return h + ":" + min + ":" + smin;
    }

    /// <summary>
    /// この親とゲームの親がかけ離れている時、強制的に0にする
    /// </summary>
    /// <param name="netStartTime"></param>
    /// <returns></returns>
    public double getParentTimeSa(double netStartTime)
    {
        //一つ目の判定・セーブファイルが存在するか
        double sendTime = getPto15(9);
        // Slot 9 holds the last saved Unix time, with the older "saveTime" key as a fallback. A 0
        // means no earlier save, so the difference is 0.
        if (sendTime == -1) { sendTime = ES2Load.LoadDouble(0, "saveTime"); }
        double nowTime = getNowTime();
        double Sa = nowTime - sendTime;
        if (sendTime == 0) { Sa = 0; }
        //二つ目の判定・親との時間の差をチェック
        if (netStartTime > 0)
        {
            double nowPlatTime = nowTime - netStartTime;
            // If the given start time is 9000 seconds or more away from now in either direction,
            // the elapsed time is reported as 0.
            if (nowPlatTime <= -9000f || nowPlatTime >= 9000f) { Sa = 0; }//誤差９０００秒以上であればSaをリセット
        }

        // Records now as the new reference, so the next call measures from this moment.
        setPto15Save(9, nowTime);
        return Sa;
    }

    #endregion

    #region 　kidouTimes / reby

    /// <summary>
    /// 開始した回数を返す
    /// </summary>
    /// <returns></returns>
    public int getKidouTimes()
    {
        return (int)getPto15(6);
    }

    #endregion

    #region 　RoguinBounas

    private void roguinBounasCheck()
    {
        double nowTime = getNowTime();
        // The day number is whole UTC days since 1970. Slot 14 holds the last day the bonus was
        // claimed, and -1 (never claimed) is below any day.
        int today = (int)(nowTime / 86400);
        int lastDay = (int)getPto15(14);
        if (today > lastDay) {
            mainGaUIC.roguinBounasButtonOnEneable();
        }
    }

    /// <summary>
    /// c is the number of bonuses already claimed. 0 gives 8, 1 gives 10, multiples of 30 give 20,
    /// other multiples of 10 give 15, other multiples of 5 give 10, and all other counts give 8.
    /// </summary>
    int getRoguinBounasNum(int c)
    {
        int BounasCrystal = 8;
        if (c == 0) { return BounasCrystal;}
        else if (c == 1) { BounasCrystal += 2; }
        if (c % 30 == 0) { BounasCrystal += 12; }
        else if (c % 10 == 0) { BounasCrystal += 7; }
        else if (c % 5 == 0) { BounasCrystal += 2; }
        return BounasCrystal;
    }

    public int getRoguinBounasKyou()
    {
        int c = (int)getPto15(15);
        if (c == -1) { c = 0; }
        return getRoguinBounasNum(c);
    }

    public int getRoguinBounasAsita()
    {
        int c = (int)getPto15(15);
        if (c == -1) { c = 0; }
        // Tomorrow's bonus uses the count after today's claim, so a count of 9 shows 15.
        c++;
        return getRoguinBounasNum(c);
    }

    /// <summary>
    /// Moves slot 14 forward only to a later day, then adds one to the claim count in slot 15 and
    /// saves both.
    /// </summary>
    public void roguinBounasUpdateLastDay(int day)
    {
        int lastDay = (int)getPto15(14);
        if (day> lastDay) {
            lastDay = day;
            setPto15notSave(14, lastDay);
        }
        int lastDayBounasTimes = (int)getPto15(15);
        if (lastDayBounasTimes == -1) { lastDayBounasTimes = 0; }
        lastDayBounasTimes++;
        setPto15Save(15, lastDayBounasTimes);
    }

    #endregion

    #region getting set

    /// <summary>
    /// コインをセーブ
    /// </summary>
    public void saveCoin()
    {
        ES2.Save(coin, "coin");
    }

    intTTK2 coinTTK = new intTTK2();
    /// <summary>
    /// コインをセット
    /// </summary>
    /// <param name="t"></param>
    public void setCoinP(double t) {
        // Negative amounts spend coins. Only positive amounts add to the lifetime total
        // coinRuikei. Nothing is saved here.
        coin += t;
        if (t > 0) { coinRuikei += t; }
        mainGaUIC.setCoin(coin);
    }

    /// <summary>
    /// 持ち金　今の持ち金
    /// </summary>
    /// <param name="t"></param>
    public bool coinIsUP(double t) { if (coin >= t) { return true; } else { return false; } }
    #endregion

    #region getting set

    /// <summary>
    /// 取得していないアイテム取得処理　game/mainGame.cs
    /// </summary>
    public void setNotGetGlodItem()
    {
        mainGaUIC.goldTakarabaOnOffCheck();
    }

    /// <summary>
    /// アイテムアイコンを実装していなかったころの取得アイテム設定
    /// </summary>
    public void setNotGetItem(int[] floor, bool kuest_mahouRanpu, bool bfoSaveOn)
    {
        // Each floor goes into the first empty (0) slot. When all 150 slots are full, the floor is
        // dropped. The best drop floor is updated only when kuest_mahouRanpu is false.
        int length = notGetItemData.Length;
        for (int a1 = floor.Length, a = 0; a < a1; a++)
        {
            for (int b = 0; b < length; b++)
            {
                if (notGetItemData[b] == 0)
                {
                    notGetItemData[b] = floor[a];
                    if (!kuest_mahouRanpu) { mainC.enemyFloorMana.setBestDropGetFloor(floor[a]); }
                    break;
                }
            }
        }
        // Refreshes the filled-slot count in Bfo25 slot 2 so that firstInit's consistency check
        // still matches.
        int Bfo25getItem = getNotGetItemTimes();
        mainC.myMana.setSaveBfo25(2, Bfo25getItem);
        ES2Load.Save(notGetItemData, "notGetItemData");
        mainGaUIC.takarabaOnOffCheck();
    }

    public int getNotGetItemTimes()
    {
        int getItemTimes = 0;
        for (int a1 = notGetItemData.Length, a = 0; a < a1; a++)
        {
            if (notGetItemData[a] != 0) { getItemTimes++; }
        }
        return getItemTimes;
    }

    /// <summary>
    /// アイテムアイコンを実装していなかったころの取得アイテム獲得
    /// </summary>
    public void getOnGetItem()
    {
        int length = notGetItemData.Length;
        // Awards the most recently stored floor: it scans from the end and handles only one entry
        // per call.
        for (int b = length - 1; b >= 0; b--)
        {
            if (notGetItemData[b] != 0)
            {
                ItemParame itemPara = kakeraParaMana.getItemIDFromFloorLevel(notGetItemData[b], true);
                // The slot is cleared before the lookup, so the entry is used up even if no item
                // is returned.
                notGetItemData[b] = 0;
                if (itemPara == null) { return; }
                windowUIMana.onTakarabakoWindow(L.g("アイテムを獲得しました！"), itemPara.name, itemPara.setumei + "\n" + itemPara.prmae,
                    skillTounokakeraGraMane.item[itemPara.itemID]);
                break;
            }
        }
        int getItemTimes = getNotGetItemTimes();
        mainC.myMana.setSaveBfo25(2, getItemTimes);
        ES2Load.Save(notGetItemData, "notGetItemData");
    }

    /// <summary>
    /// なんらかの理由で直接的にあげる
    /// </summary>
    /// <param name="itemID"></param>
    public void getGoldItem(int itemID)
    {
        ItemParame itemPara = kakeraParaMana.getItemIDFromItemID(itemID, true, false);
        if (itemPara != null)
        {
            windowUIMana.onTakarabakoWindow(L.g("アイテムを獲得しました！"), itemPara.name, itemPara.setumei + "\n" + itemPara.prmae,
                skillTounokakeraGraMane.item[itemPara.itemID]);
        }
    }
    /// <summary>
    /// ショップで購入したアイテムを獲得
    /// </summary>
    /// <param name="itemTimes"></param>
    public void getItem46FromShop(int itemTimes)
    {
        ItemParame itemPara = null;
        // All but the last award only raise the item's values. The final call returns the item
        // that is shown. For example, 3 gives 2 silent calls and 1 shown call, and 0 or less still
        // gives one.
        for (int a = 0; a < (itemTimes - 1); a++)
        {
            kakeraParaMana.getItemIDFromItemID(46, false, true);//変数だけ上昇
        }
        itemPara = kakeraParaMana.getItemIDFromItemID(46, true, false);//直接的にあげる
        if (itemPara != null)
        {
            int maxLvOldGed = (int)getPto15(11);
            // Slot 11 keeps the highest level of item 46 reached this way.
            if (itemPara.lv > maxLvOldGed) { setPto15Save(11, itemPara.lv); }

            windowUIMana.onTakarabakoWindow(L.g("アイテムを獲得しました！"), itemPara.name, itemPara.setumei + "\n" + itemPara.prmae,
                skillTounokakeraGraMane.item[itemPara.itemID]);
        }
    }
    /// <summary>
    /// 過去に一部ストアの問題で発生した購入時・無料チケット使用時を参照する机
    /// </summary>
    public void getItem46FromStore_Success(int itemTimes)
    {
        ItemParame itemPara = null;
        for (int a = 0; a < (itemTimes - 1); a++)
        {
            kakeraParaMana.getItemIDFromItemID(46, false, true);//変数だけ上昇
        }
        itemPara = kakeraParaMana.getItemIDFromItemID(46, true, false);//直接的にあげる
        if (itemPara != null)
        {
            int maxLvOldGed = (int)getPto15(11);
            if (itemPara.lv > maxLvOldGed) { setPto15notSave(11, itemPara.lv); }
            int getTimes = (int)getPto15(12);
            if (getTimes < 0) { getTimes = 0; }
            // Slot 12 adds up the store grants, with a negative stored value treated as 0. No
            // window is shown on this path.
            getTimes += itemTimes;
            setPto15Save(12, getTimes);
        }
    }
    /// <summary>
    /// 過去に一部ストアの問題で発生した購入時・無料チケット使用時を参照する机
    /// </summary>
    public void getItem46FromStore_Cheat(int itemTimes)
    {
        ItemParame itemPara = null;
        for (int a = 0; a < (itemTimes - 1); a++)
        {
            // Reverses the grants through notGetItemIDFromItemID, using the same all-but-last
            // pattern.
            kakeraParaMana.notGetItemIDFromItemID(46, false, true);//変数だけ上昇
        }
        itemPara = kakeraParaMana.notGetItemIDFromItemID(46, true, false);//直接的にあげる
        if (itemPara != null)
        {
            int maxLvOldGed = (int)getPto15(11);
            setPto15notSave(11, itemPara.lv);
            int getTimes = (int)getPto15(12);
            if (getTimes < 0) { getTimes = 0; }
            // Subtracts the amount from slot 12, after a negative value is raised to 0. Slot 11
            // takes the returned item's level even if it is lower.
            getTimes -= itemTimes;
            setPto15Save(12, getTimes);

        }
    }

    /// <summary>
    /// 過去に一部ストアの問題で発生した購入時・無料チケット使用時を参照する机
    /// </summary>
    public void getItem46FromStore_CheckEnd(int itemTimes)
    {
        // Only shows the window for item 46's current data and changes no values.
        ItemParame itemPara = kakeraParaMana.getDataFromItemID(46);
        if (itemPara != null)
        {
            windowUIMana.onTakarabakoWindow(L.g("アイテムを獲得しました！"), itemPara.name, itemPara.setumei + "\n" + itemPara.prmae,
                skillTounokakeraGraMane.item[itemPara.itemID]);
        }
    }

    public void setCrystalP(int t, int storeID = -1, string orderID_iosReceipt = "")
    {
        int crystal = getSaveBfo25_4();
        crystal += t;
        // A negative amount with no storeID counts as crystals spent. It raises useCrystal and
        // schedules the shopWrite report in 5 seconds.
        if (t < 0 && storeID == -1) {
            useCrystal -= t;
            save2Mana.setGEI_NotSave(4, useCrystal);
            updateShopWriteUseCrystalInfo = 5f;
        }
        mainGaUIC.setCrystal(crystal);
        mainC.myMana.setSaveBfo25(4, crystal);
        save2Mana.dddStartFunc();

        // Only changes without a storeID are added to notBuyGetCrystal. For example, t=-10 lowers
        // it by 10, while t=+10 with storeID 3 leaves it unchanged.
        if (storeID == -1)
        { 
            notBuyGetCrystal += t;
            save2Mana.setGEI_NotSave(5, notBuyGetCrystal);
        }
        save2Mana.saveGEI();
    }

    /// <summary>
    /// 持ち金　今の持ち金 Safe2.csにて使用
    /// </summary>
    /// <param name="t"></param>
    public bool crystalIsUP(int t) { 
        // Checks the count stored in Bfo25 slot 4, not a cached field.
        int crystal = getSaveBfo25_4(); 
        if (crystal >= t) { return true; } else { return false; } }
    #endregion

    #region 情報パネル

    /// <summary>
    /// 情報画面　WindowATK　情報タブでの
    /// 情報の大項目を返す
    /// ※大項目を変更するときは、getInfoDataも変更する必要がある
    /// </summary>
    /// <returns></returns>
    public string getInfoTitle()
    {
        // Each line here pairs by position with a line from getInfoData, so both lists must keep
        // the same order and number of lines.
        string booanStr = string.Empty;
        booanStr += L.g("現在") + "\n";
        booanStr += "　" + L.g("コイン") + "\n";
        booanStr += "　" + L.g("プレイ時間") + "\n";
        booanStr += "　" + L.g("最上階") + "\n";
        booanStr += "　+" + L.g("攻撃力") + "\n";
        booanStr += "\n";
        booanStr += L.g("累積") + "\n";
        booanStr += "　" + L.g("コイン") + "\n";
        booanStr += "　" + L.g("プレイ時間") + "\n";
        booanStr += "　" + L.g("勇者召喚数") + "\n";
        booanStr += "　" + L.g("最上階") + "\n";
        booanStr += "　" + L.g("獲得アイテム") + "\n";
        booanStr += "　" + L.g("別世界") + "\n";
        return booanStr;
    }

    /// <summary>
    /// 情報画面　WindowATK　情報タブでの
    /// 情報のデータ項目を返す
    /// </summary>
    public string getInfoData()
    {
        // The leading newline stands opposite the "現在" header. The two newlines further down cover
        // the blank line and the "累積" header.
        string booanStr = string.Empty;
        booanStr += "\n";
        booanStr += L.Tani(coin) + "\n";
        booanStr += timeStringFromSec((int)playTime) + "\n";
        booanStr += mainC.myMana.bestFloor + "\n";
        // The attack bonus shown is the sum of kakeraParaMana values 2, 30 and 32.
        booanStr += L.Tani((kakeraParaMana.getPara(2, 0) + kakeraParaMana.getPara(30, 0) + kakeraParaMana.getPara(32, 0))) + "%\n";

        booanStr += "\n";
        booanStr += "\n";
        booanStr += L.Tani(coinRuikei + coinRuikeiSum) + "\n";
        booanStr += timeStringFromSec((int)(playTime + playTimeSum)) + "\n";
        booanStr += L.Tani(mainC.myMana.heroMakeSum) + "\n";
        // Shows the larger of the current best floor and the stored cumulative best floor.
        booanStr += ((mainC.myMana.bestFloor > mainC.myMana.bestFloorSum) ? mainC.myMana.bestFloor : mainC.myMana.bestFloorSum) + "\n";
        booanStr += kakeraParaMana.itemTimes + "\n";
        booanStr += resetTimes + "\n";
        return booanStr;
    }

    /// <summary>
    /// sns1Twit,2LINE,3adMove4adClose
    /// snsの回数を1増やしてセーブ
    /// 返すものは無し
    /// </summary>
    public void setSNS(int sns)
    {
        // sns is counted from 1, so values 1–4 map to slots 0–3 of the 4-slot array.
        sns--;
        snsTimes[sns]++;
        ES2Load.Save(snsTimes, "snsTimes");
    }

    public int getPlayTime()
    {
        return (int)(playTime + playTimeSum);
    }
    #endregion

    #region 引き継ぎボタン
    /// <summary>
    /// 累積プレイタイムにカレントプレイタイムを足して、0に。
    /// </summary>
    private void gameReset()
    {
        // The new coin amount comes from kakeraParaMana value 36, rounded down. Current coin and
        // play-time totals move into the cumulative sums and are then set to zero.
        coin = System.Math.Floor(kakeraParaMana.getPara(36, 0));
        mainGaUIC.setCoin(coin);
        coinRuikeiSum += coinRuikei;
        coinRuikei = 0;
        ES2Load.Save(coinRuikei, "coinRuikei");
        ES2Load.Save(coinRuikeiSum, "coinRuikeiSum");
        playTimeSum += playTime;
        playTime = 0;
        setPto15notSave(4, playTime);
        setPto15notSave(5, playTimeSum);
        resetTimes++;
        setPto15notSave(7, resetTimes);
        gameResetVarInt = currentVarInt;
        setPto15Save(10, gameResetVarInt);
    }

    /// <summary>
    /// スキルリセット・キャンペーン後日にも行う
    /// </summary>
    public void skillReset()
    {
        // Resets this class first, then each other manager in a fixed order, ending with the
        // sound-effect reset.
        print("skillReset");
        mainC.gameCameraC.girudoBousi_startAnime();
        mainC.gameCameraC.mahouRanpu_startAnime();
        gameReset();
        parameMane.gameReset();
        mainC.myMana.gameReset();
        mainC.enemyFloorMana.gameReset();
        mainC.zikkouSkillManeC.gameReset();
        mainC.mainUIC.gameReset();
        mainC.gameReset();
        mainC.enemyFloorMana.seC.gameReset();//SE PlayerHitBlock強制　バグ撲滅
    }

    #endregion

}
