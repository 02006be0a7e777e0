/*
 * Holds three UI image references for one button, assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class TakarabakoBounsButton : MonoBehaviour {

    public Image back, ico, bikkuri;

}
