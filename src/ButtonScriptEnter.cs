/*
 * Forwards only pointer enter and exit events to optional delegates, passing buttonId. Down, up
 * and click are not handled here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//ボタン
public class ButtonScriptEnter : MonoBehaviour ,IEventSystemHandler, IPointerEnterHandler,IPointerExitHandler {
	public int buttonId;

	public exitFunc exit; 
	public enterFunc enter; 

	public delegate void exitFunc(int t);
	public delegate void enterFunc(int t);

	public void OnPointerEnter(PointerEventData e)
	{
		if (enter != null) {
			enter (buttonId);
		}
	} 

	public void OnPointerExit(PointerEventData e)
	{
		if (exit != null) {
			exit (buttonId);
		}
	}		
}
