/*
 * Shows a message window with explanation and button text, and keeps an optional callback for the
 * yes button.
 */
using UnityEngine;
using UnityEngine.UI;
public class MassageWindow : MonoBehaviour
{
    public delegate void yesFunc();
    public Text setumeiText, yesText;
    public yesFunc yes;
    public void setStart(string setimeiStr, string yesStr, yesFunc yes)
    {
        setumeiText.text = setimeiStr; yesText.text = yesStr;
        this.yes = yes;
        gameObject.SetActive(true);
    }

    public bool onYesFunc() {
        // With a callback, it runs the callback and returns false, leaving the window open.
        // Without one, it hides the window and returns true.
        if (yes != null) { yes(); return false; }
        else { gameObject.SetActive(false);return true; }
    }
}
