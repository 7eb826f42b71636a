using UnityEngine;

/// <summary>
/// Game scene HUD root; the HUD panels and the game's loading screen are its children, so they go to
/// the shell with it and the shell destroys them there.
/// </summary>
public class HUDManager : MonoBehaviour
{
	public GameObject GameManagerObj;
	public GameObject HUDPanel_PlayerStats;
	public GameObject HUDPanel_Pause;
	public GameObject HUDPanel_EndScore;
	public GameObject HUDPanel_Messaging;
	public GameObject LoadingScreenObj;
	public GameObject OptionsScreenObj;
	
	//SCRIPT REFERENCES
	[HideInInspector] public GameManager GMScript;
	[HideInInspector] public Save_Player SaveScript;
	[HideInInspector] public UI_LoadingScreen LoadingScript;
	[HideInInspector] public HUD_Pause HUD_PauseScript;
	[HideInInspector] public HUD_PlayerStats HUD_PS_Script;
	[HideInInspector] public HUD_EndScore HUD_EndScoreScript;
	[HideInInspector] public HUD_Messaging HUD_MessagingScript;
	
	void Awake()
	{
		GMScript = GameManagerObj.GetComponent<GameManager>();
		SaveScript = GameManagerObj.GetComponent<Save_Player>();
		LoadingScript = LoadingScreenObj.GetComponent<UI_LoadingScreen>();
		HUD_PauseScript = HUDPanel_Pause.GetComponent<HUD_Pause>();
		HUD_PS_Script = HUDPanel_PlayerStats.GetComponent<HUD_PlayerStats>();
		HUD_EndScoreScript = HUDPanel_EndScore.GetComponent<HUD_EndScore>();
		HUD_MessagingScript = HUDPanel_Messaging.GetComponent<HUD_Messaging>();
	}
	
	void Start()
	{
		OptionsScreenObj.SetActive(false);
		showPanel(HUDPanel_EndScore, false);
		showPanel(HUDPanel_Pause, true);
		showPanel(HUDPanel_PlayerStats, true);
	}
	
	public void showPanel(GameObject panel, bool show)
	{
		panel.SetActive(show);
	}
	
	public void LoadShell()
	{
		// Kept alive across the load; the shell closes the loading screen and destroys it.
		DontDestroyOnLoad(gameObject);
		Application.LoadLevel("Shell");
	}
}
