/*
 * Drives the end-of-level score screen in two stages. setupEndLevel fills in the level breakdown
 * and starts animateScore, which computes the level total, writes it to GMScript.PlayerScore,
 * increments PlayerLevel and saves before any counting animation plays. btnNextScreen may show an
 * ad and then runs showTotalScore, which checks achievements and counts the running total up from
 * PrevScore. From there, btnNextLevel returns to play through gotoNextLevel, and exitGameBtn
 * either asks for confirmation after a win or loads away. All game data is read through
 * HudScript.GMScript, which is resolved once in Awake.
 */
using UnityEngine;
using System.Collections;
using System;

public class HUD_EndScore : MonoBehaviour
{
	/// <summary>
	/// Filled in Awake from HudManagerObj, so that object must carry a HUDManager component.
	/// </summary>
	[HideInInspector]
	public HUDManager HudScript;
	
	//Sent Properties
	public GameObject HudManagerObj;
	public GameObject BackgroundObj;
	
	//Level GameObj Properties
	public GameObject LevelScoreObj;
  public UILabel Level_Text;
	public UILabel Points_Num;
	
	public UILabel Hearts_Num;
	public UILabel Hearts_Notes;
	
	public UILabel Time_Num;
	public UILabel Time_Notes;
	
	public UILabel Star_Num;
	
	public UILabel PlusIcon_Text;
	public UILabel Total_Text;
	public UILabel PrevScore_Text;
	public UILabel LevelScore_Text;
	
	public ParticleSystem LevelScoreFX;
	/// <summary>
	/// Index 0 is used for a win and index 1 for a loss, so this array and LevelScoreBGs each need
	/// at least two entries.
	/// </summary>
	public Color[] LevelScoreColors;
	public GameObject[] LevelScoreBGs;
	
	
	//FinalScore GameObj Properties
	public GameObject FinalScoreObj;
	public UILabel FinalScore_Text;
  public ParticleSystem FinalScoreFX;
	
	public UILabel FinalMsgText;
	/// <summary>
	/// One entry is picked at random for the win message, so the array needs at least one entry.
	/// </summary>
	public string[] FinalMsgStrings;
	/// <summary>
	/// Index 0 colours the win message and index 1 colours the "GAME OVER" message.
	/// </summary>
	public Color[] FinalMsgTextClr;
	
	public GameObject FinalBG_Good;
	public ParticleSystem[] FinalBGFX;
	public GameObject FinalBG_Bad;
	public GameObject FinalHighscoreObj;
	
	//Options
	public GameObject NextLvlButton;
	
	/// <summary>
	/// Start overwrites this, so the value set in the Inspector does not last.
	/// </summary>
	public bool ShowAds = true;
	
	void Awake()
	{
		HudScript = HudManagerObj.GetComponent<HUDManager>();
	}
	
	void Start()
	{
		// Set back to true first, so only the store purchase check decides whether ads appear.
		ShowAds = true;
		if (GameService.Inst.GameServiceManager.Store.HasPurchased("Remove_Ads")) {
			ShowAds = false;
		}
	}
	
	/// <summary>
	/// Unlocks level, multiplier and score achievements. It runs from showTotalScore after
	/// animateScore has already incremented PlayerLevel and set PlayerScore, so the level tests
	/// compare against the next level number and the score tests see the new total.
	/// </summary>
	void AchievementCheck()
	{
		switch (HudScript.GMScript.GameSetType)
		{
    case GameManager.GameType.Survival:
      if (HudScript.GMScript.PlayerLevel == 5) {
        GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Survival_Level_5");
      }
      if (HudScript.GMScript.PlayerLevel == 10) {
        GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Survival_Level_10");
      }
      if (HudScript.GMScript.PlayerLevel == 20) {
        GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Survival_Level_20");
      }
      if (HudScript.GMScript.PlayerLevel == 30) {
        GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Survival_Level_30");
      }
      break;
    case GameManager.GameType.Timed:
      if (HudScript.GMScript.PlayerLevel == 5) {
        GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Timed_Level_5");
      }
      if (HudScript.GMScript.PlayerLevel == 10) {
        GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Timed_Level_10");
      }
      if (HudScript.GMScript.PlayerLevel == 20) {
        GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Timed_Level_20");
      }
      if (HudScript.GMScript.PlayerLevel == 30) {
        GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Timed_Level_30");
      }
      break;
    case GameManager.GameType.Zen:
      if (HudScript.GMScript.PlayerLevel == 5) {
        GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Zen_Level_5");
      }
      if (HudScript.GMScript.PlayerLevel == 10) {
        GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Zen_Level_10");
      }
      if (HudScript.GMScript.PlayerLevel == 20) {
        GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Zen_Level_20");
      }
      if (HudScript.GMScript.PlayerLevel == 30) {
        GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Zen_Level_30");
      }
      if (HudScript.GMScript.PlayerLevel == 50) {
        GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Zen_Level_50");
      }
      if (HudScript.GMScript.PlayerLevel == 100) {
        GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Zen_Level_100");
      }
      break;
    }

    // Exact match on 8, the same cap HUD_Messaging uses for its star power pop-up.
    if (HudScript.GMScript.PlayerStarPower == 8) {
      GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Maximum_Multiplier");
    }
    // The two thresholds are checked independently, so a total of 2,000,000 or more unlocks both
    // in one call.
    if (HudScript.GMScript.PlayerScore >= 1000000) {
      GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Made_My_First_Million");
    }
    if (HudScript.GMScript.PlayerScore >= 2000000) {
      GameService.Inst.GameServiceManager.Achievements.UnlockAchievement("Double_My_Million");
    }
	}
	
