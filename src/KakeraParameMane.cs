/*
 * Tracks the level of each collectible item and the order in which items were first acquired, and
 * keeps several saved copies of the levels in step. Awake loads the primary and backup level
 * arrays, moves older layouts to the current slots, takes the higher of the two copies, and caps
 * each level at the item's max. Start restores levels from the snapshot copies and can reset them.
 * getItemIDFromFloorLevel picks and grants drops. Every level change arms four countdowns that
 * Update uses to write the primary, the backup, "P47" and "mCA". ItemParame results are cached per
 * item and rebuilt when the level they hold no longer matches.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class KakeraParameMane : MonoBehaviour {

    /// <summary>
    /// Used twice: as the length of getItemID, and as the offset of item levels inside every level
    /// array, so item id N lives at index N + 150. Slots below 150 hold no item levels; the
    /// snapshot arrays use a few of them as header values.
    /// </summary>
    private const int itemCheck = 150;
    /// <summary>
    /// Length of every level array. Item ids therefore range from 0 to 149, and dataItem.param must
    /// not have more entries than that.
    /// </summary>
    private const int itemMax = 300;//足りなくなったら変更する

    public MainGame mainC;
    public MyManager myManaC;
    public EnemyFloorManager enemyFloorMane;
    public DataItem dataItem;
    public ParameMane parameMana;


    /// <summary>
    /// Acquisition-order list of item ids, with -1 marking an empty slot. getItemTimes counts up to
    /// the first -1, so the filled slots must stay packed at the front.
    /// </summary>
    [HideInInspector] public int[] getItemID;
    /// <summary>
    /// Primary level array. Item id N is at index N + itemCheck.
    /// </summary>
    [HideInInspector] int[] itemIDLV;

    [HideInInspector] public int itemTimes;

    /// <summary>
    /// Backup copy of the levels. Update only ever raises its entries to match the primary, and
    /// Awake merges it back by taking the higher value.
    /// </summary>
    int[] itemIDLVB;
    /// <summary>
    /// Snapshot saved under "P47". Index 1 holds the getSaveCheckID value, 2 the highest and 3 the
    /// lowest getCurrentVarInt seen; item slots are overwritten with the current levels.
    /// </summary>
    int[] itemIDLV_P47;
    /// <summary>
    /// Snapshot saved under "mCA", with the same header layout as itemIDLV_P47, but its item slots
    /// are only ever raised.
    /// </summary>
    int[] itemIDLV_P47_S;
    int[] itemID_Syurui;
    /// <summary>
    /// Per-item cache for getData and getDataFromItemID, indexed by item id. An entry is reused
    /// only while its lv equals the current level.
    /// </summary>
    ItemParame[] lvItemParame;
    /// <summary>
    /// Count of maxed items from the last getItemRankID call. These items sit at the front of the
    /// ranked list, so random picks start at this index.
    /// </summary>
    int tempLvmaxTimes = -1;

    /// <summary>
    /// Set when getItem_LvUpItem claims a new slot, so the next primary save also writes getItemID.
    /// </summary>
    bool saveChangeGetItemID = false;
    /// <summary>
    /// Countdowns in seconds of game time, armed by saveTimeOnFunc. A value of zero or below means
    /// idle.
    /// </summary>
    float saveItemTime = 0;
    float saveItemTime2 = 0;
    float saveItemTime4 = 0;
    float saveItemTime5 = 0;

    void Awake () {
        // Sized to match the item table, so lookups of lvItemParame and dataItem.param share the
        // same id range.
        lvItemParame = new ItemParame[dataItem.param.Count];
        getItemID = ES2Load.LoadIntArray(itemCheck, "getItemID");
        // A list that loads as all zeros is treated as a fresh list and set to all -1. Without
        // this, item 0 would look as if it were held in every slot.
        bool zero = true;
        for (int i = 0; i < itemCheck; i++) {
            if (getItemID[i] != 0) {
                zero = false;
                break;
            }
        }
        if (zero) {
            for (int i = 0; i < itemCheck; i++) getItemID[i] = -1;
        }
        itemID_Syurui = new int[itemCheck];
        // The four level arrays are loaded with itemMax entries each. The migrations below run on
        // the primary and the backup only.
        itemIDLV = ES2Load.LoadIntArray(itemMax, "itemIDLV");
        itemIDLVB = ES2Load.LoadIntArray(itemMax, "itemIDLVB");
        itemIDLV_P47 = ES2Load.LoadIntArray(itemMax, "P47");
        itemIDLV_P47_S = ES2Load.LoadIntArray(itemMax, "mCA");

        // First migration: levels that once lived at indices 0..99. State 1 means data appears
        // only below 100, so it is moved up by 100. State 2 means data exists in both places, so
        // the low part is cleared. Each change is saved at once.
        int resetSkipPoint = 100;
        int a = 0;
        for (int i = 0; i < resetSkipPoint; i++) {
            if (itemIDLV[i] != 0) {
                a = 1;
                break;
            }
        }
        if (a == 1) {
            for (int i = resetSkipPoint; i < itemMax; i++) {
                if (itemIDLV[i] != 0) {
                    a = 2;
                    break;
                }
            }
        }
        if (a == 1) {
            for (int i = 0; i < resetSkipPoint; i++) {
                itemIDLV[resetSkipPoint + i] = itemIDLV[i];
                itemIDLV[i] = 0;
            }
            ES2Load.Save(itemIDLV, "itemIDLV");
        } else if (a == 2) {
            for (int i = 0; i < resetSkipPoint; i++) {
                itemIDLV[i] = 0;
            }
            ES2Load.Save(itemIDLV, "itemIDLV");
        }
        //----
        int a2 = 0;
        // The same 0..99 migration, applied to the backup array.
        for (int i = 0; i < resetSkipPoint; i++) {
            if (itemIDLVB[i] != 0) {
                a2 = 1;
                break;
            }
        }
        if (a2 == 1) {
            for (int i = resetSkipPoint; i < itemMax; i++) {
                if (itemIDLVB[i] != 0) {
                    a2 = 2;
                    break;
                }
            }
        }
        if (a2 == 1) {
            for (int i = 0; i < resetSkipPoint; i++) {
                itemIDLVB[resetSkipPoint + i] = itemIDLVB[i];
                itemIDLVB[i] = 0;
            }
            ES2Load.Save(itemIDLVB, "itemIDLVB");
        } else if (a2 == 2) {
            for (int i = 0; i < resetSkipPoint; i++) {
                itemIDLVB[i] = 0;
            }
            ES2Load.Save(itemIDLVB, "itemIDLVB");
        }
        //---
        int resetSkipPoint2 = 150;
        // Second migration: levels at 100..149 with nothing at 150 or above are shifted up by 50.
        // For example, a level at index 3 is moved to 103 above and then to 153 here, which is
        // item 3 at the current offset. If later slots already hold data, indices 0..149 are
        // cleared.
        int moveSkipPoint2 = 50;
        int a3 = 0;
        for (int i = resetSkipPoint; i < resetSkipPoint2; i++) {
            if (itemIDLV[i] != 0) {
                a3 = 1;
                break;
            }
        }
        if (a3 == 1) {
            for (int i = resetSkipPoint2; i < itemMax; i++) {
                if (itemIDLV[i] != 0) {
                    a3 = 2;
                    break;
                }
            }
        }
        if (a3 == 1) {
            for (int i = resetSkipPoint; i < resetSkipPoint2; i++) {
                itemIDLV[moveSkipPoint2 + i] = itemIDLV[i];
                itemIDLV[i] = 0;
            }
            ES2Load.Save(itemIDLV, "itemIDLV");
        } else if (a3 == 2) {
            for (int i = 0; i < resetSkipPoint2; i++) {
                itemIDLV[i] = 0;
            }
            ES2Load.Save(itemIDLV, "itemIDLV");
        }
        //----
        int a4 = 0;
        // The same 100..149 migration, applied to the backup array.
        for (int i = resetSkipPoint; i < resetSkipPoint2; i++) {
            if (itemIDLVB[i] != 0) {
                a4 = 1;
                break;
            }
        }
        if (a4 == 1) {
            for (int i = resetSkipPoint2; i < itemMax; i++) {
                if (itemIDLVB[i] != 0) {
                    a4 = 2;
                    break;
                }
            }
        }
        if (a4 == 1) {
            for (int i = resetSkipPoint; i < resetSkipPoint2; i++) {
                itemIDLVB[moveSkipPoint2 + i] = itemIDLVB[i];
                itemIDLVB[i] = 0;
            }
            ES2Load.Save(itemIDLVB, "itemIDLVB");
        } else if (a4 == 2) {
            for (int i = 0; i < resetSkipPoint2; i++) {
                itemIDLVB[i] = 0;
            }
            ES2Load.Save(itemIDLVB, "itemIDLVB");
        }
        //----

        // Each level becomes the higher of the primary and the backup, so a lost write to one copy
        // costs no levels; the item's max then caps it.
        for (int i = 0; i < itemMax; i++) {
            if (itemIDLVB[i] > itemIDLV[i]) itemIDLV[i] = itemIDLVB[i];
        }
        // A max of 0 in the table means the item has no cap.
        int dataCount = dataItem.param.Count;
        for (int i = 0; i < dataCount; i++) {
            DataItem.Param p = dataItem.param[i];
            if (p.max != 0) {
                if (itemIDLV[i + itemCheck] > p.max) itemIDLV[i + itemCheck] = p.max;
            }
        }
    }

	/// <summary>
	/// Start relies on Awake having loaded and merged the arrays. It may restore levels from
	/// snapshots, may reset all levels, brings item 46 up to a target, and rebuilds missing
	/// getItemID entries.
	/// </summary>
	void Start () {
        ES2Load.Delete("getItemIDB");

        // Target level for item 46 and the reference value for the "mPP" check below. Index 196 in
        // those arrays is item 46's slot (46 + itemCheck).
        int fEndEndless2 = (int)mainC.mainParaMana.getPto15(11);
        if (ES2.Exists("mPP")) {
            int[] p2d = ES2Load.LoadIntArray(itemMax, "mPP");
            // An "mPP" array whose header slot 1 is still 0 is stamped with the save check id and
            // the current stage value, then stored as "mPPB". Its levels are copied in only when
            // the total level is below 5, getPlayTime() / 3600 is at least 5, its item-46 level
            // lies between half of the target and the target itself, and the array lengths match.
            if (p2d[1] == 0) {
                p2d[1] = mainC.mainParaMana.getSaveCheckID();
                p2d[2] = mainC.mainParaMana.getCurrentVarInt();
                ES2Load.Save(p2d, "mPPB");
                if (getItemLvSum() < 5) {
                    if (mainC.mainParaMana.getPlayTime() / 3600 >= 5) {
                        if (p2d[196] >= fEndEndless2 * 0.5f) {
                            if (p2d[196] <= fEndEndless2) {
                                if (itemIDLV.Length == p2d.Length) {
                                    for (int i = itemCheck; i < itemMax; i++) {
                                        if (itemIDLV[i] < p2d[i]) {
                                            saveTimeOnFunc();
                                            itemIDLV[i] = p2d[i];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // "mPP" is removed only after "mPPB" exists. An unstamped "mPP" is therefore consumed
            // on its first run.
            if (ES2.Exists("mPPB")) {
                ES2Load.Delete("mPP");
            }
        }


        // Slot 3 of myMana's Bfo25 stores the last saved level total, and -1 means it has never
        // been set. With a 70% chance, if the stored total differs from the current one by more
        // than 1, all in-memory levels are zeroed. For example, stored 40 and current 43 gives 40
        // < 42, so the levels are wiped.
        int countSaveLv = mainC.myMana.getBfo25(3);
        if (countSaveLv == -1) {
            countSaveLv = getItemLvSum();
            mainC.myMana.setSaveBfo25(3, countSaveLv);
        }
        if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.7f) {
        if (countSaveLv < getItemLvSum() - 1 || countSaveLv > getItemLvSum() + 1) {
            for (int i = 0; i < itemMax; i++) {
                    itemIDLV[i] = 0;
                }
            }
        }

        // The "P47" levels are applied only when its save check id matches and its highest
        // recorded stage is at or below the current one. Otherwise counter slot 5 is bumped in
        // memory, and it is written only when the next P47 save copies the header along with it.
        if (itemIDLV_P47[1] == mainC.mainParaMana.getSaveCheckID()) {
            int stageID = mainC.mainParaMana.getCurrentVarInt();
            if (itemIDLV_P47[2] <= stageID) {
                for (int i = itemCheck; i < itemMax; i++) {
                    if (itemIDLV[i] < itemIDLV_P47[i]) {
                        saveTimeOnFunc();
                        itemIDLV[i] = itemIDLV_P47[i];
                    }
                }
            } else {
                itemIDLV_P47[5]++;
            }
        }

        // Raises item 46 one level per call, without UI refresh, until it reaches the target. For
        // example, a target of 7 at level 4 makes three calls.
        if (fEndEndless2 > getDataFromItemID(46).lv) {
            int kakusa = fEndEndless2 - getDataFromItemID(46).lv;
            for (int i = 0; i < kakusa; i++) getItemIDFromItemID(46, false, true);
        }

        itemTimesUPD();

        // Any -1 within the first itemTimes slots means some held items have no list entry. Each
        // missing item goes into the first free slot, and GEI slot 22 counts the insertions
        // (clamped to at least 0 first) plus a flat 1,000,000 marker when the rebuild runs.
        bool on = false;
        for (int i = 0; i < itemTimes; i++) {
            if (getItemID[i] == -1) {
                on = true;
                break;
            }
        }

        if (on) {
            int syuCount = itemIDLV.Length;
            for (int i = itemCheck; i < syuCount; i++) {
                if (itemIDLV[i] >= 1) {
                    int id = i - itemCheck;
                    bool on2 = true;
                    for (int i2 = 0; i2 < itemTimes; i2++) {
                        if (getItemID[i2] == id) {
                            on2 = false;
                            break;
                        }
                    }
                    if (on2) {
                        for (int i2 = 0; i2 < itemTimes; i2++) {
                            if (getItemID[i2] == -1) {
                                getItemID[i2] = id;

                                double ddd = mainC.save2Mana.getGEI(22);
                                if (ddd < 0) ddd = 0;
                                ddd++;
                                mainC.save2Mana.setGEI_NotSave(22, ddd);
                                break;
                            }
                        }
                    }
                }
            }
            double ddd2 = mainC.save2Mana.getGEI(22);
            ddd2 = ddd2 + 1000000;
            mainC.save2Mana.setGEI_Save(22, ddd2);
        }
        // Cancels the primary-save countdown that the restores above may have armed. The backup,
        // P47 and mCA countdowns stay armed. getItemID changes made here do not set
        // saveChangeGetItemID.
        saveItemTime = -1;
    }

    /// <summary>
    /// Refreshes every dependent manager once the game begins.
    /// </summary>
    public void gameStart () {
        allItemUpdate();
    }

    /// <summary>
    /// Adds up all positive entries across all 300 slots of the primary and the backup separately,
    /// and returns the larger total. Negative entries are ignored.
    /// </summary>
    int getItemLvSum () {
        int max = 0;
        int max2 = 0;
        for (int i = 0; i < itemMax; i++) {
            if (itemIDLV[i] >= 1) {
                max += itemIDLV[i];
            }
            if (itemIDLVB[i] >= 1) {
                max2 += itemIDLVB[i];
            }
        }
        if (max < max2) max = max2;
        return max;
    }

    /// <summary>
    /// Total of the positive item levels plus slot 2 of myManaC's Bfo25, used for display.
    /// </summary>
    public int getItemLv_nkoriItemSum_Hyouziyou () {
        int max = 0;
        for (int i = itemCheck; i < itemMax; i++) {
            if (itemIDLV[i] >= 1) {
                max += itemIDLV[i];
            }
        }
        max += myManaC.getBfo25(2);

        return max;
    }
    
    /// <summary>
    /// No bounds check: id must be in 0..149.
    /// </summary>
    public int getItemLv(int id) {
        return itemIDLV[id + itemCheck];
    }

    /// <summary>
    /// Re-arms all four countdowns on every call. A burst of changes therefore postpones each write
    /// until changes stop. For example, pickups one second apart keep resetting the 1.1 s primary
    /// timer, so the primary save waits until 1.1 s after the last one.
    /// </summary>
    void saveTimeOnFunc() {
        saveItemTime = 1.1f;
        saveItemTime2 = 1.8f;
        saveItemTime4 = 3.2f;
        saveItemTime5 = 24;
    }

    /// <summary>
    /// Each countdown fires once when it crosses zero and then parks at -1 until saveTimeOnFunc
    /// re-arms it.
    /// </summary>
    void Update() {
        if (saveItemTime > 0) {
            saveItemTime -= Time.deltaTime;
            if (saveItemTime <= 0) {
                // Writes the primary levels and records their total in Bfo25 slot 3, which is the
                // value Start compares on the next launch.
                if (saveChangeGetItemID) ES2Load.Save(getItemID, "getItemID");
                saveChangeGetItemID = false;
                ES2Load.Save(itemIDLV, "itemIDLV");
                //--
                int countSaveLv = getItemLvSum();
                mainC.myMana.setSaveBfo25(3, countSaveLv);
                saveItemTime = -1;
            }
        }
        // Raises the backup to the primary entry by entry. The backup never goes down here, which
        // is why Awake's max-merge recovers from a lost primary write.
        if (saveItemTime2 > 0) {
            saveItemTime2 -= Time.deltaTime;
            if (saveItemTime2 <= 0) {
                for (int i = 0; i < itemMax; i++) {
                    if (itemIDLV[i] > itemIDLVB[i]) {
                        itemIDLVB[i] = itemIDLV[i];
                    }
                }
                //レベルの合計を比べて
                int countSaveLv = getItemLvSum();
                int countSaveLv2 = mainC.myMana.getBfo25(3);
                if (countSaveLv != countSaveLv2) {
                    mainC.myMana.setSaveBfo25(3, countSaveLv);
                }
                ES2Load.Save(itemIDLVB, "itemIDLVB");
                saveItemTime2 = -1;
            }
        }
        if (saveItemTime4 > 0) {
            saveItemTime4 -= Time.deltaTime;
            if (saveItemTime4 <= 0) {
                // Header update. Slot 3 becomes the lower of itself and the stage (0 counts as
                // unset), capped by the old slot 2; slot 2 becomes the higher. First run at stage
                // 5: slot 3 = 5, then capped to 0 by the old slot 2; slot 2 = 5. Second run: slot
                // 3 = 5, and slot 2 stays 5.
                if (itemIDLV_P47[1] == 0) itemIDLV_P47[1] = mainC.mainParaMana.getSaveCheckID();
                int stageID = mainC.mainParaMana.getCurrentVarInt();
                if (itemIDLV_P47[3] >= stageID || itemIDLV_P47[3] == 0) itemIDLV_P47[3] = stageID;
                if (itemIDLV_P47[3] >= itemIDLV_P47[2]) itemIDLV_P47[3] = itemIDLV_P47[2];
                if (itemIDLV_P47[2] <= stageID) itemIDLV_P47[2] = stageID;
                // Copies every item level as is, so this snapshot can go down when a level is
                // removed.
                for (int i = itemCheck; i < itemMax; i++) {
                    itemIDLV_P47[i] = itemIDLV[i];
                }
                ES2Load.Save(itemIDLV_P47, "P47");
                //--
                saveItemTime4 = -1;
            }
        }
        // Same header update as P47, written 24 s after the last change under "mCA".
        if (saveItemTime5 > 0) {
            saveItemTime5 -= Time.deltaTime;
            if (saveItemTime5 <= 0) {
                if (itemIDLV_P47_S[1] == 0) itemIDLV_P47_S[1] = mainC.mainParaMana.getSaveCheckID();
                int stageID = mainC.mainParaMana.getCurrentVarInt();
                if (itemIDLV_P47_S[3] >= stageID || itemIDLV_P47_S[3] == 0) itemIDLV_P47_S[3] = stageID;
                if (itemIDLV_P47_S[3] >= itemIDLV_P47_S[2]) itemIDLV_P47_S[3] = itemIDLV_P47_S[2];
                if (itemIDLV_P47_S[2] <= stageID) itemIDLV_P47_S[2] = stageID;
                // Unlike P47, only raises levels, so this snapshot keeps the highest level each
                // item has reached.
                for (int i = itemCheck; i < itemMax; i++) {
                    if (itemIDLV[i] > itemIDLV_P47_S[i]) {
                        itemIDLV_P47_S[i] = itemIDLV[i];
                    }
                }
                ES2Load.Save(itemIDLV_P47_S, "mCA");
                //--
                saveItemTime5 = -1;
            }
        }
    }
    
//------

    public ItemParame notGetItemIDFromItemID (int itemID, bool onGetData = false, bool notAllItemUpdate = false) {
        // Lowers the level of itemID by one and returns its refreshed data only when onGetData is
        // true. When notAllItemUpdate is true, the managers are not notified.
        notGetItem(itemID, notAllItemUpdate);
        if (onGetData) {
            return getDataFromItemID(itemID);
        }
        return null;
    }

    /// <summary>
    /// Levels up itemID, or grants it at level 1. Returns refreshed data only when onGetData is
    /// true.
    /// </summary>
    public ItemParame getItemIDFromItemID (int itemID, bool onGetData = false, bool notAllItemUpdate = false) {
        getItem_LvUpItem(itemID, notAllItemUpdate);
        if (onGetData) {
            return getDataFromItemID(itemID);
        }
        return null;
    }

    /// <summary>
    /// Returns item ids ordered by weight, lowest first. Capped items get weight -1, so they fill
    /// the front, and their count goes into tempLvmaxTimes for callers to skip.
    /// </summary>
    public int[] getItemRankID() {
        int dataCount = dataItem.param.Count;
        int[] itemRank = new int[dataCount];
        float[] itemRankF = new float[dataCount];
        float maxTablo = 0;
        int lvMax = 0;
        for (int i = 0; i < dataCount; i++) {
            int lv = itemIDLV[i + itemCheck];
            DataItem.Param p = dataItem.param[i];
            if (p.max <= lv && p.max != 0) {
                itemRank[i] = i;
                itemRankF[i] = -1;
                lvMax++;
                continue;
            }
            float pa = p.droprank;
            float pa2 = p.droprank2;
            // Weight grows with level when droprank2 is positive. For example, droprank 1,
            // droprank2 0.2 and level 10 give 1 + (0.5 + 0.5) × (1 + 0.1 × 10) = 3.
            float pa3 = pa + (0.5f + pa * 0.5f) * (1.0f + (pa2 * 0.50f) * lv);
            if (pa3 > maxTablo) maxTablo = pa3;
            itemRank[i] = i;
            itemRankF[i] = pa3;
        }
        // Exchange sort on the weights that moves the ids in step. Its cost grows with the square
        // of the item count.
        for (int a = 0; a < dataCount; a++) {
            for (int b = a; b < dataCount; b++) {
                if (itemRankF[a] > itemRankF[b]) {
                    float c = itemRankF[b];
                    itemRankF[b] = itemRankF[a];
                    itemRankF[a] = c;
                    int d = itemRank[b];
                    itemRank[b] = itemRank[a];
                    itemRank[a] = d;
                }
            }
        }
        tempLvmaxTimes = lvMax;
        return itemRank;
    }

    /// <summary>
    /// Chooses the drop for a floor and grants it when get is true. Fixed early floors return set
    /// items. Deeper floors draw from the ranked list within a floor-scaled range, then pass the
    /// pick through per-item floor and level gates. Most gates fall back to items 1 or 2, which
    /// later become 29–32 on deep floors, and capped picks are replaced twice.
    /// </summary>
    public ItemParame getItemIDFromFloorLevel (int floor, bool get) {
        if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f) {
            // With a 50% chance, these floors return item 30 (or 29 for 40% of floor 449 draws),
            // but only when that item has already reached its nonzero max.
            if (floor == 349 || floor == 449 || floor == 549) {
                int gak1 = 30;
                if (floor == 449) {
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.4f) {
                        gak1 = 29;
                    }
                }
                DataItem.Param p = dataItem.param[gak1];
                if (p.max != 0) {
                    if (itemIDLV[gak1 + itemCheck] >= p.max) {
                        if (get) getItem_LvUpItem(gak1);
                        return getDataFromItemID(gak1);
                    }
                }
            }
            if (floor == 749 || floor == 849) {
                int gak1 = 32;
                if (floor == 849) {
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.4f) {
                        gak1 = 31;
                    }
                }
                DataItem.Param p = dataItem.param[gak1];
                if (p.max != 0) {
                    if (itemIDLV[gak1 + itemCheck] >= p.max) {
                        if (get) getItem_LvUpItem(gak1);
                        return getDataFromItemID(gak1);
                    }
                }
            }
        }
        // Item 44 is handed out on floors up to 29 only while it is still at level 0. Otherwise
        // these floors fall through to item 2.
        if (floor <= 29) {
            int lv = getDataFromItemID(44).lv;
            if (lv == 0) {
                int kakusa = 44;
                if (get) getItem_LvUpItem(kakusa);
                return getDataFromItemID(kakusa);
            }
        }
        if (floor <= 59) {
            int kakusa = 2;
            if (get) getItem_LvUpItem(kakusa);
            return getDataFromItemID(kakusa);
        }
        // Floors 60–79 give item 1 before any reset, item 2 after one, and from 5 resets on a
        // 30/70 split between 1 and 2.
        if (floor <= 79) {
            int kakusa = 1;
            if (mainC.mainParaMana.resetTimes != 0) kakusa = 2;
            if (mainC.mainParaMana.resetTimes >= 5) {
                if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f) {
                    kakusa = 1;
                } else {
                    kakusa = 2;
                }
            }
            
            
            if (get) getItem_LvUpItem(kakusa);
            return getDataFromItemID(kakusa);
        }

        int dataCount = dataItem.param.Count;
        // A 1% roll lets a floor above 200 use the top of the range.
        if (floor > 200) {
            if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.01f) {
                floor = 9999;
            }
        }
        // Must run before tempLvmaxTimes is read, because it sets that value.
        int[] idnum = getItemRankID();
        
        if (tempLvmaxTimes == -1) {
            //エラー
            Debug.Log("error");
        }
        // fF caps how far into the sorted list the pick can reach. Example: floor 500 gives 0.4
        // plus up to 0.05. The cap of 0.999 keeps kaku below dataCount.
        float fF = floor * 0.0008f + UnityEngine.Random.Range(0.0f, 0.05f);
        if (fF > 0.999f) fF = 0.999f;
        // Skips the capped items at the front of the list and then draws within the first fF
        // fraction of the rest.
        int kaku = tempLvmaxTimes + (int)((dataCount - tempLvmaxTimes) * UnityEngine.Random.Range(0.0f, fF));
        int id = idnum[kaku];
        // Item 36 is withheld until at least one reset.
        if (id == 36 && mainC.mainParaMana.resetTimes == 0) id = 2;
        // Once item 1 or 2 reaches level 400, it is swapped 75% of the time for item 36 while 36
        // is at no more than 65% of that level.
        if (id == 1 || id == 2) {
            int lvA =  getDataFromItemID(id).lv;
            if (lvA >= 400) {
                if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.75f) {
                    int lv2 = getDataFromItemID(36).lv;
                    if (lv2 <= lvA * 0.65f) {
                        id = 36;
                    }
                }
            }
        }
        int amlv = getDataFromItemID(39).lv;
        // The threshold is 165 plus a nested random value. Unity's integer Range excludes its max,
        // so it lies between 165 and 283.
        if (amlv == 0 && floor > 165 + UnityEngine.Random.Range(0, UnityEngine.Random.Range(10, 120))) {
            id = 39;
        }
        {
            // Bumps the floor used by the gates below: 6% for +50, another 2% for +100, and
            // another 0.5% for +150.
            float na = UnityEngine.Random.Range(0.0f, 1.0f);
            if (na <= 0.06f) {
                floor = floor + 50;
            } else if (na <= 0.08) {
                floor = floor + 100;
            } else if (na <= 0.085) {
                floor = floor + 150;
            }
            // ju is true about 83.6% of the time. Gates that reject on ju only let an item through
            // on the remaining 16.4%.
            bool ju = (UnityEngine.Random.Range(0.0f, 1.0f) > 0.164f);
            //500 1100 1500
            if (id == 26) {
                // Item 26 needs a floor one below a multiple of 100, at least 500, 1100 or 1500
                // depending on its level. From level 2 on, it also needs a further floor-scaled
                // roll.
                int lv = getDataFromItemID(id).lv;
                if (ju || (floor + 1) % 100  != 0 ||
               (lv <= 0 && floor < 500) ||
               (lv <= 1 && floor < 1100) ||
               (lv >= 2 && floor < 1500) ||
               (lv >= 2 && UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f + floor * 0.0001f)
               ) {
                    // A reroll can land on a gated item again. Only item 26 is guarded here, and
                    // it is checked again below.
                    id = idnum[tempLvmaxTimes + (int)((dataCount - tempLvmaxTimes) * UnityEngine.Random.Range(0.0f, fF * 0.94f))];
                    if (id == 26) id = 2;
                }
            } else if (id == 36) {
                // Item 36 is redrawn on floors above 500, and on floors one below a multiple of 50
                // with a 20% chance.
                if ((floor + 1) % 50 == 0 && (UnityEngine.Random.Range(0.0f, 1.0f) < 0.2f) ||
                    floor > 500) {
                    id = idnum[tempLvmaxTimes + (int)((dataCount - tempLvmaxTimes) * UnityEngine.Random.Range(0.0f, fF * 0.94f))];
                }
            }

            // Item 47 depends on item 25. With item 25 at level 2 or lower, 47 is always redrawn.
            // Otherwise it also needs a floor one below a multiple of 50 that clears a level-based
            // floor, or it must win a 2%-plus roll.
            if (id == 47) {
                int lv4 = getDataFromItemID(25).lv;
                if (lv4 <= 2) {
                    id = idnum[tempLvmaxTimes + (int)((dataCount - tempLvmaxTimes) * UnityEngine.Random.Range(0.0f, fF * 0.7f))];
                    if (id == 47) id = 2;
                } else {
                    int lv = getDataFromItemID(id).lv;
                    if ((floor + 1) % 50 != 0 || (floor < 110 + 7 * lv - lv4 * 5 && UnityEngine.Random.Range(0.0f, 1.0f) < 0.98f - lv4 * 0.005f)) {
                        id = idnum[tempLvmaxTimes + (int)((dataCount - tempLvmaxTimes) * UnityEngine.Random.Range(0.0f, fF * 0.7f))];
                        if (id == 47) id = 2;
                    }
                }
            }

            // Gates in this chain mostly need ju to be false, a floor one below a multiple of 50
            // or 100, and a floor that climbs with the item's level. A pick that fails becomes
            // item 1 or 2.
            if (id == 4) {
                int lv = getDataFromItemID(id).lv;
                if (lv > 9) {
                    if (ju || (floor + 1) % 50 != 0 || floor < 150 + 40 * lv) {
                        id = 2;
                    }
                }
            } else if (id == 6) {
                int lv = getDataFromItemID(id).lv;
                if (lv > 20) {
                    if (ju || (floor + 1) % 50 != 0 || floor < 300) {
                        id = 1;
                    }
                }
            } else if (id == 34 || id == 35) {
                int lv = getDataFromItemID(id).lv;
                if (ju || (floor + 1) % 50 != 0 || !(
                (lv <= 0 && floor >= 350) ||
                (lv >= 1 && floor >= 400 + lv * 36)
                )) {
                    id = 2;
                }
            } else if (id == 37 || id == 38) {
                // Items 37 and 38 also need items 34 and 35 respectively (id - 3) to be held.
                int lv = getDataFromItemID(id).lv;
                int lv2 = getDataFromItemID(id - 3).lv;
                if (lv2 == 0 || ju || (floor + 1) % 50 != 0 || !(
                (lv <= 0 && floor >= 500) ||
                (lv >= 1 && floor >= 600 + lv * 45)
                )) {
                    id = 2;
                }
            } else if (id == 23) {
                // For example, item 23 at level 3 needs floor 350 + 105 = 455 or more. From level
                // 5 up, it must also pass a roll whose pass chance shrinks as its level rises.
                int lv = getDataFromItemID(id).lv;
                if (ju || (floor + 1) % 50 != 0 || !(
               (lv <= 0 && floor >= 250) ||
               (lv == 1 && floor >= 300) ||
               (lv >= 2 && floor >= 350 + lv * 35 + (lv >= 6 ? 100 : 0))
               )) {
                    id = 2;
                }
                else {
                    if (lv >= 20 && UnityEngine.Random.Range(0.0f, 1.0f) > 0.1f + floor * 0.00006f) {
                        id = 2;
                    } else if (lv >= 16 && UnityEngine.Random.Range(0.0f, 1.0f) > 0.2f + floor * 0.00008f) {
                        id = 2;
                    } else if (lv >= 12 && UnityEngine.Random.Range(0.0f, 1.0f) > 0.3f + floor * 0.0001f) {
                        id = 2;
                    } else if (lv >= 8 && UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f + floor * 0.0001f) {
                        id = 2;
                    } else if (lv >= 5 && UnityEngine.Random.Range(0.0f, 1.0f) > 0.8f + floor * 0.0001f) {
                        id = 2;
                    }
                }
            } else if (id == 25) {
                int lv = getDataFromItemID(id).lv;
                // For example, item 25 at level 2 needs 110 + 180 + 24 = 314, so 349 is the first
                // floor one below a multiple of 50 that qualifies.
                if (ju || (floor + 1) % 50 != 0 || floor < 110 + 90 * lv + lv * lv * 6 + (lv >= 7 ? 300 : 0) + (lv >= 9?  90 + lv * lv * 0.5f : 0)) {
                    id = 2;
                }
            } else if (id == 21 || id == 22) {
                int lv = getDataFromItemID(id).lv;
                // Needs a floor one below a multiple of 100. At level 0 the bar is 101, so 199 is
                // the first floor that qualifies.
                if (ju || (floor + 1) % 100 != 0 || floor < 101 + 36 * lv + (lv >= 3 ? 100 : 0) + (lv >= 5 ? 70 : 0) + (lv >= 10 ? 90 : 0) + (lv >= 25 ? 80 : 0) + (lv >= 35 ? 80 : 0)) {
                    id = 2;
                }
            } else if (id == 27 || id == 28) {
                int lv = getDataFromItemID(id).lv;
                if (ju || (floor + 1) % 100 != 0 || floor < 132 + 33 * lv + (lv >= 3 ? 100 : 0) + (lv >= 5 ? 80 : 0) + (lv >= 10 ? 90 : 0) + (lv >= 25 ? 90 : 0) + (lv >= 35 ? 80 : 0)) {
                    id = 2;
                }
            }
            if (id == 33) {
                int lv = getDataFromItemID(id).lv;
                // For example, level 5 gives 20 × 5 × 4 − 100 = 300. At levels 0 to 3 the bar is
                // at or below zero.
                if (floor < 20 * lv * (lv - 1) - 100) {
                    id = 2;
                }
            } else if (id == 39) {
                // Item 39 at level 0 is not gated here. At level 6, plu is 68, so the bar is 180 +
                // 216 + 68 = 464.
                int lv = getDataFromItemID(id).lv;
                if (lv != 0) {
                    int plu = 0;
                    if (lv >= 10) {
                        plu = 150 + lv * 8;
                    } else if (lv >= 5) {
                        plu = 60 + (lv - 5) * 8;
                    }
                    if (floor < 180 + lv * 36 + plu) {
                        id = 2;
                    }
                }
            } else if (id == 40) {
                int lv = getDataFromItemID(id).lv;
                if (floor < 250 + 39 * lv) {
                    id = 1;
                }
            } else if (id == 41) {
                // Items 41–43 need item 40 to be held, and item 43 also needs item 42.
                int lv = getDataFromItemID(40).lv;
                int lv2 = getDataFromItemID(id).lv;
                if (lv == 0 || floor < 290 + 190 * lv2) {
                    id = 1;
                }
            } else if (id == 42) {
                int lv = getDataFromItemID(40).lv;
                int lv2 = getDataFromItemID(id).lv;
                if (lv == 0 || floor < (220.0f) + 2.4f * lv2) {
                    id = 1;
                }
            } else if (id == 43) {
                int lv = getDataFromItemID(40).lv;
                int lv2 = getDataFromItemID(42).lv;
                int lv3 = getDataFromItemID(id).lv;
                if (lv == 0 || lv2 == 0 || floor < (320.0f) + 4.6f * lv3) {
                    id = 1;
                }
            }

            // Items 10, 12, 14 and 16 become item 2 70% of the time once at level 210.
            if (id == 10 || id == 12 || id == 14 || id == 16) {
                int lv = getDataFromItemID(id).lv;
                if (lv >= 210) {
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.7f) {
                        id = 2;
                    }
                }
            } else if (id == 44) {
                // For example, item 44 at level 10 needs floor 40 + 100 + 50 + 70 = 260.
                int dig = getDataFromItemID(id).lv;
                if (dig >= 1) {
                    if (floor < dig * 4 + 100 + (dig >= 5 ? 50 : 0) + (dig >= 10 ? 70 : 0) + (dig >= 40 ? 70 : 0) + (dig >= 60 ? 70 : 0) + (dig >= 70 ? 70 : 0)) {
                        id = 2;
                    }
                }
            } else if (id == 45) {
                int dig = getDataFromItemID(id).lv;
                if (floor < 450 + 6 * dig) {
                    id = 1;
                }
            }

            // Items 31 and 32 are downgraded to 29 and 30 on floors up to 599.
            if (id == 31) {
                if (floor <= 599) {
                    id = 29;
                }
            }
            if (id == 32) {
                if (floor <= 599) {
                    id = 30;
                }
            }

            // Item 2 turns into item 1 45% of the time while item 1 is under half of item 2's
            // level.
            if (id == 2) {
                int lv = getDataFromItemID(id).lv;
                int lv2 = getDataFromItemID(1).lv;
                if (lv2 < lv * 0.5 && UnityEngine.Random.Range(0.0f, 1.0f) <= 0.45f) {
                    id = 1;
                }
            }

            // On floors from 499 that are one below a multiple of 50, items 1 and 2 become 29 and
            // 30 75% of the time and are otherwise redrawn.
            if (id == 1) {
                if ((floor + 1) % 50 == 0 && floor >= 499) {
                    if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.75f) {
                        id = 29;
                    }
                    else id = idnum[tempLvmaxTimes + (int)((dataCount - tempLvmaxTimes) * UnityEngine.Random.Range(0.0f, fF * 0.7f))];
                }
            } else if (id == 2) {
                if ((floor + 1) % 50 == 0 && floor >= 499) {
                    if (UnityEngine.Random.Range(0.0f, 1.0f) <= 0.75f) {
                        id = 30;
                    }
                    else id = idnum[tempLvmaxTimes + (int)((dataCount - tempLvmaxTimes) * UnityEngine.Random.Range(0.0f, fF * 0.7f))];
                }
            }

            if (id == 26) {
                int lv = getDataFromItemID(id).lv;
                if ((floor + 1) % 100 != 0 ||
                (lv <= 0 && floor < 500) ||
                (lv <= 1 && floor < 1100) ||
                (lv >= 2 && floor < 1500)
                ) {
                    id = idnum[tempLvmaxTimes + (int)((dataCount - tempLvmaxTimes) * UnityEngine.Random.Range(0.0f, fF * 0.8f))];
                }
            }

            // Redraws from the first half of the fF range until the pick is not item 46. Item 46
            // only rises through Start.
            if (id == 46) {
                while(true) {
                    id = idnum[tempLvmaxTimes + (int)((dataCount - tempLvmaxTimes) * UnityEngine.Random.Range(0.0f, fF * 0.5f))];
                    if (id != 46) break;
                }
            }
            
            {
                // A pick that has reached its cap becomes item 1 (30%) or item 2 (70%).
                DataItem.Param p = dataItem.param[id];
                if (p.max != 0) {
                    if (itemIDLV[id + itemCheck] >= p.max) {
                        if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f) {
                            id = 1;
                        } else {
                            id = 2;
                        }
                    }
                }
            }
            // On deep floors, items 1 and 2 become 29 and 30 from floor 569, and 31 and 32 from
            // 849 or 899 on a coin flip.
            if (id == 1) {
                if (floor >= 569) {
                    id = 29;
                }
            }
            if (id == 2) {
                if (floor >= 569) {
                    id = 30;
                }
            }
            if (id == 1 || id == 29) {
                if (floor >= (UnityEngine.Random.Range(0.0f, 1.0f) < 0.5 ? 899f : 849f)) {
                    id = 31;
                }
            }
            if (id == 2 || id == 30) {
                if (floor >= (UnityEngine.Random.Range(0.0f, 1.0f) < 0.5 ? 899f : 849f)) {
                    id = 32;
                }
            }
            // From floor 199, once item 1 or 2 reaches level 1000, it is upgraded 30% of the time.
            if (floor >= 199) {
                if (id == 1) {
                    if (getDataFromItemID(id).lv >= 1000) {
                        if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f) {
                            id = 29;
                        }
                    }
                } else if (id == 2) {
                    if (getDataFromItemID(id).lv >= 1000) {
                        if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f) {
                            id = 30;
                        }
                    }
                }
            }
            {

                // Repeats the cap check, because the upgrades above can land on capped items
                // 29–32.
                DataItem.Param p = dataItem.param[id];
                if (p.max != 0) {
                    if (itemIDLV[id + itemCheck] >= p.max) {
                        if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.3f) {
                            id = 1;
                        } else {
                            id = 2;
                        }
                    }
                }
            }
        }

        // A pick that has come from a reroll can still be a gated item, since only the listed
        // cases are checked again.
        if (get) getItem_LvUpItem(id);
        return getDataFromItemID(id);
    }

    /// <summary>
    /// Only the level changes. The getItemID entry is kept, so itemTimes can differ from the number
    /// of filled slots.
    /// </summary>
    void notGetItem (int itemID, bool notAllItemUpdate = false) {
        itemIDLV[itemID + itemCheck]--;
        if (!notAllItemUpdate) allItemUpdate();
        saveTimeOnFunc();
    }

    /// <summary>
    /// Finds itemID in the acquisition list. When it is absent, the first free slot is claimed and
    /// the level is set to 1, not incremented. When no slot is free, nothing changes, though
    /// managers are still notified and the saves are still armed.
    /// </summary>
    void getItem_LvUpItem (int itemID, bool notAllItemUpdate = false) {
        int re = getItemID.Length;
        int haveCheckKazu = -1;
        for (int i = 0; i < re; i++) {
            if (getItemID[i] == itemID) {
                haveCheckKazu = i;
                break;
            }
        }
        if (haveCheckKazu == -1) {
            for (int i = 0; i < re; i++) {
                if (getItemID[i] == -1) {
                    saveChangeGetItemID = true;
                    getItemID[i] = itemID;
                    itemIDLV[itemID + itemCheck] = 1;//スタート 1
                    break;
                }
            }
        } else {
            itemIDLV[itemID + itemCheck]++;//レベルアップ
        }
        if (!notAllItemUpdate) allItemUpdate();
        saveTimeOnFunc();
    }

    /// <summary>
    /// Counts items whose level is at least 1, using the level array rather than getItemID.
    /// </summary>
    void itemTimesUPD () {
        itemTimes = 0;
        int syuCount = itemIDLV.Length;
        for (int i = itemCheck; i < syuCount; i++) {
            if (itemIDLV[i] >= 1) {
                itemTimes++;
            }
        }
    }

    /// <summary>
    /// Recounts first, so each manager notified afterwards sees the current itemTimes.
    /// </summary>
    void allItemUpdate () {
        itemTimesUPD();
        myManaC.updateItem();
        enemyFloorMane.updateItem();
        parameMana.updateItem();
        mainC.zikkouSkillManeC.updateItem();
        mainC.updateItem();
    }

    /// <summary>
    /// Index of the first -1 slot, which equals the number of list entries. A full list returns 0.
    /// </summary>
    public int getItemTimes() {
        int countMax = getItemID.Length;
        for (int i = 0; i < countMax; i++) {
            if (getItemID[i] == -1) {
                return i;
            }
        }
        //エラー
        return 0;
    }

    public int getItemSyuMaxTimes() {
        return dataItem.param.Count;
    }

    /// <summary>
    /// Fills the name, description and value text of t for display, using the level stored in t.
    /// </summary>
    void setShopStrData(ItemParame t) {
        int getItemID = t.itemID;


        string name = string.Empty;
        string setuInfo = string.Empty;
        string prameStr = string.Empty;
        name = L.g_item("con" + getItemID + "name") + " " + itemIDLV[getItemID + itemCheck] + "LV";
        setuInfo = L.g_item("con" + getItemID + "setu");
        prameStr = "+[0]" + t.paraAfter;

        
        float paraGage = 0;
        bool tanijikan = false;
        
        int lv = t.lv;
        // With a limitLine, growth is i1 per level up to the line and limitI1 after it. Otherwise
        // the value is i1 × lv + i2 × lv(lv − 1)/2. For example, i1 10, i2 2 and lv 5 give 50 + 20
        // = 70.
        if (t.limitLine != 0) {
            if (lv < t.limitLine) {
                paraGage = t.i1 * (lv);
            } else {
                paraGage = t.i1 * (t.limitLine) + t.limitI1 * (lv - t.limitLine);
            }
        } else {
            paraGage = t.i1 * (lv) + (lv) * (lv - 1.0f) * 0.5f * t.i2;
        }
        
        // Soft caps applied in sequence. For example, 60000 becomes 55800, then 54756, and
        // rounding down to a multiple of 5 gives 54755. getPara repeats this, adding fixed values
        // for levels 1–5 of items 1 and 2 and one more step above 1e9.
        if (getItemID == 1 || getItemID == 2 || (getItemID >= 29 && getItemID <= 32)) {
            if (paraGage > 25000) {
                paraGage = paraGage * 0.88f + 3000;
            }
            if (paraGage > 50000) {
                paraGage = paraGage * 0.82f + 9000;
            }
            if (paraGage > 100000) {
                paraGage = paraGage * 0.7f + 30000.002f;
            }
            if (paraGage > 500000) {
                paraGage = paraGage * 0.65f + 175000;
            }
            if (paraGage > 1000000) {
                paraGage = paraGage * 0.6f + 400000;
            }
            if (paraGage > 10000000) {
                paraGage = paraGage * 0.5f + 5000000;
            }
            if (paraGage > 100000000) {
                paraGage = paraGage * 0.5f + 50000000;
            }
            
            paraGage = Mathf.Floor(paraGage);
            paraGage = paraGage - paraGage % 5;
        } else if (getItemID == 36) {
            if (lv >= 10) paraGage *= 4.0f;
            if (lv >= 50) paraGage *= 4.0f;
            if (lv >= 100) paraGage *= 4.0f;
            if (lv >= 500) paraGage *= 4.0f;
            if (lv >= 1000) paraGage *= 4.0f;
            if (lv >= 5000) paraGage *= 4.0f;
            if (lv >= 10000) paraGage *= 4.0f;
            if (lv >= 50000) paraGage *= 4.0f;
        } else if (getItemID == 46) {
            // Item 46 ignores the table: 20 × lv + lv(lv − 1). For example, level 5 gives 120, and
            // it is always formatted with L.Tani.
            tanijikan = true;
            paraGage = 20 * lv + (lv) * (lv - 1) * 0.5f * 2;
        }
        // Whole values above 950 go through L.Tani. Others use plain ToString.
        if (!tanijikan) prameStr = prameStr.Replace("[0]", ((paraGage > 950 && paraGage * 10 % 10 == 0) ? L.Tani(paraGage) : paraGage.ToString()) + "");
        else prameStr = prameStr.Replace("[0]", L.Tani(paraGage) + "");
        t.name = name;
        t.setumei = setuInfo;
        t.prmae = prameStr;
    }
    
    /// <summary>
    /// Same value as the display text, but samplePlusLV lets a caller evaluate another level
    /// without changing state.
    /// </summary>
    public float getPara(int itemID, int samplePlusLV = 0) {
        ItemParame t = getDataFromItemID(itemID);
        int lv = t.lv;
        if (samplePlusLV != 0) lv += samplePlusLV;

        float paraGage = 0;
        if (t.limitLine != 0) {
            if (lv < t.limitLine) {
                paraGage = t.i1 * (lv);
            } else {
                paraGage = t.i1 * (t.limitLine) + t.limitI1 * (lv - t.limitLine);
            }
        } else {
            paraGage = t.i1 * (lv) + (lv) * (lv - 1.0f) * 0.5f * t.i2;
        }

        if (itemID == 1 || itemID == 2 || (itemID >= 29 && itemID <= 32)) {
            if (itemID == 1 || itemID == 2) {
                // Fixed values for the first five levels of items 1 and 2 replace the formula
                // result, before the soft caps.
                if (lv == 1) {
                    paraGage = 25;
                } else if (lv == 2) {
                    paraGage = 55;
                } else if (lv == 3) {
                    paraGage = 85;
                } else if (lv == 4) {
                    paraGage = 120;
                } else if (lv == 5) {
                    paraGage = 155;
                }
            }
            
            

            if (paraGage > 25000) {
                paraGage = paraGage * 0.88f + 3000;
            }
            if (paraGage > 50000) {
                paraGage = paraGage * 0.82f + 9000;
            }
            if (paraGage > 100000) {
                paraGage = paraGage * 0.7f + 30000.002f;
            }
            if (paraGage > 500000) {
                paraGage = paraGage * 0.65f + 175000;
            }
            if (paraGage > 1000000) {
                paraGage = paraGage * 0.6f + 400000;
            }
            if (paraGage > 10000000) {
                paraGage = paraGage * 0.5f + 5000000;
            }
            if (paraGage > 100000000) {
                paraGage = paraGage * 0.5f + 50000000;
            }
            if (paraGage > 1000000000) {
                paraGage = paraGage * 0.5f + 500000000;
            }


            paraGage = Mathf.Floor(paraGage);
            paraGage = paraGage - paraGage % 5;
        } else if (itemID == 36) {
            if (lv >= 10) paraGage *= 4.0f;
            if (lv >= 50) paraGage *= 4.0f;
            if (lv >= 100) paraGage *= 4.0f;
            if (lv >= 500) paraGage *= 4.0f;
            if (lv >= 1000) paraGage *= 4.0f;
            if (lv >= 5000) paraGage *= 4.0f;
            if (lv >= 10000) paraGage *= 4.0f;
            if (lv >= 50000) paraGage *= 4.0f;
        } else if (itemID == 46) {
            paraGage = 20 * lv + (lv) * (lv - 1) * 0.5f * 2;
        }

        return paraGage;
    }

    public int getSort_syuruiFromGet(int listContentID) {
        return itemID_Syurui[listContentID];
    }

    /// <summary>
    /// Maps a list position to its item id. An empty slot falls back to item 0.
    /// </summary>
    public ItemParame getData(int listContentID) {
        int getItemID = this.getItemID[listContentID];
        if (getItemID == -1) getItemID = 0;
        // A cached entry is valid only while its level matches the current one, so any level
        // change forces a rebuild on the next request.
        if (lvItemParame[getItemID] != null) {
            if (lvItemParame[getItemID].lv == itemIDLV[getItemID + itemCheck]) {
                return lvItemParame[getItemID];
            }
        }

        DataItem.Param dI = dataItem.param[getItemID];
        ItemParame r = new ItemParame(getItemID, itemIDLV[getItemID + itemCheck], dI.plusPara, dI.plusPara2, dI.plusLimitPara, dI.plusLimitLine, dI.prameAfterStr, dI.sort);
        setShopStrData(r);
        
        lvItemParame[getItemID] = r;
        return r;
    }

    /// <summary>
    /// Same cache rule as getData, keyed directly by item id. Nearly every drop gate relies on this
    /// for the current level.
    /// </summary>
    public ItemParame getDataFromItemID (int itemID) {
        if (lvItemParame[itemID] != null) {
            if (lvItemParame[itemID].lv == itemIDLV[itemID + itemCheck]) {
                return lvItemParame[itemID];
            }
        }
        
        DataItem.Param dI = dataItem.param[itemID];
        ItemParame r = new ItemParame(itemID, itemIDLV[itemID + itemCheck], dI.plusPara, dI.plusPara2, dI.plusLimitPara, dI.plusLimitLine, dI.prameAfterStr, dI.sort);
        setShopStrData(r);

        lvItemParame[itemID] = r;
        return r;
    }
}
