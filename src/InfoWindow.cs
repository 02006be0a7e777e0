/*
 * Fills an information window. infoUpdFunc refreshes its texts only while the window is active.
 * infoStart caches myMana, rebuilds the item grid through infoSetItem, then shows hero HP and ATK
 * and two stat pairs derived from them. getHeroBsakaMazinNum decides which pairs stay hidden
 * behind question marks and black icons. infoSetItem clears earlier clones and clones a template
 * cell for each slot, eleven per row.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InfoWindow : MonoBehaviour {
    public MainParameMana mainParaMana;
	
    private MyManager myManaC;

    public Text windowInfoText;
    public Text windowInfoAnsText;

    public GameObject infoItemObj;
    public GameObject infoItemMiniObj;
    
    public GameObject maskObj;


    public Text heroHP;
    public Text heroATK;

    public Text basakaHP;
    public Text basakaATK;

    public Text mazinHP;
    public Text mazinATK;

    public Image basakaIm;
    public Image mazinIm;

    /// <summary>
    /// The template's local position, captured on the first build and used to lay out every later
    /// clone. Vector3.zero means it has not been captured yet.
    /// </summary>
    Vector3 firstPos = Vector3.zero;

    Color basakaColor = new Color(225f/255f,0f/255f,0f/255f);

	public void infoUpdFunc() {
		if (gameObject.activeInHierarchy){
            if (windowInfoText.text == string.Empty){
                windowInfoText.text = mainParaMana.getInfoTitle();
            }

            windowInfoAnsText.text = mainParaMana.getInfoData();
        }
	}

    public void infoStart()
    {

        myManaC = mainParaMana.mainC.myMana;

        infoSetItem();

        dataMyPrame myHeroPara = myManaC.getLvMyHeroParame();
        double heroHPNum = myHeroPara.hp;
        double heroATKNum = myHeroPara.atk;

        heroHP.text = L.Tani(heroHPNum);
        heroATK.text = L.Tani(heroATKNum);
        
        // With item7BaersakaNouryoku = 1 and hero HP 100, basaka HP is 300 and mazin HP is 100*18
        // + 100*14 = 3200.
        double basakaHPNum = heroHPNum * 3 * myManaC.item7BaersakaNouryoku;
        double basakaATKNum = heroATKNum * 5 * myManaC.item7BaersakaNouryoku;

        double mazinHPNum = heroHPNum * 18 * myManaC.item7BaersakaNouryoku + heroHPNum * 14;
        double mazinATKNum = heroATKNum * 10 * myManaC.item7BaersakaNouryoku + heroATKNum * 5;


        basakaHP.text = L.Tani(basakaHPNum);
        basakaATK.text = L.Tani(basakaATKNum);

        mazinHP.text = L.Tani(mazinHPNum);
        mazinATK.text = L.Tani(mazinATKNum);

        // A value of 2 reveals both pairs, 1 reveals only basaka, and any other value hides both.
        int sute = myManaC.getHeroBsakaMazinNum();

        if (sute == 2) {
            basakaIm.color = basakaColor;
            mazinIm.color = Color.white;
        }else if (sute == 1) {
            basakaIm.color = basakaColor;
            mazinIm.color = Color.black;
            mazinHP.text = mazinATK.text = "?  ?  ?  ?  ?";
        }else {
            basakaIm.color = Color.black;
            mazinIm.color = Color.black;
            basakaHP.text = basakaATK.text = "?  ?  ?  ?  ?";
            mazinHP.text = mazinATK.text = "?  ?  ?  ?  ?";
        }
    }


    public void infoSetItem()
	{
        infoItemObj.SetActive(false);
        infoItemMiniObj.SetActive(false);

        int times = mainParaMana.kakeraParaMana.itemTimes;
        // indMax counts filled rows: times 22 gives 2 and times 23 gives 3. For any times of 1 or
        // more, indMax2 is one higher, leaving a spare row. For example, times 22 gives 32/11 + 1
        // = 3.
        int indMax = (int)((times-0.0001f)/11f)+1;
        int indMax2 = (times+10)/11+1;
        float pos = 68.55f;
        GameObject baseObj = infoItemObj;

        // Five or more rows switch to the mini template with a tighter row pitch of 62.
        if (indMax >= 5)  {
            pos = 62;
            baseObj = infoItemMiniObj;
        }

        int indMaxF = indMax2 * 11;

        // Height grows with rows. For example, 3 rows at 68.55 give 30 + 205.65 - 4.55 = 231.1.
        float height = 30 + indMax2*pos - 4.55f;

        RectTransform r01 = baseObj.transform.parent.gameObject.GetComponent<RectTransform>();
        r01.sizeDelta = new Vector2(r01.sizeDelta.x, height);
        
        

        Sprite[] tmpImage = mainParaMana.skillTounokakeraGraMane.item;
		
        //  リストの生成
        baseObj.name = "moto";
        if (firstPos == Vector3.zero) {
            firstPos = baseObj.transform.localPosition;
        }

        foreach (Transform child in baseObj.transform.parent)
        {
            if (child.name != "moto" && child.name != "mask")
            {
                Destroy(child.gameObject);
            }   
        }

        //  持っていなければ表示しない
        if (times == 0) {
            baseObj.transform.parent.gameObject.SetActive(false);
        }else {
            baseObj.transform.parent.gameObject.SetActive(true);
            
        }

        int itemNumMax = mainParaMana.kakeraParaMana.getItemSyuMaxTimes();
        // Cells are capped at the grid's capacity of indMax2 * 11.
        if (itemNumMax > indMaxF) itemNumMax = indMaxF;
        for (int i = 0; i < itemNumMax; i++)
        {
            GameObject temp = Instantiate(baseObj, Vector3.one, Quaternion.identity);
            temp.transform.SetParent(baseObj.transform.parent);
            temp.transform.localScale = Vector3.one;
            // Column is i % 11, spaced 68.55 apart, and row is i / 11 at the row pitch. For
            // example, i = 13 sits in column 2, row 1.
            temp.transform.localPosition = firstPos + new Vector3(68.55f * (i%11) ,  -pos * (i/11)    ,0f);

            InfoItem itemC = temp.GetComponent<InfoItem>();
    
            // Slots below times show an owned item. A negative id leaves the clone hidden, because
            // the template was deactivated above. Later slots show only hatena.
            if (i < times)
            {
                int id = mainParaMana.kakeraParaMana.getItemID[i];
                if (id >= 0)
                {
                    int level =  mainParaMana.kakeraParaMana.getItemLv(id);


                    itemC.ico.sprite =  tmpImage[id];
                    itemC.lv.text = level +"LV";
                    temp.SetActive(true);
                }
            }
            else
            {
                itemC.hatena.gameObject.SetActive(true);
                itemC.ico.gameObject.SetActive(false);
                itemC.lv.gameObject.SetActive(false);
                temp.SetActive(true);
            }



        }
        // Moved last so the mask draws above the new clones.
        maskObj.transform.SetAsLastSibling();
        baseObj.SetActive(false);
	}

}
