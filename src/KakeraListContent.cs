/*
 * References to one list row's icon, its RectTransform, and its name and description texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class KakeraListContent : MonoBehaviour {
	public Image imageIcon;
	public Text textName;
	public Text textSetumei;
	
	public RectTransform imageIconRT;

}