	/// <summary>
	/// Entry point for the end screen. It resets which sub-panels are shown, fills the level
	/// breakdown from GMScript and ends by starting animateScore. It must run once per finished
	/// level, because animateScore advances PlayerLevel and PlayerScore.
	/// </summary>
	public void setupEndLevel()
	{
		BackgroundObj.animation.Play("EndScore_Background_In");
		
		LevelScoreObj.SetActive(true);
		LevelScoreObj.animation.Play("EndScore_Level_In");
		
		FinalScoreObj.SetActive(false);
		FinalHighscoreObj.SetActive(false);
		NextLvlButton.SetActive(true);
		
		// Only Win and Lose change the colour and background; any other state keeps what the
		// previous end screen set.
		if (HudScript.GMScript.PlayerState == GameManager.GameState.Win)
		{
			PrevScore_Text.color = LevelScoreColors[0];
			LevelScoreBGs[0].SetActive(true);
			LevelScoreBGs[1].SetActive(false);
		}
		else if (HudScript.GMScript.PlayerState == GameManager.GameState.Lose)
		{
			PrevScore_Text.color = LevelScoreColors[1];
			LevelScoreBGs[1].SetActive(true);
			LevelScoreBGs[0].SetActive(false);
		}
		
		Level_Text.text = "LEVEL  " + HudScript.GMScript.PlayerLevel.ToString();
		Points_Num.text = HudScript.GMScript.GameBaseScript.LevelScore.ToString();
		Star_Num.text = HudScript.GMScript.PlayerStarPower.ToString() + "x";
		
		// The hearts and time rows are toggled through their labels' parent objects. Zen hides
		// both rows because its score has no bonus term.
		if (HudScript.GMScript.GameSetType == GameManager.GameType.Survival)
		{
			Hearts_Num.gameObject.transform.parent.gameObject.SetActive(true);
			Time_Num.gameObject.transform.parent.gameObject.SetActive(false);
			
			Hearts_Num.text = HudScript.GMScript.PlayerHearts.ToString();
			Hearts_Notes.text = "(  x" + HudScript.GMScript.GameBaseScript.HeartWorth.ToString() + " )";
		}
		else if (HudScript.GMScript.GameSetType == GameManager.GameType.Timed)
		{
			Hearts_Num.gameObject.transform.parent.gameObject.SetActive(false);
			Time_Num.gameObject.transform.parent.gameObject.SetActive(true);
			
			Time_Num.text = Mathf.RoundToInt(HudScript.GMScript.PlayerTime).ToString();
			Time_Notes.text = "SEC.   (  x" + HudScript.GMScript.GameBaseScript.SecondsWorth.ToString() + " )";
		}
		else
		{
			Hearts_Num.gameObject.transform.parent.gameObject.SetActive(false);
			Time_Num.gameObject.transform.parent.gameObject.SetActive(false);
		}
		
		// A non-zero PrevScore means earlier levels were banked, so the breakdown shows "previous
		// +" instead of the plain total label.
		if (HudScript.GMScript.GameBaseScript.PrevScore != 0)
		{
			Total_Text.gameObject.SetActive(false);
			PrevScore_Text.text = convertNumber(HudScript.GMScript.GameBaseScript.PrevScore);
			PlusIcon_Text.text = "+";
		}
		else
		{
			Total_Text.gameObject.SetActive(true);
			PrevScore_Text.text = string.Empty;
			PlusIcon_Text.text = string.Empty;
		}
		
		LevelScore_Text.text = "0";
		StartCoroutine(animateScore());
	}
	
