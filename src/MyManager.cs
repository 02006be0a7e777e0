/*
 * Spawns and tracks the player's units: timed soldiers of each type, hand-placed heroes and
 * skill-driven mini heroes, all drawn from one pool of My components. Live units sit under the
 * myObjLayer object and deactivated ones under a separate dead layer. Update first restores units
 * written by save() once a short start delay ends, then fills each type's spawn timer and runs the
 * active summon skills. Awake sizes the per-type arrays, Start builds the layers and pool, and
 * setParame supplies the level stats that makeMy and Update read. Best-floor and hero totals live
 * in an int array under the "bestFloor" save key, reloaded through getBfo25.
 */
using UnityEngine;

/// <summary>
/// 召喚兵出す担当君 
/// </summary>
public class MyManager : MonoBehaviour
{
    /// <summary>
    /// Update switches the mini-hero skill off once skillTibiYuusyaTime reaches this many seconds.
    /// </summary>
    const float skillTibiYuusyaTimeMax = 60f;//60秒

    public MainGame mainC;
    public MainGameUI MainUIC;
    public Effect effectC;
	public Save2Mana save2Mana;

    public SE seC;

    public ListSoldierContentMane listSoldierContentManeC;

    public EnemyFloorManager enemyFloorManager;

    public ParameMane parameMane;
    public KakeraParameMane kakeraParaMana;

    public Camera gameCamera;

    /// <summary>
    /// bestFloor is one past the highest floor index any unit has reached, so a unit on floor 0
    /// gives 1; gameReset folds it into bestFloorSum before bestFloor drops back to 1.
    /// </summary>
    [HideInInspector]
    public int bestFloor, bestFloorSum;
    /// <summary>
    /// Live hero count: raised by the hero makeMy and lowered by deadMy for IDs -5 to -1.
    /// </summary>
    int heroTimes;
    /// <summary>
    /// Running total of hero summons, stored in slot 5 of the bfo25 array.
    /// </summary>
    [HideInInspector]
    public int heroMakeSum;
    /// <summary>
    /// Number of soldier types, taken from the soldier table's row count in Awake; every per-type
    /// array has this length.
    /// </summary>
    int mySyuTimesMax;
    /// <summary>
    /// Per-type pause state: 0 means the type spawns, and any other value pauses it while holding
    /// its frozen timer in hundredths of a second.
    /// </summary>
    int[] myONOFF;
    /// <summary>
    /// Countdown before myONOFF is written out; a negative value means nothing is pending.
    /// </summary>
    float myONOFFSaveTime=-1f;

    /// <summary>
    /// Base concurrent-hero cap; the effective cap adds item33DouziSyoukan and, while the hero
    /// skill runs, its bonus.
    /// </summary>
    int heroOkTimes;

    [HideInInspector]
    public float item6KaitanSpeed = 1;
    [HideInInspector]
    public double item7BaersakaNouryoku = 1;
    [HideInInspector]
    public int item33DouziSyoukan;
    [HideInInspector]
    public int item41MazinMukouDame;
    [HideInInspector]
    public float item45MazinSpeed;

    /// <summary>
    /// Hero variant chances in the 0..1 range, rolled in the hero makeMy.
    /// </summary>
    float berserkerKakuritu;
    float mazinKakuritu;

    [HideInInspector]
    public float item42Wapu;
    [HideInInspector]
    public float item43WapuMazin;

    /// <summary>
    /// Live unit count per floor index, rebuilt by ManaCollider2.
    /// </summary>
    [HideInInspector]
    public int[] myFloorTiems;
    /// <summary>
    /// Per-type spawn timer in seconds, spawn interval, and live unit count, each indexed by
    /// soldier type ID.
    /// </summary>
    float[] timeMy;
    float[] myTimeMax;
    int[] myTimes;
    public GameObject PMy;
    [HideInInspector]
    public GameObject myObjLayer;
    /// <summary>
    /// Holds deactivated units, so myObjLayer's child count equals the live unit count.
    /// </summary>
    GameObject myObjLayerDead;

    /// <summary>
    /// addMaxLimitTime gates spawn ticks to every 0.075 seconds, while addTime gathers the possibly
    /// scaled time passed since the last tick.
    /// </summary>
    float addMaxLimitTime;
    float addTime;

