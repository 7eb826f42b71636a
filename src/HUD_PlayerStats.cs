/*
 * Keeps the in-game stats bar current. Update rewrites the level, points, star multiplier and
 * slider every frame from GMScript, plus the hearts in Survival or the timer in Timed. It raises a
 * one-time warning when hearts drop below 3 or fewer than 10 seconds remain. setUpPlayerStats
 * picks which rows appear for the mode, and deactivateWarning re-arms the warning.
 */
using UnityEngine;

public class HUD_PlayerStats : MonoBehaviour
{
	[HideInInspector]
	public HUDManager HudScript;
	
	public GameObject HudManagerObj;
	public GameObject Level;
	public UILabel LevelLbl;
	
	public GameObject Points;
	public UILabel PointsLbl;
	
	public GameObject StarPower;
	public UILabel StarLbl;
	public UISlider StarSlider;
	public ParticleSystem StarBurstFX;
	
	public GameObject Hearts;
	public UILabel HeartsLbl;
	
	public GameObject Timer;
	public UILabel TimerLbl;
	
	public GameObject WarningObj;
	/// <summary>
	/// Latch set by activateWarning; while it is true, Update does not restart the warning
	/// animations each frame.
	/// </summary>
	[HideInInspector]
	public bool ShowWarning;
	
	
	void Awake()
	{
		HudScript = HudManagerObj.GetComponent<HUDManager>();
	}
	
	void Update()
	{
		//Update Level Display
		LevelLbl.text = HudScript.GMScript.PlayerLevel.ToString();
		// Shows the banked score plus the current level's score, so the points rise live during
		// play.
		PointsLbl.text = convertNumber(HudScript.GMScript.PlayerScore + HudScript.GMScript.GameBaseScript.LevelScore);
		
		if (HudScript.GMScript.PlayerStarPower > 1)
		{
			StarLbl.text = HudScript.GMScript.PlayerStarPower.ToString() + "x";
		}
		else
		{
			StarLbl.text = "0";
		}
		
		if (HudScript.GMScript.StarPowerTimer > 0f)
		{
			// The fraction of star power time remaining, from 0 to 1. The guard skips the division
			// when the timer is zero or below.
			StarSlider.value = HudScript.GMScript.StarPowerTimer/HudScript.GMScript.StarPowerLasts;
		}
		else
		{
			StarSlider.value = 0f;
		}
		
		if (HudScript.GMScript.GameSetType == GameManager.GameType.Survival)
		{
			HeartsLbl.text = HudScript.GMScript.PlayerHearts.ToString();
			
			if ((HudScript.GMScript.PlayerHearts < 3) && (ShowWarning == false))
			{
				Hearts.animation.Play("PlayerStats_Hearts_Warning");
				activateWarning();
			}
		}
		
		if (HudScript.GMScript.GameSetType == GameManager.GameType.Timed)
		{
			TimerLbl.text = convertTime(Mathf.RoundToInt(HudScript.GMScript.PlayerTime));
			
			if ((HudScript.GMScript.PlayerTime < 10f) && (ShowWarning == false))
			{
				Timer.animation.Play("PlayerStats_Timer_Warning");
				activateWarning();
			}
		}
		
		
	}
	
	public void activateWarning()
	{
		ShowWarning = true;
		WarningObj.SetActive(true);
		WarningObj.animation.Play("Warning_Intro");
	}
	
	public void deactivateWarning()
	{
		ShowWarning = false;
		WarningObj.SetActive(false);
	}
	
	/// <summary>
	/// Formats whole seconds as m:ss: 125 gives 2:05 and 45 gives 0:45. Minutes have no upper
	/// limit, so 3600 gives 60:00.
	/// </summary>
	public string convertTime(int seconds)
	{
		string TimeReturned = "0:00";
		int minutes = 0;
		
		if (seconds > 59)
		{
			minutes = Mathf.FloorToInt(seconds/60);
			seconds = Mathf.RoundToInt(seconds%60);
		}
		
		TimeReturned = minutes.ToString() + ":";
		if (seconds < 10)
		{
			TimeReturned += "0" + seconds.ToString();
		}
		else
		{
			TimeReturned += seconds.ToString();
		}
		
		return TimeReturned;
	}
	
	public void setUpPlayerStats()
	{
		Level.SetActive(true);
		Points.SetActive(true);
		StarPower.SetActive(true);
		
		WarningObj.SetActive(false);
		
		Hearts.SetActive(false);
		Timer.SetActive(false);
		
		switch (HudScript.GMScript.GameSetType)
		{
		case GameManager.GameType.Survival:
			Hearts.SetActive(true);
			break;
		case GameManager.GameType.Timed:
			Timer.SetActive(true);
			break;
		}
		
		updateHud();
	}
	
	public void updateHud()
	{
		LevelLbl.text = HudScript.GMScript.PlayerLevel.ToString();
	}
	
	/// <summary>
	/// Uses the same grouping as HUD_EndScore.convertNumber, so 1234056 gives "1,234,056".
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
		
		numSent -= Mil * 1000000;
		
		if (Mathf.FloorToInt(numSent / 1000) > 0)
		{
			Thou = Mathf.FloorToInt(numSent / 1000);
		}
		
		if (Thou != 0 || Mil != 0)
		{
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
}