	/// <summary>
	/// Computes the level's final score and decides whether it beats the stored high score for the
	/// mode, then writes the result and saves before animating. Survival example: LevelScore 500, 3
	/// hearts, HeartWorth 100 and star power 2 give (500 + 300) × 2 = 1600.
	/// </summary>
	public IEnumerator animateScore()
	{
		int FinalLvlScore = 0;
		bool NewHighScore = false;
		
		switch (HudScript.GMScript.GameSetType)
		{
		case GameManager.GameType.Survival:
			FinalLvlScore = Mathf.RoundToInt((HudScript.GMScript.GameBaseScript.LevelScore + HudScript.GMScript.PlayerHearts * HudScript.GMScript.GameBaseScript.HeartWorth) * HudScript.GMScript.PlayerStarPower);
			
			// When no key exists, no high score was ever stored, and that counts as a new one. The
			// comparison uses the running total PrevScore + FinalLvlScore, not the level score
			// alone.
			if (PlayerPrefs.HasKey("Sur_HighScore"))
			{
				if (PlayerPrefs.GetInt("Sur_HighScore") < HudScript.GMScript.GameBaseScript.PrevScore + FinalLvlScore)
				{
					NewHighScore = true;
				}
			}
			else
			{
				NewHighScore = true;
			}
			
			break;
		case GameManager.GameType.Timed:
			// Time left is rounded to whole seconds before it is weighted, which matches the
			// rounded figure shown in Time_Num.
			FinalLvlScore = Mathf.RoundToInt((HudScript.GMScript.GameBaseScript.LevelScore + Mathf.RoundToInt(HudScript.GMScript.PlayerTime) * HudScript.GMScript.GameBaseScript.SecondsWorth) * HudScript.GMScript.PlayerStarPower);
			
			if (PlayerPrefs.HasKey("Tim_HighScore"))
			{
				if (PlayerPrefs.GetInt("Tim_HighScore") < HudScript.GMScript.GameBaseScript.PrevScore + FinalLvlScore)
				{
					NewHighScore = true;
				}
			}
			else
			{
				NewHighScore = true;
			}
			
			break;
		case GameManager.GameType.Zen:
			FinalLvlScore = Mathf.RoundToInt(HudScript.GMScript.GameBaseScript.LevelScore * HudScript.GMScript.PlayerStarPower);
			
			if (PlayerPrefs.HasKey("Zen_HighScore"))
			{
				if (PlayerPrefs.GetInt("Zen_HighScore") < HudScript.GMScript.GameBaseScript.PrevScore + FinalLvlScore)
				{
					NewHighScore = true;
				}
			}
			else
			{
				NewHighScore = true;
			}
			
			break;
		}
		
		// Written here, before any animation, so showTotalScore and btnNextScreen read the updated
		// PlayerScore and the already incremented PlayerLevel.
		HudScript.GMScript.PlayerScore = HudScript.GMScript.GameBaseScript.PrevScore + FinalLvlScore;
		HudScript.GMScript.PlayerLevel++;
		HudScript.SaveScript.SaveGameState();
		
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(countNum(LevelScore_Text, FinalLvlScore, true));
		
		yield return new WaitForSeconds(0.9f);
		// The bounce, sound and particles run only if the intro animation has finished by this
		// point, 1.1 seconds after the coroutine began.
		if (LevelScoreObj.animation.isPlaying == false)
		{
			LevelScoreObj.animation.Play("EndScore_Level_ScoreBounce");
			HudScript.GMScript.SoundScript.TileSoundObj.transform.Find ("Tile_Correct").gameObject.audio.Play();
			yield return new WaitForSeconds(0.1f);
			LevelScoreFX.Play();
		}
		
		if (NewHighScore == true)
		{
			FinalHighscoreObj.SetActive(true);
		}
	}
	