    /// <summary>
    /// Slot meanings in this class: 0 is the best floor, 5 the hero summon total, 20 a load marker
    /// where -1 means the cached array is valid, and 21 the save check ID.
    /// </summary>
    int[] bfo25 = new int[0];
    /// <summary>
    /// Copies bestFloor into slot 0 before writing, so the stored floor is current; relies on
    /// getBfo25 having loaded the array, since it starts empty.
    /// </summary>
    public void saveBfo25(){
        bfo25[0] = bestFloor;
		
        ES2Load.Save(bfo25, "bestFloor");
		save2Mana.bfo25StartFunc();
    }
    public void setSaveBfo25(int set, int num){
        bfo25[0] = bestFloor;
        bfo25[set] = num;
        ES2Load.Save(bfo25, "bestFloor");
		// Slot 4 writes pass true to bfo25StartFunc, and every other slot passes nothing.
		if(set == 4){
			save2Mana.bfo25StartFunc(true);

		}else{
			save2Mana.bfo25StartFunc();
		}
    }
    /// <summary>
    /// Changes the cached slot only; the next saveBfo25 or setSaveBfo25 writes it.
    /// </summary>
    public void setBfo25_notSave(int set, int num){
        bfo25[set] = num;
    }
    public int getBfo25(int setnum){
		if(setnum == 20)print("エラーgetBfo25 データチェック用 setnum: "+setnum);
		
		
		// Reloads while the array is empty or slot 20 is not -1; once slot 20 holds -1, the cached
		// array is returned directly.
		if(bfo25.Length < 2 || bfo25[20] != -1){
			
			bfo25 = ES2Load.LoadIntArray(25, "bestFloor");
			//lチェック
			if(bfo25[20] == 0){

				// Slot 20 at 0 is read as a failed load, so the backup copy is tried when the key
				// exists and the backup check passes.
				if(ES2.Exists("bestFloor") && save2Mana.fileCheckBfo25B()){
					
					bfo25 = save2Mana.getBfo255B();
					
				}
				
				//復旧を試し
				if(bfo25[20] == 0){
					// Still 0 after the backup: every slot becomes -1, which also marks the cache
					// as valid, and slot 0 is rebuilt from the single-int bestFloor entry and
					// saved.
					for (int i=0, length = bfo25.Length; i<length; i++){
						bfo25[i] = -1;
					}
					bestFloor = ES2Load.LoadInt(1, "bestFloor");
					bfo25[0] = bestFloor;
					saveBfo25();
				}

			}
			
			//高階LvデータがほかのIDの値をとってないかチェック
			if(bfo25[21] == -1){
				
				// Slot 21 ties the data to a save check ID: data without one adopts the current
				// ID, and a different ID sends the load to the backup copy.
				bfo25[21] = mainC.mainParaMana.getSaveCheckID();
				
			}else if(bfo25[21] != mainC.mainParaMana.getSaveCheckID()){//他ID発見。克服出来なければ初期化させる
            
				
				
				if(ES2.Exists("bestFloor") && save2Mana.fileCheckBfo25B()){
					
					bfo25 = save2Mana.getBfo255B();
					
				}
				
				

				// If the backup also disagrees, every slot is cleared, and the bestFloor
				// assignment that follows then yields -1.
				if(bfo25[21] != mainC.mainParaMana.getSaveCheckID()){
					for (int i=0, length = bfo25.Length; i<length; i++){
						bfo25[i] = -1;
					}
				}
				
			}

			
            
			
			//保管階更新
			bestFloor = bfo25[0];
			
		}
		
		return bfo25[setnum];
		
    }

    public int[] getBfo25(){
        return bfo25;
    }

