/*
 * Builds shop entries and applies their purchases. getData creates a ShopParame for a content ID,
 * computes the coin reward for ID 0, and calls setShopStrData to fill the localized name,
 * description, crystal cost and store price string. lvUP applies a purchase by ID, and
 * buyCrystal_* forward store results with the fire-sword count for an index. IDs 4–7 map to index
 * contentID-4 in fireSordTimes, crystalTimes and storeCostStr.
 */
using UnityEngine;

public class ShopParameMane : MonoBehaviour {
	public MainGame mainC;
	public MyManager myManaC;
	public MainParameMana mainParaMana;			
	public EnemyFloorManager enemyFloorMane;	
	public ZikkouSkillManager zikkouSkillManager;
	public ParameMane parameMana;
	public Effect effect;

	/// <summary>
	/// Null until setStoreCost is called; the price string i3 stays empty while it is null.
	/// </summary>
	string[] storeCostStr;//ストアコスト
	/// <summary>
	/// Paired by index with fireSordTimes: index 0 is 1 sword for 10 crystals, and index 3 is 35
	/// swords for 300.
	/// </summary>
	int[] crystalTimes = new int[]{10, 50, 110, 300};			//新宝石購入スキル
	public int[] fireSordTimes = new int[]{1, 5, 12, 35};		//ファイアソード購入スキル

	/// <summary>
	/// A separate five-entry table used only by getCrystalTimes, not by the descriptions above.
	/// </summary>
	int[] crystalTimesB = new int[]{10, 65, 140, 400, 600};			//新宝石購入スキル

	private void setShopStrData(ShopParame t){
		int sp = t.contentID;
		string i1 = string.Empty;
		string i2 = string.Empty;
		string i3 = string.Empty;
		int daiya = 0;
		if(sp == 0){
			i1 = L.g("究極コイン");
			i2 = L.g ("[0]のコインを獲得する");
			// The "[0]" placeholder in the translated text is replaced with the coin amount
			// formatted by L.Tani.
			i2 = i2.Replace ("[0]", L.Tani (t.i1) + string.Empty);
			daiya = 10;
		}else if(sp == 1){
			i1 = L.g("妖精召喚");
			i2 = L.g ("100秒間、妖精を最上階で大量に召喚する");
			dataMyPrame dpLhs = parameMana.getHeroLvUpStat ();
			// The description shows HP 1 and an attack of dpLhs.atk × 6 + 1000; for example, atk
			// 500 shows 4000.
			i2 += "\n" + "HP" + " : " + 1 + ", " + L.g ("攻撃力") + " : " + L.Tani (dpLhs.atk * 6 + 1000);
			daiya = 10;
		}else if(sp == 2){
			i1 = L.g ("スキル回復");
			i2 = L.g ("全スキルを回復する。");
			// The cost grows with skill use: 3 uses gives 12 crystals.
			daiya = zikkouSkillManager.useSkillTimes () * 4;
		}else if(sp == 3){
			i1 = L.g ("応援");
			// ID 3 sets no cost, so daiya stays 0 and i3 stays empty.
			i2 = L.g ("面白ければぜ");
		}else if(sp == 4){
			int num = 0;
			// Unlike IDs 5–7, ID 4's name has no " x[0]" count suffix.
			i1 = L.g ("ファイアソード");
			i2 = L.g ("ファイアソードを[0]個購");
			i2 += "\n" + L.g ("勇者と兵士の攻n");
			i2 += "\n" + L.g ("攻撃力") + " : +" + L.Tani (myManaC.kakeraParaMana.getPara (46, 0));
			// The description shows the current bonus getPara(46, 0) next to the bonus after
			// adding this entry's sword count.
			i2 += " → <color=#66DDFF>+" + L.Tani (myManaC.kakeraParaMana.getPara (46, fireSordTimes[num])) + "</color>";
			i2 = i2.Replace ("[0]", fireSordTimes[num] + string.Empty);
			if(storeCostStr != null){
				// storeCostStr needs at least num + 1 entries once it is set.
				i3 = storeCostStr[num];
			}
			daiya = crystalTimes[num];
		}else if(sp == 5){
			int num = 1;
			i1 = L.g ("ファイアソード") + " x[0]";
			i1 = i1.Replace ("[0]", fireSordTimes[num] + string.Empty);
			i2 = L.g ("ファイアソードを[0]個購");
			i2 += "\n" + L.g ("勇者と兵士の攻n");
			i2 += "\n" + L.g ("攻撃力") + " : +" + L.Tani (myManaC.kakeraParaMana.getPara (46, 0));
			i2 += " → <color=#66DDFF>+" + L.Tani (myManaC.kakeraParaMana.getPara (46, fireSordTimes[num])) + "</color>";
			i2 = i2.Replace ("[0]", fireSordTimes[num] + string.Empty);
			if(storeCostStr != null){
				i3 = storeCostStr[num];
			}
			daiya = crystalTimes[num];
		}else if(sp == 6){
			int num = 2;
			i1 = L.g ("ファイアソード") + " x[0]";
			i1 = i1.Replace ("[0]", fireSordTimes[num] + string.Empty);
			i2 = L.g ("ファイアソードを[0]個購");
			i2 += "\n" + L.g ("勇者と兵士の攻n");
			i2 += "\n" + L.g ("攻撃力") + " : +" + L.Tani (myManaC.kakeraParaMana.getPara (46, 0));
			i2 += " → <color=#66DDFF>+" + L.Tani (myManaC.kakeraParaMana.getPara (46, fireSordTimes[num])) + "</color>";
			i2 = i2.Replace ("[0]", fireSordTimes[num] + string.Empty);
			if(storeCostStr != null){
				i3 = storeCostStr[num];
			}
			daiya = crystalTimes[num];
		}else if(sp == 7){
			int num = 3;
			i1 = L.g ("ファイアソード") + " x[0]";
			i1 = i1.Replace ("[0]", fireSordTimes[num] + string.Empty);
			i2 = L.g ("ファイアソードを[0]個購");
			i2 += "\n" + L.g ("勇者と兵士の攻n");
			i2 += "\n" + L.g ("攻撃力") + " : +" + L.Tani (myManaC.kakeraParaMana.getPara (46, 0));
			i2 += " → <color=#66DDFF>+" + L.Tani (myManaC.kakeraParaMana.getPara (46, fireSordTimes[num])) + "</color>";
			i2 = i2.Replace ("[0]", fireSordTimes[num] + string.Empty);
			if(storeCostStr != null){
				i3 = storeCostStr[num];
			}
			daiya = crystalTimes[num];
		}
		t.name = i1;
		t.setumei = i2;
		t.daiyaCost = daiya;
		t.strCost = i3;
	}