	/// <summary>
	/// Formats a non-negative integer in comma-separated groups of three. For 1234056, Mil is 1,
	/// Thou is 234 and Hund is 56, which is padded to "056", giving "1,234,056"; 5007 gives
	/// "5,007". The last group is always padded to three digits, so 42 gives "042".
	/// </summary>
	public string convertNumber(int numSent)
	{
		string numReturned = string.Empty;
		int Mil = 0;
		int Thou = 0;
		int Hund = 0;
		
		if (Mathf.FloorToInt(numSent / 1000000) > 0)
		{
			Mil = Mathf.FloorToInt(numSent / 1000000);
		}
		
		if (Mil != 0)
		{
			numReturned = Mil.ToString() + ",";
		}
		
		// Integer division already floors, so Mil * 1000000 removes exactly the millions before
		// the thousands are taken.
		numSent -= Mil * 1000000;
		
		if (Mathf.FloorToInt(numSent / 1000) > 0)
		{
			Thou = Mathf.FloorToInt(numSent / 1000);
		}
		
		if (Thou != 0 || Mil != 0)
		{
			// The thousands group is zero-padded only when a millions group comes before it, so
			// 1005000 becomes "1,005,000" and not "1,5,000".
			if (Mil != 0 && Thou < 100) { numReturned += "0"; }
			if (Mil != 0 && Thou < 10) { numReturned += "0"; }
			
			numReturned += Thou.ToString() + ",";
		}
		Hund = numSent - Thou * 1000;
		if (Hund < 100) { numReturned += "0"; }
		if (Hund < 10) { numReturned += "0"; }
		
		numReturned += Hund.ToString();
		
		return numReturned;
	}
	
	/// <summary>
	/// May show an ad before the total score. animateScore has already incremented PlayerLevel, so
	/// PlayerLevel - 1 is the level just finished. Up to level 10, an ad shows on multiples of 3
	/// (3, 6, 9). Above 10, it shows on even levels (12, 14, …). In both cases an ad must be ready.
	/// </summary>
	public void btnNextScreen()
	{   
		if (ShowAds)
		{
			if ((HudScript.GMScript.PlayerLevel - 1 < 11) &&
				((HudScript.GMScript.PlayerLevel - 1) % 3 == 0) &&
				UnityEngine.Advertisements.Advertisement.IsReady())
			{
				UnityEngine.Advertisements.Advertisement.Show();
			}
			else if (((HudScript.GMScript.PlayerLevel - 1 > 10) &&
				((HudScript.GMScript.PlayerLevel - 1) % 2 == 0)) &&
				UnityEngine.Advertisements.Advertisement.IsReady())
			{
				UnityEngine.Advertisements.Advertisement.Show();
			}
		}
		
		StartCoroutine("showTotalScore");
	}
	
	/// <summary>
	/// Second stage of the screen. It slides the level panel out, runs AchievementCheck and counts
	/// FinalScore_Text up from PrevScore to PlayerScore. After a win, it then loops the background
	/// particle effects for as long as the end-score panel stays active. After a loss, it shows
	/// "GAME OVER" and hides the next-level button.
	/// </summary>
	public IEnumerator showTotalScore()
	{
		LevelScoreObj.animation.Play("EndScore_Level_Out");
		
		yield return new WaitForSeconds(0.15f);
		
		AchievementCheck();
				
		FinalScoreObj.SetActive(true);
		FinalScore_Text.text = HudScript.GMScript.GameBaseScript.PrevScore.ToString();
		FinalScoreObj.animation.Play("EndScore_Final_In");
		
		yield return new WaitForSeconds(0.2f);
		
		// Recovers the level score as the committed total minus PrevScore; countNum adds it back
		// onto that starting value.
		int FinalLvlScore = HudScript.GMScript.PlayerScore - HudScript.GMScript.GameBaseScript.PrevScore;
		StartCoroutine(countNum(FinalScore_Text, FinalLvlScore, true));
		
		if (HudScript.GMScript.PlayerState == GameManager.GameState.Win)
		{
				// The integer overload of Random.Range excludes its upper bound, so the index
				// stays inside the array.
				FinalMsgText.text = FinalMsgStrings[Mathf.RoundToInt(UnityEngine.Random.Range(0, FinalMsgStrings.Length))];
				FinalMsgText.color = FinalMsgTextClr[0];
				FinalBG_Good.SetActive(true);
				FinalBG_Bad.SetActive(false);
				
				yield return new WaitForSeconds(1.0f);
				FinalScoreObj.animation.Play("EndScore_Final_ScoreBounce");
				FinalScoreFX.Play();
				HudScript.GMScript.SoundScript.TileSoundObj.transform.Find ("Tile_Correct").gameObject.audio.Play();
				
				
				// Plays each effect in turn, 0.25 seconds apart, until the end-score panel is
				// hidden, for example by gotoNextLevel.
				while ((HudScript.HUDPanel_EndScore.activeSelf == true) && (FinalBGFX != null))
				{
					foreach (ParticleSystem nextFX in FinalBGFX)
					{
						nextFX.Play();
						yield return new WaitForSeconds(0.25f);
					}
				}
		}
		else if (HudScript.GMScript.PlayerState == GameManager.GameState.Lose)
		{
				FinalMsgText.text = "GAME OVER";
				FinalMsgText.color = FinalMsgTextClr[1];
				NextLvlButton.SetActive(false);
				FinalBG_Bad.SetActive(true);
				FinalBG_Good.SetActive(false);
		}
	}
	