    /// <summary>
    /// Turns shard parameters into live values, with percentages becoming multipliers or 0..1
    /// chances: 25 for ID 6 gives a rotation speed of 1.25, and 15 for ID 40 gives a 0.15 chance.
    /// </summary>
    public void updateItem(){
        item6KaitanSpeed = 1 + kakeraParaMana.getPara(6, 0) * 0.01f;
        item7BaersakaNouryoku = 1 + kakeraParaMana.getPara(7, 0) * 0.01f;
        item33DouziSyoukan = (int)kakeraParaMana.getPara(33, 0);

        mazinKakuritu = kakeraParaMana.getPara(40, 0) * 0.01f;
        
        item41MazinMukouDame = (int)kakeraParaMana.getPara(41, 0);

        item42Wapu = kakeraParaMana.getPara(42, 0) * 0.01f;
        item43WapuMazin = kakeraParaMana.getPara(43, 0) * 0.01f;

        item45MazinSpeed = kakeraParaMana.getPara(45, 0);
    }	
	public void firstInit(){
	
	}
	void Awake()
    {
        mySyuTimesMax = parameMane.dataMy.param.Count;
        timeMy = new float[mySyuTimesMax];
        myTimeMax = new float[mySyuTimesMax];
        myTimes = new int[mySyuTimesMax];
        
        
        // A GEI value of -1 means the total was never stored there, so it falls back to the
        // standalone bestFloorSum key and copies that value across without saving.
        bestFloorSum = (int)save2Mana.getGEI(6);
        if(bestFloorSum == -1){
            bestFloorSum = ES2Load.LoadInt(1, "bestFloorSum");
            save2Mana.setGEI_NotSave(6, bestFloorSum);
        }

        // Same migration for the hero total: a -1 in slot 5 pulls the standalone heroMakeSum key
        // and writes it into the array.
        heroMakeSum = getBfo25(5);
        if(heroMakeSum == -1){
            heroMakeSum = ES2Load.LoadInt(0, "heroMakeSum");
            setSaveBfo25(5, heroMakeSum);
        }

        // Keeps the running total from falling below the current floor (getBfo25 has loaded it).
        if(bestFloor > bestFloorSum)bestFloorSum = bestFloor;

        myONOFF = ES2Load.LoadIntArray(mySyuTimesMax, "mOO");
		
		// Paused types resume their frozen timer, so a stored 1234 restores 12.34 seconds; types
		// at 0 keep a zero timer.
		for(int i = 0; i < mySyuTimesMax; i++){
            if(myONOFF[i]!=0){
                timeMy[i] = myONOFF[i] * 0.01f;
            }
        }
    }
    /// <summary>
    /// Seconds Update waits before restoring saved units; gameStart resets it, so each game start
    /// restores again.
    /// </summary>
    private float startDelay = 0.26f;
    void Start()
    {
        myObjLayer = new GameObject ();
        //Object との文字被ってるので
        myObjLayer.name = "myObj";
        
        myObjLayerDead = new GameObject ();
        //Object との文字被ってるので
        myObjLayerDead.name = "myDeadObj";
        
        heroTimes = 0;
        // One counter per floor allowed by the enemy floor manager.
        myFloorTiems = new int[mainC.enemyFloorMana.floorMaxTimes];
        
        // Pool filled lazily: soldier spawns search only the first 2500 slots, heroes 2750, and
        // mini heroes and gameReset 2800, so the later slots stay open to the later kinds.
        poolMyC = new My[2800+1];
    }
    public void gameStart(){
        startDelay = 0.26f;
    }

    
    /// <summary>
    /// Writes up to 220 live units into one flat array: slot 0 holds the count n, followed by five
    /// blocks of n values for ID, hp, attack, x and floor height. With n = 3, IDs fill slots 1-3,
    /// hp 4-6, attack 7-9, x 10-12 and heights 13-15.
    /// </summary>
    public void save()
    {
        // Puts the hero total into slot 5 first, so saveBfo25 writes it together with the current
        // best floor.
        setBfo25_notSave(5, heroMakeSum);
        saveBfo25();
        
        int okTimeMax_ = myObjLayer.transform.childCount;
        if(okTimeMax_ > 220)okTimeMax_ = 220;
		
        double[] saveArr = new double[okTimeMax_ * 5 + 1];
		
		saveArr[0] = okTimeMax_;
		
        int i=0;
        foreach (Transform child in myObjLayer.transform) {
            if(i < okTimeMax_){
                My child_my = child.gameObject.GetComponent<My>();
                
                
                //id調整はココだけ
                saveArr[1 + i + okTimeMax_ * 0] = child_my.myID;
                
				
                saveArr[1 + i + okTimeMax_ * 1] = child_my.hp;
                saveArr[1 + i + okTimeMax_ * 2] = child_my.atk;
                
                // x is shifted ten units against the facing value muki.
                saveArr[1 + i + okTimeMax_ * 3] = child.position.x - child_my.muki * 10f;
                
                // Height is kept only as the floor's base y, so a restored unit starts at that
                // base.
                saveArr[1 + i + okTimeMax_ * 4] = child_my.currentFloorNum * 128f;
                
                i++;
            }else{
                break;
            }
        }
        
        ES2Load.Save(saveArr, "m5ob");
      
        
    }
    
    private My[] poolMyC;
    
    /// <summary>
    /// Clears the run: deactivates every live pooled unit, saves an empty unit list, folds the best
    /// floor into the running total, and zeroes timers and counts, while the pause states in
    /// myONOFF are kept.
    /// </summary>
    public void gameReset(){

        for (int i=0; i<2800; i++) {
            if(poolMyC[i] != null && poolMyC[i].on){
                My myC = poolMyC[i];
                myC.gameObject.SetActive (false);
                myC.on = false;
                myC.transform.parent = myObjLayerDead.transform;
            }
        }

        
        // A single zero reads back as a count of zero, so the next restore creates no units.
        double[] saveArr = new double[1];
        ES2Load.Save(saveArr, "m5ob");
        // Removes the older per-field keys, so the restore path that reads them cannot bring units
        // back.
        if(ES2Load.fileCheck("myID")){
            ES2Load.Delete("myID");
            ES2Load.Delete("myHP");
            ES2Load.Delete("myATK");
            ES2Load.Delete("myX");
            ES2Load.Delete("myY");
        }
        
        
        // This has to run before bestFloor is reset to 1, or the reached floor is lost from the
        // total.
        if(bestFloor > bestFloorSum)bestFloorSum = bestFloor;
		save2Mana.setGEI_NotSave(6, bestFloorSum);
		
		
        bestFloor = 1;

        heroTimes = 0;

        
        timeMy = new float[mySyuTimesMax];
        myTimes = new int[mySyuTimesMax];
        listSoldierContentManeC.myTimeUpdate(timeMy, myTimeMax);
        
        // Effective hero cap: a base of 3, a shard bonus of 2 and a skill bonus of 4 give 9.
        int tokoMax = heroOkTimes + item33DouziSyoukan;
        if(skillHeroMutekiOn)tokoMax += skillHeroMutekiZoukaDouzisyoukansu;
        
        MainUIC.setHeroTimes(heroTimes, tokoMax);
        MainUIC.setSoldierTimes(myObjLayer.transform.childCount - heroTimes);
    }
    /// <summary>
    /// me削除時のひなかた
    /// </summary>
    /// <param name="myid">Myid.</param>
    public void deadMy(int myid, My _myC)
    {
        // Moving the unit under the dead layer removes it from myObjLayer's child count, which the
        // soldier display is derived from.
        _myC.transform.parent = myObjLayerDead.transform;
        
        // IDs -5 to -1 are heroes. Non-negative IDs are soldier types whose live count is lowered,
        // and other negative IDs only refresh the soldier display.
        if(myid >= -5 && myid <= -1){
            //武士

            heroTimes--;
            
            int tokoMax = heroOkTimes + item33DouziSyoukan;
            
            if(skillHeroMutekiOn)tokoMax += skillHeroMutekiZoukaDouzisyoukansu;
            
            MainUIC.setHeroTimes(heroTimes, tokoMax);
        }else{
            if(myid >= 0)myTimes[myid]--;
            MainUIC.setSoldierTimes(myObjLayer.transform.childCount-heroTimes);
        }
    	
    }
    
