/*
 * Runs the in-game pause menu and the exit confirmation. pauseButton opens the menu and blocks
 * player clicks through GMScript.PlayerCanClick. Each closing path waits for the menu's out
 * animation before switching objects, so nothing is disabled while it is still animating. A
 * confirmed exit goes through the shared loading screen.
 */
using UnityEngine;
using System.Collections;

public class HUD_Pause : MonoBehaviour
{
	[HideInInspector]
	public HUDManager HudScript;
	
	public GameObject HudManagerObj;
	public GameObject BtnPauseObj;
	public GameObject PauseMenu;
	public GameObject ConfirmMessage;
	
	void Awake()
	{
		HudScript = HudManagerObj.GetComponent<HUDManager>();
	}
	
	void Start()
	{
		PauseMenu.SetActive(false);
		ConfirmMessage.SetActive(false);
	}
	
	public void pauseButton()
	{
		PauseMenu.SetActive(true);
		PauseMenu.transform.localPosition = new Vector3(0,0,0);
		PauseMenu.animation.Play("Pause_PauseMenu_In");
		BtnPauseObj.SetActive(false);
		// Stays false until returnToGame sets it back; the options and exit paths leave it false.
		HudScript.GMScript.PlayerCanClick = false;
	}
	
	public void btnContinueGame()
	{
		StartCoroutine("returnToGame");
	}
	
	public IEnumerator returnToGame()
	{
		PauseMenu.animation.Play("Pause_PauseMenu_Out");
		while (PauseMenu.animation.IsPlaying("Pause_PauseMenu_Out") == true)
		{
			yield return null;
		}
		PauseMenu.SetActive(false);
		BtnPauseObj.SetActive(true);
		HudScript.GMScript.PlayerCanClick = true;
	}
	
	public void btnOptions()
	{
		StartCoroutine("showOptions");
	}
	
	/// <summary>
	/// Hides the menu, then checks every frame until the options screen deactivates itself before
	/// bringing the menu back.
	/// </summary>
	public IEnumerator showOptions()
	{
		PauseMenu.animation.Play("Pause_PauseMenu_Out");
		while (PauseMenu.animation.IsPlaying("Pause_PauseMenu_Out") == true)
		{
			yield return null;
		}
		PauseMenu.SetActive(false);
		
		HudScript.OptionsScreenObj.SetActive(true);
		HudScript.OptionsScreenObj.animation.Play("Options_Intro");
		while (HudScript.OptionsScreenObj.activeSelf == true)
		{
			yield return null;
		}
		
		PauseMenu.SetActive(true);
		PauseMenu.animation.Play("Pause_PauseMenu_In");
	}
	
	public void btnExitGame()
	{
		StartCoroutine("showConfirmExit");
	}
	
	public IEnumerator showConfirmExit()
	{
		PauseMenu.animation.Play("Pause_PauseMenu_Out");
		while (PauseMenu.animation.IsPlaying("Pause_PauseMenu_Out") == true)
		{
			yield return null;
		}
		PauseMenu.SetActive(false);
			
		ConfirmMessage.SetActive(true);
		ConfirmMessage.transform.localPosition = new Vector3(0,0,0);
		ConfirmMessage.animation.Play("Pause_ConfirmMsg_In");
	}
	
	public void btnConfirmExit()
	{
		StartCoroutine(HudScript.LoadingScript.startLoading());
	}
	
	public void btnCancelExit()
	{
		StartCoroutine("cancelExit");
	}
	
	/// <summary>
	/// After the dialog closes, the pause menu reopens only while the game is Active. HUD_EndScore
	/// opens this dialog after a win, and there cancelling just closes it.
	/// </summary>
	public IEnumerator cancelExit()
	{
		ConfirmMessage.animation.Play("Pause_ConfirmMsg_Out");
		while (ConfirmMessage.animation.IsPlaying("Pause_ConfirmMsg_Out") == true)
		{
			yield return null;
		}
		ConfirmMessage.SetActive(false);
		
		if (HudScript.GMScript.PlayerState == GameManager.GameState.Active)
		{
			PauseMenu.SetActive(true);
			PauseMenu.animation.Play("Pause_PauseMenu_In");
		}
	}
}