	/// <summary>
	/// Animates a number on a label. With dir true, it interpolates over about one second of frame
	/// time and formats each value with convertNumber. FinalScore_Text counts from PlayerScore -
	/// numSent up to PlayerScore; any other label counts from 0 to numSent. With dir false, it
	/// counts down from numSent in steps of AddUpNum, in plain digits, until the value drops below
	/// zero.
	/// </summary>
	public IEnumerator countNum(UILabel textSent, int numSent, bool dir)
	{
		int AddUpNum = 100;
		int newInt = 0;
		
		if (dir == true)
		{
			if (textSent == FinalScore_Text)
			{
				newInt = HudScript.GMScript.PlayerScore - numSent;
				numSent = HudScript.GMScript.PlayerScore;
			}
			else
			{
				newInt = 0;
			}
			
			float i = 0f;
			int nextNum = newInt;
			while (i <= 1f)
			{
				// The label is written before nextNum advances, so each frame shows the previous
				// step; the assignment after the loop sets the exact final value.
				textSent.text = convertNumber(nextNum);
				nextNum = Mathf.RoundToInt(Mathf.Lerp(newInt, numSent, i));
				
				// Dividing delta time by one second makes i reach 1 after about one second,
				// whatever the frame rate.
				i += Time.deltaTime / 1f;
				
				yield return new WaitForSeconds(0.01f);
			}
			textSent.text = convertNumber(numSent);
		}
		else
		{
			newInt = numSent;
			while (newInt >= 0)
			{
				textSent.text = newInt.ToString();
				newInt -= AddUpNum;
				
				yield return new WaitForSeconds(0.01f);
			}
		}
		
	}
	
	public void btnNextLevel()
	{
		StartCoroutine("gotoNextLevel");
	}
	
	/// <summary>
	/// Waits for both closing animations to finish, so the next level is set up only after the end
	/// screen has left the view.
	/// </summary>
	public IEnumerator gotoNextLevel()
	{
		FinalScoreObj.animation.Play("EndScore_Final_Out");
		BackgroundObj.animation.Play("EndScore_Background_Out");
		
		while ((FinalScoreObj.animation.IsPlaying("EndScore_Final_Out") == true) || 
			(BackgroundObj.animation.IsPlaying("EndScore_Background_Out") == true))
		{
			yield return new WaitForSeconds(0.01f);
		}
		HudScript.GMScript.GameBaseScript.nextLevel();
		HudScript.showPanel(HudScript.HUDPanel_EndScore, false);	
		
		HudScript.showPanel(HudScript.HUDPanel_Pause, true);	
		HudScript.HUD_PauseScript.BtnPauseObj.SetActive(true);
		HudScript.showPanel(HudScript.HUDPanel_PlayerStats, true);	
		// Clears the warning latch, so HUD_PlayerStats can raise the warning again when hearts or
		// time run low in the new level.
		HudScript.HUD_PS_Script.deactivateWarning();
	}
	
	/// <summary>
	/// After a win, this reuses the pause panel's confirm dialog instead of leaving at once.
	/// HUD_Pause.cancelExit reopens the pause menu only in the Active state, so cancelling here
	/// just closes the dialog. After a loss, the save is reset through SaveScript before loading;
	/// any other state loads directly.
	/// </summary>
	public void exitGameBtn()
	{
		if (HudScript.GMScript.PlayerState == GameManager.GameState.Win)
		{
			HudScript.showPanel(HudScript.HUDPanel_Pause, true);	
			HudScript.HUD_PauseScript.BtnPauseObj.SetActive(false);
			
			HudScript.HUD_PauseScript.PauseMenu.SetActive(false);
			HudScript.HUD_PauseScript.ConfirmMessage.SetActive(true);
			HudScript.HUD_PauseScript.ConfirmMessage.transform.localPosition = new Vector3(0,0,0);
			HudScript.HUD_PauseScript.ConfirmMessage.animation.Play("Pause_ConfirmMsg_In");
		}
		else
		{
			if (HudScript.GMScript.PlayerState == GameManager.GameState.Lose)
			{
				HudScript.SaveScript.ResetGameState();
			}
			StartCoroutine(HudScript.LoadingScript.startLoading());
		}
	}
}
