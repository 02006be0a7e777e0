/*
 * Holds one item cell's ico, hatena and lv references for InfoWindow.
 */
using UnityEngine;

using UnityEngine.UI;

public class InfoItem : MonoBehaviour {
    public Image ico;
    public Image hatena;
    public Text lv;

}