    dataMyPrame tLvMyHeroParame;
    public dataMyPrame getLvMyHeroParame(){
        return tLvMyHeroParame;
    }
    /// <summary>
    /// The mazin chance takes precedence: 2 when it is nonzero, else 1 for a nonzero berserker
    /// chance, else 0.
    /// </summary>
    public int getHeroBsakaMazinNum(){
        if(mazinKakuritu != 0f){
            return 2;
        }else if(berserkerKakuritu != 0f){
            return 1;
        }
        return 0;
    }
    dataMyPrame[] tLvMyParame;
    public void setParame(dataMyPrame lvMyHeroParame){
        
        tLvMyHeroParame = lvMyHeroParame;
        
    }
    /// <summary>
    /// Stores the whole level table and sets type id's spawn interval from its addTime.
    /// </summary>
    public void setParame(dataMyPrame[] lvMyParame, int id){
        
        tLvMyParame = lvMyParame;
        
        myTimeMax[id] = tLvMyParame[id].addTime;
        
        // At level 1 the timer starts near full, so the first spawn comes soon: addTime 10 gives a
        // start of 6.6 to 8.2, leaving 1.8 to 3.4 seconds.
        if(lvMyParame[id].lv == 1){
            timeMy[id] = myTimeMax[id] * 0.82f - Random.Range(0f, 1.6f);
        }
        
        // A paused time longer than the new interval is replaced by half the interval: an interval
        // of 10 with a stored 1500 gives 500.
        if(myONOFF[id]!=0){
            if((myONOFF[id] * .01f) > myTimeMax[id]){
                myONOFF[id] = (int)(myTimeMax[id]*.5f*100);
            }
        }
    }

    public void setHeroOkTimes(int t){
        heroOkTimes = t;
        int tokoMax = heroOkTimes + item33DouziSyoukan;
        
        if(skillHeroMutekiOn)tokoMax += skillHeroMutekiZoukaDouzisyoukansu;
        
        MainUIC.setHeroTimes(heroTimes, tokoMax);
    }
    public void setBerserkerKakuritu(float t){
        berserkerKakuritu = t;
    }
    
    
    
    /// <summary>
    /// Toggles type id between spawning and paused, then schedules a save of all pause states ten
    /// seconds later; each further toggle restarts that wait.
    /// </summary>
    public void myOnOffFunc(int id){
        //0で出る
        if(myONOFF[id]==0){
            // Freezes the current timer plus 0.01 to 0.02 seconds, in hundredths, so a timer of
            // 3.5 stores about 351.
            myONOFF[id] = (int)((timeMy[id] + Random.Range(0.01f, 0.01f*2f))*100f);
        }else{
            myONOFF[id] = 0;
        }
        
        myONOFFSaveTime = 10f;
    }
    public int getMyOnOff(int id){
        return myONOFF[id];
    }
    private void myONOFFSave(){
        ES2Load.Save(myONOFF, "mOO");
    }
	
    #region skill

    bool skillDoping;
	float skillDopingAddTimeBairitu;
	float skillDopingSpeedBairitu;
	/// <summary>
	/// The time multiplier scales how fast spawn timers fill in Update. The speed multiplier goes
	/// to every live unit now and to each unit made while the skill lasts.
	/// </summary>
	public void skillDopingOn(float skillDopingAddTimeBairitu, float skillDopingSpeedBairitu){
		
		this.skillDopingAddTimeBairitu = skillDopingAddTimeBairitu;
		this.skillDopingSpeedBairitu = skillDopingSpeedBairitu;


		skillDoping = true;

        foreach (Transform child in myObjLayer.transform) {
            
			My childMyC = child.gameObject.GetComponent<My>();
            
			childMyC.skillDopingOn(skillDopingSpeedBairitu );
        }
	}
	public void skillDopingOff(){
		skillDoping = false;
		foreach (Transform child in myObjLayer.transform) {
            
			My childMyC = child.gameObject.GetComponent<My>();
			childMyC.skillDopingOff();
		}
	}

	bool skillWapu;
    float skillWapuKakuritu;
	/// <summary>
	/// While on, each fresh soldier spawn has this chance of appearing on the top reached floor
	/// with boosted stats.
	/// </summary>
	public void skillWapuOnFunc(float skillWapuKakuritu){
        
        UnityEngine.MonoBehaviour.print("skillWapuOnFunc");
        
        
        this.skillWapuKakuritu = skillWapuKakuritu;
        skillWapu = true;
	}
	public void skillWapuOffFunc(){
		skillWapu = false;
	}
    
    
    float skillHeroMutekiItibyouSyoukansuTime;
    bool skillHeroMutekiOn;
    

