/*
 * Forwards each Unity pointer event this object receives (enter, exit, down, up, click) to the
 * matching delegate field, passing buttonId. An event with no delegate assigned is ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//ボタン
public class ButtonScript : MonoBehaviour ,IPointerUpHandler,IPointerDownHandler,IPointerClickHandler,IPointerEnterHandler,IPointerExitHandler {
	/// <summary>
	/// Passed unchanged to every callback, so one handler can serve several buttons and tell them
	/// apart by this number.
	/// </summary>
	public int buttonId;

	public exitFunc exit; 
	public enterFunc enter; 
	public downFunc down; 
	public upFunc up; 
	public clickFunc click; 

	public delegate void exitFunc(int t);
	public delegate void enterFunc(int t);
	public delegate void downFunc(int t);
	public delegate void upFunc(int t);
	public delegate void clickFunc(int t);

	public void OnPointerEnter(PointerEventData e)
	{
		if (enter != null) {
			enter (buttonId);
		}
	} 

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

	public void OnPointerExit(PointerEventData e)
	{
		if (exit != null) {
			exit (buttonId);
		}
	}
		
}
