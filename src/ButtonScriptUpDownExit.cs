/*
 * Forwards only pointer down and up events to optional delegates, passing buttonId. No enter, exit
 * or click handler is implemented here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//ボタン
public class ButtonScriptUpDownExit : MonoBehaviour , IEventSystemHandler, IPointerUpHandler,IPointerDownHandler  {
	public int buttonId;

	public downFunc down; 
	public upFunc up; 
	public delegate void downFunc(int t);
	public delegate void upFunc(int t);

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


	

}
