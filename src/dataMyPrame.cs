/*
 * Plain per-level stat record for one unit type; MyManager uses addTime as its spawn interval.
 */
using UnityEngine;
public class dataMyPrame
{
    public int id, graID;
    public string name;
    public int lv;
    public double hp, atk, coinNextCost;
    public float speed, addTime;
}