	public void setStoreCost(string[] str){
		storeCostStr = str;
	}

	//コインスキルMax
	public ShopParame getData(int contentID){
		ShopParame spNew = new ShopParame();
		spNew.contentID = contentID;
		if(contentID == 0){
			// Example: getPara returning 1000 gives 1 + 0.5 = 1.5. The factor is then clamped to
			// the range 1–3.
			double shokanai = 1.0f + mainParaMana.kakeraParaMana.getPara(19, 0) * 0.0005f;
			if(shokanai < 1){
				shokanai = 1;
			}else if(shokanai > 3){
				shokanai = 3;
			}
			// Example: a getCoin result of 50 with factor 1.5 gives 50 × 280 × 1.5 + 100000 =
			// 121000.
			spNew.i1 = enemyFloorMane.getCoin(myManaC.bestFloor, 0, false, false, false) * 280 * shokanai + 100000;
		}
		setShopStrData(spNew);
		return spNew;
	}
	
	public void lvUP(int contentID){
		if(contentID == 0){
			effect.OnKyuukyokuGetCoin();
			// The amount is recomputed through getData(0) at purchase time, so it reflects the
			// current bestFloor.
			mainParaMana.setCoinP(getData(0).i1);
		}else if(contentID == 1){
			myManaC.skillTibiYuusyaOnFunc (0.1f);
		}else if(contentID == 2){
			zikkouSkillManager.allSkillKaihuku ();
		}else if(contentID >= 4){
			int num = contentID - 4;
			mainParaMana.getItem46FromShop(fireSordTimes[num]);
		}
	}

	public void buyCrystal_Success(int storeIDNum){
		// storeIDNum indexes fireSordTimes directly, so valid values are 0–3.
		mainParaMana.getItem46FromStore_Success(fireSordTimes[storeIDNum]);
	}
	public void buyCrystal_Cheat(int storeIDNum){
		mainParaMana.getItem46FromStore_Cheat(fireSordTimes[storeIDNum]);
	}
	public void buyCrystal_CheckEnd(int storeIDNum){
		mainParaMana.getItem46FromStore_CheckEnd(fireSordTimes[storeIDNum]);
	}
	public int getCrystalTimes(int storeID){
		// An index past the end returns 0 instead of throwing.
		if(storeID >= crystalTimesB.Length){
			return 0;
		}
		return crystalTimesB[storeID];
	}
}
