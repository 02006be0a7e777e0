/*
 * Plain holder for a block's two texts, main image and icon array.
 */
using UnityEngine;
using UnityEngine.UI;


public class KuestHousyuBlock:MonoBehaviour {
	public Text Kai;
	public Text housyu;
	public Image mainImage;
	
	public Image[] ico;
}
