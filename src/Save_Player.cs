using UnityEngine;

public class Save_Player : MonoBehaviour
{
	public bool ShowDebugUI;
	
	//REFERENCE TO GAME MANAGER OBJECT + SCRIPT
	[HideInInspector] public GameManager GMScript;
	[HideInInspector] public GameObject GameManagerObj;
	
	private void OnGUI()
	{
		if(ShowDebugUI == true)
		{
			if(GUI.Button(new Rect(5,Screen.height-25,90,20), "Delete Prefs"))
			{
				PlayerPrefs.DeleteAll();
			}
		}
	}
	
	private void Awake()
	{
		//RETRIEVE REFERENCE TO GAME MANAGER OBJECT + SCRIPT
		GameManagerObj = gameObject;
		GMScript	   = GameManagerObj.GetComponent<GameManager>();
	}
	
	/// <summary>
	/// Writes the current level and score for the active mode, then updates that mode's bests.
	/// </summary>
	public void SaveGameState() //SAVE CURRENT GAME STATE AND PLAYERS PROGESS
	{
		switch(GMScript.GameSetType)
        	{
			case GameManager.GameType.Survival:
				//SET PLAYER PREFS FOR CURRENT GAME MODE
				PlayerPrefs.SetInt("Sur_PlayerLevel", GMScript.PlayerLevel);
				PlayerPrefs.SetInt("Sur_CurrentGameScore", GMScript.PlayerScore);
				
				//CHECK HIGH SCORE
				CheckHighScore("Sur_HighScore", GMScript.PlayerScore);
				// The best level stored is one below the current level, taken as the last level
				// finished; relaxed mode stores the current level as is.
				CheckHighScore("Sur_HighLevel", (GMScript.PlayerLevel - 1));
				
				break;
			case GameManager.GameType.Timed:
				//SET PLAYER PREFS FOR CURRENT GAME MODE
				PlayerPrefs.SetInt("Tim_PlayerLevel", GMScript.PlayerLevel);
				PlayerPrefs.SetInt("Tim_CurrentGameScore", GMScript.PlayerScore);
				
				//CHECK HIGH SCORE
				CheckHighScore("Tim_HighScore", GMScript.PlayerScore);
           			CheckHighScore("Tim_HighLevel", (GMScript.PlayerLevel - 1));
				   
				break;
			case GameManager.GameType.Zen:
				//SET PLAYER PREFS FOR CURRENT GAME MODE
				PlayerPrefs.SetInt("Zen_PlayerLevel", GMScript.PlayerLevel);
				PlayerPrefs.SetInt("Zen_CurrentGameScore", GMScript.PlayerScore);
				
				//CHECK HIGH SCORE
				CheckHighScore("Zen_HighScore", GMScript.PlayerScore);
				CheckHighScore("Zen_Level", GMScript.PlayerLevel);
				break;
		}
				
	}
	
	
	/// <summary>
	/// Loads the saved level and score only when a level key exists for the mode; otherwise the
	/// manager keeps its current values.
	/// </summary>
	public void GetGameState() //RESTORE CURRENT GAME STATE AND PLAYERS PROGESS
	{
		switch(GMScript.GameSetType)
		{
			case GameManager.GameType.Survival:
				//GET PLAYER PREFS FOR CURRENT GAME MODE
				if(PlayerPrefs.HasKey("Sur_PlayerLevel"))
				{
					GMScript.PlayerLevel = PlayerPrefs.GetInt("Sur_PlayerLevel");
					GMScript.PlayerScore = PlayerPrefs.GetInt("Sur_CurrentGameScore");
				}
				
				break;
			case GameManager.GameType.Timed:
				//GET PLAYER PREFS FOR CURRENT GAME MODE
				if(PlayerPrefs.HasKey("Tim_PlayerLevel"))
				{
					GMScript.PlayerLevel = PlayerPrefs.GetInt("Tim_PlayerLevel");
					GMScript.PlayerScore = PlayerPrefs.GetInt("Tim_CurrentGameScore");
				}
				
				break;
			case GameManager.GameType.Zen:
				//GET PLAYER PREFS FOR CURRENT GAME MODE
				if(PlayerPrefs.HasKey("Zen_PlayerLevel"))
				{
					GMScript.PlayerLevel = PlayerPrefs.GetInt("Zen_PlayerLevel");
					GMScript.PlayerScore = PlayerPrefs.GetInt("Zen_CurrentGameScore");
				}
				
				break;
		}
		
		//SET TO LEVEL 1 IF NO LEVEL WAS FOUND
		if(GMScript.PlayerLevel < 1)
		{
			GMScript.PlayerLevel = 1;
		}
	}
	
	/// <summary>
	/// Removes only the in-progress level and score; high scores and levels are kept.
	/// </summary>
	public void ResetGameState() //CLEAR SAVED GAME STATE
	{
		switch(GMScript.GameSetType)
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
	
	// CHECK HIGH SCORE
	public void CheckHighScore(string PrefToCheck, int SentScore)
	{
		bool newHighScore = false;
		if(PlayerPrefs.HasKey(PrefToCheck))
		{
			if(SentScore > PlayerPrefs.GetInt(PrefToCheck))
			{
				PlayerPrefs.SetInt(PrefToCheck, SentScore);
				newHighScore = true;
			}
		}
		else
		{
			PlayerPrefs.SetInt(PrefToCheck, SentScore);
			newHighScore = true;
		}

		// Only score checks post to the leaderboard: a level check passes only if its value
		// happens to equal the current score, e.g. level 5 with score 5.
		if(newHighScore && SentScore == GMScript.PlayerScore)
		{
			switch(GMScript.GameSetType)
			{
			case GameManager.GameType.Survival:
				GameService.Inst.GameServiceManager.Leaderboard.SubmitScore("SURVIVAL", GMScript.PlayerScore);
				break;
			case GameManager.GameType.Timed:
				GameService.Inst.GameServiceManager.Leaderboard.SubmitScore("TIMED", GMScript.PlayerScore);
				break;
			case GameManager.GameType.Zen:
				GameService.Inst.GameServiceManager.Leaderboard.SubmitScore("ZEN", GMScript.PlayerScore);
				break;
			}
		}
	}
}
