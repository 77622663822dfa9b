/*
 * Slides a turn banner in along local x from -800 to 0, then out to 800, after writing the turn
 * text into the label on its first child.
 */
using UnityEngine;

public class TurnViewHelper : MonoBehaviour {

    void Awake(){
        SetInitPos ();
    }
	
    public void SlideIn(string turnCount)
    {
        setTurnCount (turnCount);
		// Resetting to the left start lets a repeat call restart the slide even though the
		// previous one left the banner at x 800.
		SetInitPos ();
        iTween.MoveTo(gameObject, iTween.Hash("x", 0, "time", 0.2f, "isLocal", true, "easetype", iTween.EaseType.easeOutElastic));
        // The 0.9 s delay lets the 0.2 s entry finish and the banner rest before it exits.
        iTween.MoveTo(gameObject, iTween.Hash("x", 800, "delay", 0.9f, "time", 0.2f, "isLocal", true, "easetype", iTween.EaseType.easeInExpo));
	}

    void setTurnCount(string text)
    {
        gameObject.transform.GetChild (0).GetComponent<UILabel>().text = text;
    }

    void SetInitPos()
    {
        this.gameObject.transform.localPosition = new Vector3(-800, 100, 0);
    }
}
