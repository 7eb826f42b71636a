/*
 * Scrolls a credits object upward. Awake keeps the first instance as the singleton, destroys
 * duplicates and records the scroller's starting height. ScrollCredits moves the scroller back to
 * that height, waits ScrollDelay seconds and then sets ScrollState. Update then raises it by
 * ScrollSpeed units per second until it reaches ScrollDistance, and then turns the panel off.
 */
using UnityEngine;
using System.Collections;

public class UI_Credits : MonoBehaviour {

    private static UI_Credits _inst = null;
    public static UI_Credits Inst{
        get{
            if (_inst == null) {
				_inst = FindObjectOfType(typeof(UI_Credits)) as UI_Credits;
			}
			return _inst;
        }
    }

	public bool ScrollState = false;
	public GameObject ScrollerObj;
	public float ScrollDelay = 1f;
	public float ScrollSpeed = 1f;
	public float ScrollDistance = 50f;
	
	private float scrollerStartYPos;
	
	void Awake() {
		if(_inst) {
            // A second copy destroys itself before it records any position, so the start height
            // comes only from the first instance.
            DestroyImmediate(gameObject);
            return;
        } else {
            _inst = this;
        }
		
		scrollerStartYPos = ScrollerObj.transform.localPosition.y;
	}
		
	void Update () {
		if(ScrollState && ScrollerObj != null) {
			Vector3 newPos = ScrollerObj.transform.localPosition;
			// For example, with ScrollSpeed 1 and ScrollDistance 50, a scroller that starts at 0
			// needs about 50 seconds before the panel closes itself.
			if(newPos.y < ScrollDistance) {
				newPos.y += (Time.deltaTime * ScrollSpeed);
				ScrollerObj.transform.localPosition = newPos;
			} else {
				ScrollState = false;
				gameObject.SetActive(false);
			}
		}
	}
		
	public void ScrollCredits() {
		StartCoroutine("scrollerGo");
	}
		
	IEnumerator scrollerGo() {
		// Restarting also sets local x and z to 0, so the scroller is centred on each run.
		ScrollerObj.transform.localPosition = new Vector3(0,scrollerStartYPos);
		yield return new WaitForSeconds(ScrollDelay);
		ScrollState = true;
	}

	public void BtnBackToMainMenu() {
		ScrollState = false;
		gameObject.SetActive(false);
	}
}
