/*
 * Runs the loading overlay. Which of the three manager objects is assigned decides what it does.
 * startLoading fades out the music, plays the background-in animation, shows the logo and a random
 * tip, and then hands control to the manager's load method. stopLoading starts from Start when a
 * HUD manager is assigned. It shows the same tip again, read back from PlayerPrefs, plays the exit
 * animations and fades out the background. The shell and HUD branches each look up their own sound
 * manager for the music fade.
 */
using UnityEngine;
using System.Collections;

public class UI_LoadingScreen : MonoBehaviour {
	
	public GameObject InitManagerObj;
	public GameObject ShellManagerObj;
	public GameObject HUDManagerObj;
	
	public GameObject BackgroundObj;
	public GameObject LogoObj;
	public GameObject LoadingObj;
	public GameObject MessageObj;
	public UILabel MessageLbl;
	public string[] MessageStrings;
	
	[HideInInspector]
	public InitManager InitScript;
	[HideInInspector]
	public ShellManager SMScript;
	[HideInInspector]
	public HUDManager HudScript;
	
	void Start () {
		if(InitManagerObj != null) {
			InitScript = InitManagerObj.GetComponent<InitManager>();
			LoadingObj.SetActive(false);
 			MessageObj.SetActive(false);
 			LogoObj.SetActive(false);
		}
		
		if(ShellManagerObj != null) {
			SMScript = ShellManagerObj.GetComponent<ShellManager>();
			
			// When the shell manager's showLoading is false, the overlay parts stay hidden at
			// startup.
			if(SMScript.showLoading == false) {
				LoadingObj.SetActive(false);
 				MessageObj.SetActive(false);
 				LogoObj.SetActive(false);
			}
		}
		
		if(HUDManagerObj != null) {
			HudScript = HUDManagerObj.GetComponent<HUDManager>();
 			LoadingObj.SetActive(true);
 			MessageObj.SetActive(true);
 			LogoObj.SetActive(true);
			// When a HUD manager is assigned, the overlay starts fully shown and then animates
			// itself out.
			StartCoroutine(stopLoading());
		}
	}
	
	public IEnumerator startLoading() {
		gameObject.SetActive(true);
		LogoObj.SetActive(false);
		LoadingObj.SetActive(false);
		MessageObj.SetActive(false);
	
		if(ShellManagerObj != null) {
		 	// The shell manager takes priority over the HUD manager when choosing which music to
		 	// fade.
		 	StartCoroutine(SMScript.SoundScript.fadeOutMusic());		
		} else if (HUDManagerObj != null) {
		 	StartCoroutine(HudScript.GMScript.SoundScript.fadeOutMusic());
		}
		
		BackgroundObj.animation.Play("Loading_Background_In");
		
		// Polls every 0.1 seconds, so the logo can appear up to that long after the background
		// animation ends.
		while(BackgroundObj.animation.IsPlaying("Loading_Background_In")) {
			yield return new WaitForSeconds(0.1f);	
		}
		
		LogoObj.SetActive(true);
		LogoObj.animation.Play("Loading_Logo_In");
		LoadingObj.SetActive(true);
		LoadingObj.animation.Play("Loading_Message_In");
		
		// Random.Range with ints leaves out the upper bound, so newNum runs from 0 to Length minus
		// 1. The index is saved so that stopLoading can show the same tip.
		int newNum = Random.Range(0, MessageStrings.Length);
		PlayerPrefs.SetInt("LoadingMessageId", newNum);
		MessageObj.SetActive(true);
		MessageLbl.text = MessageStrings[newNum];
		MessageObj.animation.Play("Loading_Message_In");
	
		while(LogoObj.animation.IsPlaying("Loading_Logo_In")) {
			yield return new WaitForSeconds(0.1f);	
		}
		
		// Holds the full screen for one more second after the logo animation before loading
		// starts.
		yield return new WaitForSeconds(1f);
		
		// The first assigned manager wins, in this order: shell, HUD, init. Only that manager's
		// load method is called.
		if(ShellManagerObj != null) {
			SMScript.LoadGame();
			StartCoroutine(SMScript.SoundScript.fadeOutMusic());	
		} else if(HUDManagerObj != null) {
			HudScript.LoadShell();
			StartCoroutine(HudScript.GMScript.SoundScript.fadeOutMusic());
		} else if(InitManagerObj != null) {
			InitScript.LoadShell();	
		}
			
	}
	
	public IEnumerator stopLoading() {
		gameObject.SetActive(true);
		LogoObj.SetActive(true);
		LoadingObj.SetActive(true);
		MessageObj.SetActive(true);
		
		// Reads the index saved by startLoading. If the key is absent, GetInt returns 0, so the
		// first tip is shown.
		MessageLbl.text = MessageStrings[PlayerPrefs.GetInt("LoadingMessageId")];
		
		yield return new WaitForSeconds(1f);
	
		LogoObj.animation.Play("Loading_Logo_Out");
		LoadingObj.animation.Play("Loading_Message_Out");
		MessageObj.animation.Play("Loading_Message_Out");
	
		// Only the logo animation is awaited. The other two use the same length, so they are
		// assumed to end at the same time.
		while(LogoObj.animation.IsPlaying("Loading_Logo_Out")) {
			yield return new WaitForSeconds(0.1f);	
		}

		LoadingObj.SetActive(false);
		MessageObj.SetActive(false);
		BackgroundObj.animation.Play("Loading_Background_Out");
	}
}
