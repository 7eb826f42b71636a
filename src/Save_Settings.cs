using UnityEngine;

/// <summary>
/// Persists mute settings and clears a mode's saved progress from the shell menu.
/// </summary>
public class Save_Settings : MonoBehaviour
{
	//REFERENCE TO GAME MANAGER OBJECT + SCRIPT
	[HideInInspector] public GameObject ShellManagerObj;
	[HideInInspector] public ShellManager SMScript;

	
	private void Awake()
	{
		//RETRIEVE REFERENCE TO GAME MANAGER OBJECT + SCRIPT
		ShellManagerObj = gameObject;
		SMScript	   = ShellManagerObj.GetComponent<ShellManager>();
	}
	
	/// <summary>
	/// Booleans are stored as 1 or 0, which SoundManager.convertIntToBool reads back.
	/// </summary>
	public int convertBoolToInt(bool boolSent) //CONVERT BOOLEAN VALUES TO INTEGERS
	{
		int retInt = 0;
		
		if(boolSent == true)
		{
			retInt = 1;
		}
		
		return retInt;
	}
	
	public void SaveSettings() //SAVE CURRENT SETTINGS
	{
		//SOUNDS & MUSIC
		PlayerPrefs.SetInt("Sound_Music", convertBoolToInt(SMScript.SoundScript.MuteMusic));
		PlayerPrefs.SetInt("Sound_FX", convertBoolToInt(SMScript.SoundScript.MuteAllFX));
	}

	/// <summary>
	/// Uses the mode picked on the menu, so GameSet must be set before this is called.
	/// </summary>
	public void ResetGame()
	{
		switch(SMScript.GameSet)
		{
			case GameManager.GameType.Survival:
				//GET PLAYER PREFS FOR CURRENT GAME MODE
				PlayerPrefs.DeleteKey("Sur_PlayerLevel");
				PlayerPrefs.DeleteKey("Sur_CurrentGameScore");
				
				break;
			case GameManager.GameType.Timed:
				//GET PLAYER PREFS FOR CURRENT GAME MODE
				PlayerPrefs.DeleteKey("Tim_PlayerLevel");
				PlayerPrefs.DeleteKey("Tim_CurrentGameScore");
				
				break;
			case GameManager.GameType.Zen:
				//GET PLAYER PREFS FOR CURRENT GAME MODE
				PlayerPrefs.DeleteKey("Zen_PlayerLevel");
				PlayerPrefs.DeleteKey("Zen_CurrentGameScore");
				
				break;
		}
	}
}
