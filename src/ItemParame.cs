/// <summary>
/// Plain data record for one item; the full constructor fills most fields, while the ID-only one
/// leaves the rest at their defaults.
/// </summary>
public class ItemParame {

    public int itemID;

    public int lv, limitLine;

	public int sort;

    public float i1, limitI1, i2;

    public string name, setumei, prmae, paraAfter;

    public ItemParame(int itemID, int lv, float i1, float i2, float limitI1, float limitLine, string paraAfter, int sort){
        this.itemID = itemID;

        this.lv = lv;
        this.i1 = i1;
        this.i2 = i2;

        
        

        this.limitI1 = limitI1;
        // The cast truncates toward zero, so 2.9 becomes 2.
        this.limitLine = (int)limitLine;


        this.paraAfter = paraAfter;
		
		this.sort = sort;
    }
    public ItemParame(int itemID){
        this.itemID = itemID;
    }
}