    int skillHeroMutekiZoukaDouzisyoukansu;
    float skillHeroMutekiItibyouSyoukansu;
	/// <summary>
	/// Raises the hero cap by the given count and, while the pointer is held, summons a hero every
	/// given number of seconds.
	/// </summary>
	public void skillHeroMutekiOnFunc(int skillHeroMutekiZoukaDouzisyoukansu, float skillHeroMutekiItibyouSyoukansu){
        
        this.skillHeroMutekiZoukaDouzisyoukansu = skillHeroMutekiZoukaDouzisyoukansu;
        this.skillHeroMutekiItibyouSyoukansu = skillHeroMutekiItibyouSyoukansu;

        skillHeroMutekiOn = true;
	}
	public void skillHeroMutekiOffFunc(){
		skillHeroMutekiOn = false;
	}
	
	
	float skillTibiYuusyaItibyouSyoukansuTime;
	bool skillTibiYuusyaiOn;
	float skillTibiYuusyaItibyouSyoukansu;
	float skillTibiYuusyaTime;
	/// <summary>
	/// Starts a 60-second run that drops a mini hero on the top reached floor every given number of
	/// seconds.
	/// </summary>
	public void skillTibiYuusyaOnFunc(float skillTibiYuusyaItibyouSyoukansu){
        
        this.skillTibiYuusyaItibyouSyoukansu = skillTibiYuusyaItibyouSyoukansu;
        skillTibiYuusyaiOn = true;
		skillTibiYuusyaTime = 0;
	}
	public void skillTibiYuusyaOffFunc(){
		skillTibiYuusyaiOn = false;
	}

	public bool isSkillDowahuOn(){
		return skillTibiYuusyaiOn;
	}

    #endregion

    
    /// <summary>
    /// Spawns one soldier of type id. Fresh spawns (hp 0) start at the default spot or are moved to
    /// another floor, while restored ones pass their saved x and y, which are used whenever x + y
    /// is nonzero.
    /// </summary>
    void makeMy(int id, double hp = 0, double atk = 0, float x = 0, float y = 0)
    {
        
        Vector2 mPos = new Vector2 (350, 0);
        if(x + y != 0){
            mPos.x = x;
            mPos.y = y;
        }
        int floor = 0;
        
        int pEnemyFloor = enemyFloorManager.activeFloorMin;
        
        bool makeWapu = false;
        // The warp roll applies only to fresh spawns and places the unit on floor bestFloor - 1,
        // the highest reached.
        if (hp == 0 && skillWapu && skillWapuKakuritu > Random.Range(0f, 1f)) {
            mPos.y = (bestFloor - 1) * 128;
            floor = (int)(mPos.y / 128);
            // Even floors put x on the positive side and odd floors on the negative: floor 2 gives
            // 95.5 to 134.5, and floor 3 gives -134.5 to -95.5.
            int mukiRandom_maegomaze_ = (floor%2==0)?-1:1;
            mPos.x = (115 + Random.Range(-19.5f, 19.5f)) * -mukiRandom_maegomaze_;
            effectC.OnWapu(mPos);
			// The y offset is added after the floor is fixed, so the unit stays inside that
			// floor's 128-unit band.
			mPos.y += Random.Range (10f, 40f);
            makeWapu = true;
        }else if ( hp == 0 && pEnemyFloor != 0) {
            // Otherwise, when activeFloorMin is nonzero, fresh spawns appear on that floor instead
            // of floor 0.
            mPos.y = pEnemyFloor * 128;
            floor = (int)(mPos.y / 128);
            int mukiRandom_maegomaze_ = (floor%2==0)?-1:1;
            mPos.x = (115 + Random.Range(-19.5f, 19.5f)) * -mukiRandom_maegomaze_;
            effectC.OnWapu(mPos);
			mPos.y += Random.Range (10f, 40f);
        }else{
            floor = (int)(mPos.y / 128);
        }
        
        
        
        if(id>=0){
            // Each type is capped at 150 live units; the count is raised once the unit is made.
            if(myTimes[id] >= 150)return;
        }
        
        // Units above the best floor are dropped: with bestFloor 3, floors 0 to 3 pass.
        if(floor < 0)return;
        if(floor > bestFloor)return;
        

        My objC = null;
        // Takes whichever comes first, an unused slot (creating the object there) or an inactive
        // one; if no slot is free, objC stays null and the spawn is skipped.
        for(int i = 0; i < 2500; i++){
            if(poolMyC[i] == null){
                GameObject obj_ = Instantiate(PMy, mPos, Quaternion.identity);
                obj_.name = "my";
                poolMyC[i] = objC = obj_.GetComponent<My>();
                
                break;
            }else if(poolMyC[i].on == false){
                objC = poolMyC[i];
                
                
                break;
            }
        }
        
        if(objC == null)return;
        // The type count rises only once a pool slot is secured.
        if(id>=0)myTimes[id]++;

        objC.transform.parent = myObjLayer.transform;

        objC.setData(mPos, floor, tLvMyParame[id], false, false, false);
        
        // Restored values can only lower the fresh stats, never raise them, and NaN or infinite
        // values are ignored: a saved hp of 50 against a fresh 200 gives 50, while a saved 300
        // keeps 200.
        if(hp != 0){
            if(!double.IsNaN(hp) && !double.IsInfinity(hp) && hp < objC.hp)objC.hp = hp;
            if(!double.IsNaN(atk) && !double.IsInfinity(atk) && atk < objC.atk)objC.atk = atk;
        }
        
        // Applied after setData, so the boost multiplies the level stats.
        if(makeWapu){
            objC.hp *= 8;
            objC.atk *= 1.5;
        }
        
        if(skillDoping){
            objC.skillDopingOn(skillDopingSpeedBairitu);
        }
        
        
        
        // The soldier count is live children minus live heroes, so mini heroes and soldiers share
        // it.
        MainUIC.setSoldierTimes(myObjLayer.transform.childCount - heroTimes);
        
    }

