/*
 * Shows the saved best score and best level for the survival, timed and zen modes, and opens the
 * matching leaderboards. Start finds the parent UI_Options and fills the six labels through
 * setUpHighScores. UI_Options calls setUpHighScores again after clearing the scores. Scores are
 * formatted with thousands separators by convertNumber. A missing score shows "0" and a missing
 * level shows "-". Leaderboards are opened by mode name through GameService.
 */
using UnityEngine;

public class UI_Options_Scores : MonoBehaviour {
	
	public GameObject OptionsParentObj;
	
	public UILabel SurHighScoreLbl;
	public UILabel SurLevelLbl;
	public UILabel TimHighScoreLbl;
	public UILabel TimLevelLbl;
	public UILabel ZenHighScoreLbl;
	public UILabel ZenLevelLbl;
	
	[HideInInspector]
	public UI_Options OptionsScript;

	void Start () {
		OptionsScript = OptionsParentObj.GetComponent<UI_Options>();
		setUpHighScores();
	}
	
	public void setUpHighScores() {
		
		if(PlayerPrefs.HasKey("Sur_HighScore")){
			SurHighScoreLbl.text = convertNumber(PlayerPrefs.GetInt("Sur_HighScore"));
		} else {
			SurHighScoreLbl.text = "0";
		}
		
		if(PlayerPrefs.HasKey("Sur_HighLevel")){
			SurLevelLbl.text = PlayerPrefs.GetInt("Sur_HighLevel").ToString();
		} else {
			SurLevelLbl.text = "-";
		}
		
		if(PlayerPrefs.HasKey("Tim_HighScore")){
			TimHighScoreLbl.text = convertNumber(PlayerPrefs.GetInt("Tim_HighScore"));
		} else {
			TimHighScoreLbl.text = "0";
		}
		
		if(PlayerPrefs.HasKey("Tim_HighLevel")){
			TimLevelLbl.text = PlayerPrefs.GetInt("Tim_HighLevel").ToString();
		} else {
			TimLevelLbl.text = "-";
		}
		
		if(PlayerPrefs.HasKey("Zen_HighScore")){
			ZenHighScoreLbl.text = convertNumber(PlayerPrefs.GetInt("Zen_HighScore"));
		} else {
			ZenHighScoreLbl.text = "0";
		}
		
		if(PlayerPrefs.HasKey("Zen_Level")){
			ZenLevelLbl.text = PlayerPrefs.GetInt("Zen_Level").ToString();
		} else {
			ZenLevelLbl.text = "-";
		}
	}
	
	/// <summary>
	/// Builds the number group by group, from millions down to units, zero-padding each group after
	/// the first to three digits.
	/// </summary>
	public string convertNumber(int numSent) {
		string OutCome = string.Empty;
		
		int millionNum = 0;
		int thousandNum = 0;
		int unitNum = 0;
		
		// Integer division already drops the fraction for non-negative input. For example, 1002345
		// gives millionNum 1 and OutCome "1,".
		if(Mathf.FloorToInt(numSent/1000000) > 0) {
			millionNum = Mathf.FloorToInt(numSent/1000000);
		}
		
		if(millionNum != 0) {
			OutCome = millionNum.ToString() + ",";	
		}
		
		// Removes the millions; 1002345 leaves 2345.
		numSent = numSent - (millionNum*1000000);
		
		if(Mathf.FloorToInt(numSent/1000) > 0) {
			thousandNum = Mathf.FloorToInt(numSent/1000);
		}
		
		// The thousands group is written when it or a millions group is present. After millions it
		// is padded, so 2 becomes "002", which gives "1,002,".
		if(thousandNum != 0 || millionNum != 0) {
			if(millionNum != 0 && thousandNum < 100) {
				OutCome += "0";
			}
			
			if(millionNum != 0 && thousandNum < 10) {
				OutCome += "0";
			}
			
			OutCome += thousandNum.ToString() + ",";	
		}
		
		// The units are what remains: 2345 minus 2000 leaves 345, for a result of "1,002,345".
		unitNum = numSent - (thousandNum*1000);
		
		// Pads the units to three digits; for example, 45020 gives thousands "45," and units
		// "020", so "45,020".
		if(unitNum < 100) {
			OutCome += "0";
		}
		
		if(unitNum < 10) {
			OutCome += "0";
		}
		
		OutCome += unitNum.ToString();
		
		return OutCome;
	}
	
	public void btnScoreSurvival() {
		ShowSelectedLeaderboard("SURVIVAL");
	}
	
	public void btnScoreTimed() {
		ShowSelectedLeaderboard("TIMED");
	}
	
	public void btnScoreZen() {
		ShowSelectedLeaderboard("ZEN");
	}
	
	/// <summary>
	/// Every score button goes through this one method, passing its mode name as the leaderboard
	/// id.
	/// </summary>
	private void ShowSelectedLeaderboard(string leaderboardName)
	{
		GameService.Inst.GameServiceManager.Leaderboard.ShowLeaderBoard(leaderboardName);
	}
}
