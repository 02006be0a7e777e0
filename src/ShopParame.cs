/// <summary>
/// Plain data record for one shop entry's ID, costs and texts.
/// </summary>
public class ShopParame {

    public int contentID, daiyaCost;

    public double i1;

    public string strCost, name, setumei;

}