	/// <summary>
	/// 勇者の召喚
	/// </summary>
	public void makeMy(Vector3 mPos, double hp = 0, double atk = 0, bool se=false)
	{
        // Hero cap for this call; the summon is refused once heroTimes reaches it.
        int tokoMax = heroOkTimes + item33DouziSyoukan;
        if(skillHeroMutekiOn)tokoMax += skillHeroMutekiZoukaDouzisyoukansu;

        // Fresh heroes placed more than 48 units into a floor are pulled down to 50 units above
        // its base: y 350 is 94 over, so it drops by 44 to 306.
        if(mPos.y % 128 > 48 && hp == 0){
            mPos.y -= (mPos.y % 128) - 48 - 2;
    	}
        
        int floor = (int)(mPos.y / 128);
        if(floor < 0)return;
        if (floor >= bestFloor+1)return;
        
        
        
        
        // Floors below activeFloorMin are sealed and refuse summons with a warning.
        if(floor < enemyFloorManager.activeFloorMin){
            MainUIC.setKeikoku(L.g("封印した階には召喚できませ！"));
            return;
        }
        
        
        if(heroTimes > tokoMax-1){
            
            MainUIC.setKeikoku(L.g("召喚レベルがたりません！"));
            return;
        }
        
        // Counted before the remaining checks, and also for restored heroes, which come through
        // here with a nonzero hp.
        heroMakeSum ++;
        
        if (hp == 0){
            // Fresh heroes above the top active floor are refused, except on floor 0.
            if(enemyFloorManager.activeFloorMax-1 < floor && floor >= 1)return;
            mPos.y += Random.Range (-7f, 7f);
            if(mPos.y < floor*128)mPos.y = floor*128;
            
            int mukiRandom_maegomaze_ = 1;
            if(floor%2==0)mukiRandom_maegomaze_ = -1;
            // Integer Random.Range excludes its upper bound, so the offset runs from -15 to 14;
            // the side follows floor parity, as for soldiers.
            mPos.x = (115 + Random.Range(-15, 15)) * -mukiRandom_maegomaze_;
            effectC.OnSyoukan(mPos);
        }
		
		My objC = null;
        
        
        for(int i = 0; i < 2750; i++){
            if(poolMyC[i] == null){
                GameObject obj_ = Instantiate(PMy, mPos, Quaternion.identity);
                obj_.name = "my";
                poolMyC[i] = objC = obj_.GetComponent<My>();
                
                break;
            }else if(poolMyC[i].on == false){
                
                
                objC = poolMyC[i];
                
                
                break;
            }
        }
        
        
        
        if(objC == null)return;

        
        objC.transform.parent = myObjLayer.transform;

        
        if(hp != 0){
            objC.setData(mPos, floor, tLvMyHeroParame, false, false, false);
            if(!double.IsNaN(hp) && !double.IsInfinity(hp) && hp < objC.hp)objC.hp = hp;
            if(!double.IsNaN(atk) && !double.IsInfinity(atk) && atk < objC.atk)objC.atk = atk;
        }else{
            
            if(se){
                seC.syoukan();
            }

            
            bool changed = false;
            
        
            // Berserker is rolled first and mazin only when it fails, so the mazin share is (1 -
            // b) * m: b 0.1 and m 0.2 give 0.18.
            if (Random.Range(0f, 1f) < berserkerKakuritu){
                objC.setData(mPos, floor, tLvMyHeroParame, false, true, false);
                changed = true;
            }else if (Random.Range(0f, 1f) < mazinKakuritu){
                objC.setData(mPos, floor, tLvMyHeroParame, false, false, true);
                changed = true;
            }
            
            if(!changed)objC.setData(mPos, floor, tLvMyHeroParame, false, false, false);
            

            
        }
        
        

        if(skillDoping){
            objC.skillDopingOn(skillDopingSpeedBairitu);
				
        }

        // Restored heroes take this path too, so they are counted here as well.
        heroTimes ++;
        MainUIC.setHeroTimes(heroTimes, tokoMax);

    }


