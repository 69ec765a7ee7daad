/*
 * Replays the backdrop fade and panel scale tweens from the start each time the popup is enabled,
 * so every opening animates.
 */
using UnityEngine;

public class Cs_Popup : MonoBehaviour 
{
    public GameObject goPanel;
    public GameObject goBlack;

    void OnEnable()
    {
        goBlack.GetComponent<TweenAlpha>().ResetToBeginning();
        goBlack.GetComponent<TweenAlpha>().PlayForward();

        goPanel.GetComponent<TweenScale>().ResetToBeginning();
        goPanel.GetComponent<TweenScale>().PlayForward();
    }
}
