/*
 * Forwards pointer down, up and click events to optional delegates, passing buttonId. Unity's
 * EventSystem calls OnPointerClick as well as OnPointerUp when a press is released on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//ボタン
public class ButtonScriptUpDownClick : MonoBehaviour ,IPointerUpHandler,IPointerDownHandler,IPointerClickHandler {
	public int buttonId;

	public downFunc down; 
	public upFunc up; 
	public clickFunc click; 

	public delegate void downFunc(int t);
	public delegate void upFunc(int t);
	public delegate void clickFunc(int t);

	public void OnPointerDown(PointerEventData e)
	{
		if (down != null) {
			down (buttonId);
		}
	} 

	public void OnPointerUp(PointerEventData e)
	{
		if (up != null) {
			up (buttonId);
		}
	} 

	public void OnPointerClick(PointerEventData e)
	{
		if (click != null) {
			click (buttonId);
		}

	} 
}