    /// <summary>
    /// Drops a mini hero on the floor that holds mPos.y. It has 1 hp and high attack, does not
    /// count toward heroTimes or the hero cap, and its x is always chosen here.
    /// </summary>
    public void makeMy_dowahu(Vector3 mPos)
    {
        
        int floor = (int)(mPos.y / 128);

        if(floor < 0)return;
        if(floor > bestFloor)return;

        mPos.y += Random.Range (-5f, 5f);
        // The jitter is clamped so the unit stays at least one unit above the floor base.
        if(mPos.y < floor*128+1)mPos.y = floor*128+1;

        int mukiRandom_maegomaze_ = (floor%2==0)?-1:1;
        mPos.x = (103.5f + Random.Range(-15, 15)) * -mukiRandom_maegomaze_;
        effectC.OnMiniSyoukan(mPos);
        
		
		
		
        My objC = null;
        
        for(int i = 0; i < 2800; i++){
            if(poolMyC[i] == null){
                GameObject obj_ = Instantiate(PMy, mPos, Quaternion.identity);
                obj_.name = "my";
                poolMyC[i] = objC = obj_.GetComponent<My>();
                break;
            }else if(poolMyC[i].on == false){
                objC = poolMyC[i];
                break;
            }
        }
        
        if(objC == null)return;

        objC.transform.parent = myObjLayer.transform;

        
		//武士だけど下に向かってくので他と分ける
        objC.setData(mPos, floor, tLvMyHeroParame, true, false, false);

		
        objC.hp = 1;
        // Attack is five times the hero level attack plus 1000, so a hero attack of 200 gives
        // 2000.
        objC.atk = tLvMyHeroParame.atk*5f+1000;
            
        if(skillDoping){
            objC.skillDopingOn(skillDopingSpeedBairitu);
				
        }

        MainUIC.setSoldierTimes(myObjLayer.transform.childCount - heroTimes);
    }

	
    /// <summary>
    /// Recounts units per floor, switches their colliders, and raises bestFloor to one past the
    /// highest occupied floor index. floorOnEnemy is indexed by floor number, so it has to cover
    /// every floor a unit stands on.
    /// </summary>
    public void ManaCollider2(bool[] floorOnEnemy){
        for (int i=0, length = myFloorTiems.Length; i<length; i++){
            myFloorTiems[i] = 0;
        }

        int floorActiveMax = enemyFloorManager.activeFloorMax;
        // The top floor in play is the larger of the enemy side's active maximum and bestFloor.
        if(bestFloor > floorActiveMax)floorActiveMax = bestFloor;

        foreach (Transform child in myObjLayer.transform) {
            
            My judge_my = child.gameObject.GetComponent<My>();
            
            // Units on stairs or already dead are neither counted nor given collider changes.
            if(judge_my.kaidan || judge_my.dead)continue;
            
            

            int currentFloorNum_ = judge_my.currentFloorNum;
            
            
            // Colliders turn off only on enemy-free floors below the top floor in play: with
            // floorActiveMax 5, an empty floor 3 turns off, but an empty floor 4 stays on.
            if(!floorOnEnemy[currentFloorNum_] && currentFloorNum_ + 1 < floorActiveMax){
                judge_my.colliderOff();
            }else{
                judge_my.colliderOn();
            }
            
            
            
            myFloorTiems[currentFloorNum_]++;
            
            // Floors are 0-based while bestFloor is 1-based, so a unit on floor 4 makes it at
            // least 5.
            if(currentFloorNum_+1 > bestFloor){
                bestFloor = currentFloorNum_+1;

                
            }
        }
        
        
        MainUIC.setBestFloor(bestFloor);
        
    }




