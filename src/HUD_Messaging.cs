/*
 * Shows short animated pop-ups over the game for heart and star power events. Start hides both
 * pop-ups. PopUp, called with "Hearts" or "StarPower", reactivates and animates one of them; any
 * other name does nothing.
 */
using UnityEngine;

public class HUD_Messaging : MonoBehaviour
{
	[HideInInspector]
	public HUDManager HudScript;
	
	public GameObject HudManagerObj;
	
	public GameObject HeartsObj;
	public UILabel HeartsNumText;
	public ParticleSystem HeartDustFX;
	
	public GameObject StarPowerObj;
	public UILabel StarPowerNumText;
	public ParticleSystem StarPowerBurstFX;
	
	
	void Awake()
	{
		HudScript = HudManagerObj.GetComponent<HUDManager>();
	}
	
	void Start()
	{
		if (HeartsObj.activeSelf == true)
		{
			HeartsObj.SetActive(false);
		}
		
		if (StarPowerObj.activeSelf == true)
		{
			StarPowerObj.SetActive(false);
		}
	}
	
	public void PopUp(string ObjectSent)
	{
		switch (ObjectSent)
		{
		case "Hearts":
			HeartsObj.SetActive(true);
			HeartsObj.animation.Play("HUDMessaging_Heart");
			HeartDustFX.Play();
			break;
		case "StarPower":
			// No pop-up is shown at 8x, the value AchievementCheck treats as the maximum
			// multiplier.
			if (HudScript.GMScript.PlayerStarPower < 8)
			{
				StarPowerObj.SetActive(true);
				StarPowerNumText.text = HudScript.GMScript.PlayerStarPower.ToString() + "x";
				StarPowerObj.animation.Play("HUDMessaging_StarPower");
				StarPowerBurstFX.Play();
			}
			break;
		}
	}
}
