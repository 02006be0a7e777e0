/*
 * Receives the five pointer events from Unity's EventSystem, logs each one, and forwards buttonId
 * to the matching delegate if one is assigned; unassigned delegates are skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TestButtonScript : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler {

	/// <summary>
	/// Passed unchanged to every callback, letting one handler tell several of these components
	/// apart.
	/// </summary>
	public int buttonId;

	/// <summary>
	/// Each delegate type takes only the int id; the PointerEventData itself is only logged, not
	/// forwarded.
	/// </summary>
	public delegate void exitFunc (int t);
	public exitFunc exit;
	public delegate void enterFunc (int t);
	public enterFunc enter;
	public delegate void downFunc (int t);
	public downFunc down;
	public delegate void upFunc (int t);
	public upFunc up;
	public delegate void clickFunc (int t);
	public clickFunc click;

	public void OnPointerEnter (PointerEventData e){
		Debug.Log("PointerEnter:"+e);
		if (enter != null) {
			enter (buttonId);
		}
	}
	public void OnPointerDown (PointerEventData e){
		Debug.Log("PointerDown:"+e);
		if (down != null) {
			down (buttonId);
		}
	}

	public void OnPointerUp (PointerEventData e){
		Debug.Log("PointerUp:"+e);
		if (up != null) {
			up (buttonId);
		}
	}

	public void OnPointerClick (PointerEventData e){
		Debug.Log("PointerClick:"+e);
		if (click != null) {
			click (buttonId);
		}
	}

	public void OnPointerExit (PointerEventData e){
		Debug.Log("PointerExit:"+e);
		if (exit != null) {
			exit (buttonId);
		}
	}
}