    /// <summary>
    /// Runs only during an unpaused game outside the quest wait. Each frame handles the delayed
    /// pause-state save, then the one-time restore after startDelay, then spawn ticks, then the two
    /// summon skills; while startDelay is running, everything after the restore check is skipped.
    /// </summary>
    void Update()
    {

        
        if(!mainC.gameStartOn || mainC.pouse)return;
        if(mainC.kuestMana.kuestuStartMati)return;
        
        
		
        if(myONOFFSaveTime > 0){
			myONOFFSaveTime-=Time.deltaTime;
			// Writes the pause states once the wait ends, then parks the countdown at -10 so it
			// stays idle until the next toggle.
			if(myONOFFSaveTime <= 0){
                myONOFFSave();
                myONOFFSaveTime = -10;
            }
        }
        
 		
       
        
        
        if(startDelay > 0){
            startDelay -= Time.deltaTime;
            if(startDelay <= 0){
                // The combined m5ob array is preferred; the per-field keys are read only when it
                // is absent.
                if(ES2.Exists("m5ob")){
                    double[] saveArr = ES2Load.LoadDoubleArray(0, "m5ob");
					
					int okTimeMax_ = (int)saveArr[0];
					
					int[] myID = new int[okTimeMax_];
                    double[] myHP = new double[okTimeMax_];
                    double[] myATK = new double[okTimeMax_];
                    float[] myX = new float[okTimeMax_];
                    float[] myY = new float[okTimeMax_];
					
                    // Unpacks the five blocks written by save(); adding into the freshly zeroed
                    // arrays works the same as assigning.
                    for (int i=0; i<okTimeMax_; i++) {
                        myID[i] += (int)saveArr[i + 1 + okTimeMax_ * 0];
                        myHP[i] += saveArr[i + 1 + okTimeMax_ * 1];
                        myATK[i] += saveArr[i + 1 + okTimeMax_ * 2];

                        myX[i] += (float)saveArr[i + 1 + okTimeMax_ * 3];
                        myY[i] += (float)saveArr[i + 1 + okTimeMax_ * 4];
                    }

                    
                    for (int i=0, length = myID.Length; i<length; i++) {
						// Only positive hp is restored here. Non-negative IDs go to the soldier
						// spawner and negative ones to the hero spawner, and bestFloor rises to
						// cover each restored floor.
						if(myHP[i] > 0){
							float tY = myY[i];
							if(myID[i]>=0){
								makeMy(myID[i], myHP[i], myATK[i], myX[i], tY);
							}else{
								makeMy(new Vector3(myX[i], tY), myHP[i], myATK[i]);
							}

							int tfloor = (int)(tY / 128);
							if(tfloor + 1 > bestFloor){
								bestFloor = tfloor+1;
							}
						}
                    }
                }else{
					
					int[] myID = ES2Load.LoadIntArray(0, "myID");
					if(myID != null)
					{
						double[] myHP = ES2Load.LoadDoubleArray(0, "myHP");
						double[] myATK = ES2Load.LoadDoubleArray(0, "myATK");
			
						float[] myX = ES2Load.LoadFloatArray(0, "myX");
						float[] myY = ES2Load.LoadFloatArray(0, "myY");
				
						
						for (int i=0, length = myID.Length; i<length; i++) {
							// This per-field path restores any nonzero hp, negative values
							// included.
							if(myHP[i] != 0){
								float tY = myY[i];
								if(myID[i]>=0){
									makeMy(myID[i], myHP[i], myATK[i], myX[i], tY);
								}else{
									makeMy(new Vector3(myX[i], tY), myHP[i], myATK[i]);
								}

								int tfloor = (int)(tY / 128);
								if(tfloor + 1 > bestFloor){
									bestFloor = tfloor+1;
								}
							}
						}
					}
				}
                
                int tokoMax = heroOkTimes + item33DouziSyoukan;
                if(skillHeroMutekiOn)tokoMax += skillHeroMutekiZoukaDouzisyoukansu;
                
                MainUIC.setHeroTimes(heroTimes, tokoMax);
                MainUIC.setSoldierTimes(myObjLayer.transform.childCount - heroTimes);
            }
			
            return;
        }
		
		
		// Doping scales elapsed time: a multiplier of 2 makes a 2-second interval fill in about 1
		// second.
		if(skillDoping){
			addTime += Time.deltaTime * skillDopingAddTimeBairitu;
		}else{
			addTime += Time.deltaTime;
		}
		//しわりにくい様に0.09にしてたけど0.075に戻してみる
        addMaxLimitTime += Time.deltaTime;
        // Spawn timers advance in ticks of about 0.075 seconds, each adding all the time gathered
        // since the previous tick.
        if(addMaxLimitTime >= 0.075f){
			for(int i = 0; i < mySyuTimesMax; i++){
				
				
				// Level-0 types and paused types are skipped, so their timers do not advance.
				if(tLvMyParame[i].lv == 0)continue;
				
				
				if(myONOFF[i]!=0)continue;
				
				
				timeMy[i] += addTime;
				
				if(timeMy[i] > myTimeMax[i]){
					
					// After a spawn the timer restarts at a random 0 to 0.5 seconds, so the next
					// spawn comes up to 0.5 seconds early.
					timeMy[i] = Random.Range(0f, 0.5f);
					makeMy(i);
					
				}
			
			}
			
			
			
			listSoldierContentManeC.myTimeUpdate(timeMy, myTimeMax);
		
			addTime = 0;
            
            addMaxLimitTime = 0;
		}
		
		
		
		
        if(skillHeroMutekiOn){
                // Auto-summons only while the pointer is held; the timer keeps its value while the
                // pointer is released.
                if(mainC.mouseDown){
					skillHeroMutekiItibyouSyoukansuTime += Time.deltaTime;
                    if(skillHeroMutekiItibyouSyoukansuTime > skillHeroMutekiItibyouSyoukansu){
                        
                        Vector3 mPos = Input.mousePosition;
                        mPos.z = 10;
                        mPos = gameCamera.ScreenToWorldPoint (mPos);
                        // Only world points with x inside -210..210 and y above 0 summon, and the
                        // timer resets either way.
                        if(mPos.x > -350+140 && mPos.x < 350-140 && mPos.y > 0f){
                            makeMy(mPos, 0, 0, true);
                        }
                        
                        skillHeroMutekiItibyouSyoukansuTime = 0f;
                    }
                    

				}
        }
        
        
        
        if(skillTibiYuusyaiOn){//ぷっち勇者召喚中
            skillTibiYuusyaTime += Time.deltaTime;
            // The skill switches itself off 60 seconds after skillTibiYuusyaOnFunc.
            if(skillTibiYuusyaTime < skillTibiYuusyaTimeMax){
				skillTibiYuusyaItibyouSyoukansuTime += Time.deltaTime;
				if(skillTibiYuusyaItibyouSyoukansuTime > skillTibiYuusyaItibyouSyoukansu){
					
					Vector3 mPos = new Vector3();
					// Targets the base of the top reached floor; makeMy_dowahu then picks x and
					// the small y offset.
					mPos.y = (bestFloor - 1) * 128;
					makeMy_dowahu(mPos);
					
					skillTibiYuusyaItibyouSyoukansuTime = 0f;
				}
            }else{
				skillTibiYuusyaiOn = false;
			}
        }
    }
}
