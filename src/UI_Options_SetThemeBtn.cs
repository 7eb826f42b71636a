/*
 * One theme button in a list of sibling buttons. Start lights its hover state when its object name
 * is "Btn_" plus the saved theme, and locks it when its pack has not been bought. Selecting it
 * turns off the highlight on the sibling for the previously saved theme, saves PrefabName as the
 * new theme and lights its own highlight.
 */
using UnityEngine;

public class UI_Options_SetThemeBtn : MonoBehaviour {
	
	public const string DEFAULT_THEME = "Standard";
	
	public GameObject HoverState;
	public string PrefabName;
	public string ThemePackName = "Included";
	public GameObject LockIconObj;

	void Start () {
		string playerTheme = PlayerPrefs.GetString("PlayerTheme", DEFAULT_THEME);
		
		if (this.gameObject.name == "Btn_" + playerTheme) {
			HoverState.SetActive (true);
		} else {
			HoverState.SetActive (false);
		}

		
		CheckForThemePurchase();
	}
	
	public void CheckForThemePurchase() {
		// Any pack other than "Included" is checked against the "ThemePack_01" purchase, whatever
		// ThemePackName says. A locked button loses its collider, so it can't be clicked.
		if(ThemePackName != "Included") {
			if(GameService.Inst.GameServiceManager.Store.HasPurchased("ThemePack_01") == false) {
				LockIconObj.SetActive(true);
				this.gameObject.collider.enabled = false;
			} else {
				LockIconObj.SetActive(false);
				this.gameObject.collider.enabled = true;
			}
		}
	}
	
	public void btnSelectTheme() {
		Debug.Log ("Set Icon to be " + PrefabName);
		
		string playerTheme = PlayerPrefs.GetString("PlayerTheme", DEFAULT_THEME);
		// Needs a sibling named "Btn_" plus the saved theme, including "Btn_Standard" when no
		// theme has been saved yet.
		GameObject currentHoverState = this.gameObject.transform.parent.FindChild ("Btn_" + playerTheme).gameObject.GetComponent <UI_Options_SetThemeBtn> ().HoverState;
		currentHoverState.SetActive (false);
		
		PlayerPrefs.SetString ("PlayerTheme", PrefabName);
		
		HoverState.SetActive (true);
	}
}
