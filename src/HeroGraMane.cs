/*
 * Supplies sprite sets for party members listed in dataMy. Start sizes the jagged soldier array to
 * dataMy.param.Count, fills slots 0–3 from the inspector arrays and, when lvMy[0] is non-zero,
 * loads slots 4 onward. Both getSoldier overloads return a cached slot or, on first use, build an
 * 11-sprite set from prefabs under SpritesPacker/ named "$Actor" + Gra + "_" plus a suffix, and
 * cache it.
 */
using UnityEngine;

public class HeroGraMane : MonoBehaviour
{

    public ParameMane parameManeC;
    /// <summary>
    /// Indexed by member id; a null slot is filled on its first getSoldier call.
    /// </summary>
    [HideInInspector] Sprite[][] soldier;

    public Sprite[] hero;
    public Sprite[] hero2;
    public Sprite[] hero3;

    public Sprite[] soldier0In;
    public Sprite[] soldier1In;
    public Sprite[] soldier2In;
    public Sprite[] soldier3In;

    void Start()
    {
        //---マイの設定
        int soldierLeng = parameManeC.dataMy.param.Count;

        soldier = new Sprite[soldierLeng][];
        if (soldier0In != null)
        {
            soldier[0] = soldier0In;
        }
        if (soldier1In != null)
        {
            soldier[1] = soldier1In;
        }
        if (soldier2In != null)
        {
            soldier[2] = soldier2In;
        }
        if (soldier3In != null)
        {
            soldier[3] = soldier3In;
        }

        int lvlv = parameManeC.lvMy.Length;

		// The loop preloads slots 4 up to lvMy.Length - 1 only when lvMy[0] is non-zero; otherwise
		// it exits at once.
		for (int i = 4; i < lvlv; i++) {
            if (parameManeC.lvMy[0] != 0)
            {
                getSoldier(i);
            }
            else
            {
                break;
            }
        }

    }

    /// <summary>
    /// 仲間のテクスチャを反映させる
    /// </summary>
    public Sprite[] getSoldier(int myid)
    {
        // Slots 0–2 use suffixes 3, 4, 5; slots 3–5 use 9, 10, 11; slots 6–8 use 1_3..1_5; slot 9
        // uses 2_9 and slot 10 uses 2_0. Gra 7 gives "$Actor7_10" in slot 4.
        if (soldier[myid] != null)
        {
            return soldier[myid];
        }
        else {
            int id = myid;
            soldier[id] = new Sprite[11];
            string soldierFileName = "$Actor" + parameManeC.dataMy.param[id].Gra;
            soldierFileName += "_";

            soldier[id][0] = GetSprite("SpritesPacker/", soldierFileName + "" + 3);
            soldier[id][1] = GetSprite("SpritesPacker/", soldierFileName + "" + 4);
            soldier[id][2] = GetSprite("SpritesPacker/", soldierFileName + "" + 5);

            soldier[id][3] = GetSprite("SpritesPacker/", soldierFileName + "" + 9);
            soldier[id][4] = GetSprite("SpritesPacker/", soldierFileName + "" + 10);
            soldier[id][5] = GetSprite("SpritesPacker/", soldierFileName + "" + 11);

            soldier[id][6] = GetSprite("SpritesPacker/", soldierFileName + "1_" + 3);
            soldier[id][7] = GetSprite("SpritesPacker/", soldierFileName + "1_" + 4);
            soldier[id][8] = GetSprite("SpritesPacker/", soldierFileName + "1_" + 5);
            soldier[id][9] = GetSprite("SpritesPacker/", soldierFileName + "2_" + 9);
            soldier[id][10] = GetSprite("SpritesPacker/", soldierFileName + "2_" + 0);
            return soldier[myid];
        }
    }

    /// <summary>
    /// Loads exactly like the array overload but returns one sprite, so num must be 0–10.
    /// </summary>
    public Sprite getSoldier(int myid, int num)
    {
        //初回データが無い場合
        if (soldier[myid] != null)
        {
            return soldier[myid][num];
        }
        else {
            int id = myid;
            soldier[id] = new Sprite[11];
            string soldierFileName = "$Actor" + parameManeC.dataMy.param[id].Gra;
            soldierFileName += "_";

            soldier[id][0] = GetSprite("SpritesPacker/", soldierFileName + "" + 3);
            soldier[id][1] = GetSprite("SpritesPacker/", soldierFileName + "" + 4);
            soldier[id][2] = GetSprite("SpritesPacker/", soldierFileName + "" + 5);

            soldier[id][3] = GetSprite("SpritesPacker/", soldierFileName + "" + 9);
            soldier[id][4] = GetSprite("SpritesPacker/", soldierFileName + "" + 10);
            soldier[id][5] = GetSprite("SpritesPacker/", soldierFileName + "" + 11);

            soldier[id][6] = GetSprite("SpritesPacker/", soldierFileName + "1_" + 3);
            soldier[id][7] = GetSprite("SpritesPacker/", soldierFileName + "1_" + 4);
            soldier[id][8] = GetSprite("SpritesPacker/", soldierFileName + "1_" + 5);
            soldier[id][9] = GetSprite("SpritesPacker/", soldierFileName + "2_" + 9);
            soldier[id][10] = GetSprite("SpritesPacker/", soldierFileName + "2_" + 0);
            return soldier[myid][num];
        }
    }

    Sprite GetSprite(string fileName, string spriteName)
    {
        // The path is the folder plus the sprite name; the sprite is taken from the loaded
        // prefab's SpriteRenderer.
        GameObject obj = Resources.Load(fileName + spriteName) as GameObject;
        return obj.GetComponent<SpriteRenderer>().sprite;
    }
}
