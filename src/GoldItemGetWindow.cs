/*
 * Offers three distinct items chosen for a floor and grants the one the player picks. setStart
 * fills three slots by sampling floors at or above the given one. If slots are still empty, it
 * retries with a looser okno filter, and as a last resort it walks the rank list from
 * kakeraParaMana. It then stores each item's data and icon. buttonOn grants the chosen slot,
 * clears the slots, updates a saved floor value and closes the window.
 */
using UnityEngine;

using UnityEngine.UI;

public class GoldItemGetWindow : MonoBehaviour {
	public KakeraParameMane kakeraParaMana;
	
	public WindowUIMana windowUIMana;
	public SkillTounokakeraGraMan skillTounokakeraGraMane;
	public Image ico1;
	public Image ico2;
	public Image ico3;
	public ItemParame item1;
	public ItemParame item2;
	public ItemParame item3;
    
    public void setStart(int floor)
    {
        gameObject.SetActive(true);

        int id1 = -1;
        int id2 = -1;
        int id3 = -1;

        

        for (int i = 0; i < 20; i++)
        {
            // Offsets grow with i and are rounded down to tens. For example, i = 0 gives 0..9,
            // which becomes 0, and i = 5 gives 15 + 0..34, which becomes 10 to 40.
            int add = i*3 + Random.Range(0,10 + i*5);
            add = add - (add%10);

            ItemParame itemPara = getItemParame(floor + add);
            if (itemPara == null) continue;

            int id = itemPara.itemID;


            // Duplicates are skipped so the three slots differ. -1 marks an empty slot, and slots
            // are filled in the order 1, 2, 3.
            if (id1 == id || id2 == id || id3 == id) continue;

            if (id1 == -1)
            {
                id1 = id;
            }
            else if (id2 == -1)
            {
                id2 = id;
            }
            else if (id3 == -1)
            {
                id3 = id;
            }
            if (id3 != -1) break;
        }
        
        // Runs only if a slot is still empty. It makes 30 tries and passes zako = true, which
        // lifts okno's first block of exclusions.
        if (id3 == -1)
        {
            for (int i = 0; i < 30; i++)
            {
                int add = i * 3 + Random.Range(0, 10 + i * 5);
                add = add - (add % 10);

                ItemParame itemPara = getItemParame(floor + add,true);
                if (itemPara == null) continue;

                int id = itemPara.itemID;


                if (id1 == id || id2 == id || id3 == id) continue;

                if (id1 == -1)
                {
                    id1 = id;
                }
                else if (id2 == -1)
                {
                    id2 = id;
                }
                else if (id3 == -1)
                {
                    id3 = id;
                }
                if (id3 != -1) break;

            }
        }
        
        // Takes acceptable ids in rank-list order. Level 0 skips okno's level-dependent
        // exclusions.
        if (id3 == -1)
        {
            int[] arr = kakeraParaMana.getItemRankID();
            for (int i = 0, l = arr.Length;i < l;i++)
            {
                
                int id = arr[i];

                if (id1 == id || id2 == id || id3 == id) continue;



                if (okno(true,id,0))
                {
                    if (id1 == -1)
                    {
                        id1 = id;
                    }
                    else if (id2 == -1)
                    {
                        id2 = id;
                    }
                    else if (id3 == -1)
                    {
                        id3 = id;
                    }
                }

                if (id3 != -1) break;
            }
        }

        item1 = kakeraParaMana.getDataFromItemID(id1);
        item2 = kakeraParaMana.getDataFromItemID(id2);
        item3 = kakeraParaMana.getDataFromItemID(id3);

        // Each id is used directly as an index into the item sprite array.
        ico1.sprite = skillTounokakeraGraMane.item[id1];
        ico2.sprite = skillTounokakeraGraMane.item[id2];
        ico3.sprite = skillTounokakeraGraMane.item[id3];
    }

	/// <summary>
	/// Returns null when okno rejects the floor's item at its level, so callers can skip it and try
	/// again.
	/// </summary>
	ItemParame getItemParame(int floor,bool zako = false){
		// On floors of 130 and up that sit just below a hundred, such as 199 or 299, the item
		// comes from 10 floors lower half the time.
		if (floor >= 130 && (floor+1)%100 == 0 && Random.Range(0f,1f) < 0.5f) floor -= 10;

		ItemParame itemPara = kakeraParaMana.getItemIDFromFloorLevel(floor,false);		
		int id = itemPara.itemID;
		int lv = itemPara.lv;
		

		if (!okno(zako,id,lv)) return null;

		return itemPara;
	}

	/// <summary>
	/// False means the id must not be offered. The first block applies only when zako is false, the
	/// second only above level 1, and the rest always.
	/// </summary>
	bool okno(bool zako,int id,int lv) {
		if (!zako) {
			if (id == 1) return false; // ちから
			if (id == 2) return false; // のり

			if (id == 29) return false; // 攻撃ダウン
			if (id == 30) return false; // 体力ダウン
			if (id == 31) return false; // 攻撃ダウン
			if (id == 32) return false; // 体力ダウン
		}
		
		if (lv > 1) {
			if (id == -99) return false; // 攻撃

			if (id == 21) return false; // 体力1
			if (id == 22) return false; // 攻撃1

			if (id == 27) return false; // 大突破
			if (id == 28) return false; // 超突破

			if (id == 34) return false; // ほうげき
			if (id == 35) return false; // はいぼく
			if (id == 37) return false; // 退魔
			if (id == 38) return false; // 反転
		}

		if (id == -99) return false; // -99
		if (id == 23) return false; // どく
		if (id == 25) return false; // 回復
		if (id == 26) return false; // 毒耐性
		if (id == 39) return false; // ぶき屋リセット
		if (id == 40) return false; // 道具屋リセット
		if (id == 44) return false; // 賢者
		if (id == 46) return false; // ゴエモンズ

		return true;
	}
    
    /// <summary>
    /// num picks slot 0, 1 or 2. Any other value grants nothing but still clears the slots and
    /// closes the window.
    /// </summary>
    public void buttonOn(int num)
    {
        if (num ==0)
        {
            windowUIMana.mainParaMana.getGoldItem(item1.itemID);
        } else if (num == 1)
        {
            windowUIMana.mainParaMana.getGoldItem(item2.itemID);
        }
        else if (num == 2)
        {
            windowUIMana.mainParaMana.getGoldItem(item3.itemID);
        }

        // After this, setStart must run again before the next buttonOn, because buttonOn reads
        // itemID from these fields.
        item1 = item2 = item3 = null;

        // The saved value at index 9 is passed to getEnemyDropGoldItemNextFloor, and the result is
        // saved back under index 9.
        var itemFloor = windowUIMana.myMana.getBfo25(9);
        var nowFloor = windowUIMana.mainParaMana.mainC.enemyFloorMana.getEnemyDropGoldItemNextFloor(itemFloor);
        windowUIMana.myMana.setSaveBfo25(9, nowFloor);


        gameObject.SetActive(false);
        windowUIMana.goldTakarabakoWindowClose();
    }
}
