using UnityEngine;

/// <summary>
/// Game scene root: the mode, the player's level, score, star power, hearts and clock. Runs the star
/// power timer and, in timed mode, the clock.
/// </summary>
public class GameManager : MonoBehaviour
{
	public enum GameType {Survival, Timed, Zen};
	public enum GameState {Active, Win, Lose};
	
	//MODE USED WHEN THE GAME SCENE STARTS ON ITS OWN
	public GameType GameSetType;
	//SECONDS A MATCH KEEPS STAR POWER RUNNING
	public float StarPowerLasts = 5f;
	public GameObject SoundManagerObj;
	
	[HideInInspector] public int PlayerLevel;
	[HideInInspector] public int PlayerScore;
	[HideInInspector] public int PlayerStarPower = 1;
	[HideInInspector] public int PlayerHearts;
	[HideInInspector] public float PlayerTime;
	[HideInInspector] public GameState PlayerState;
	[HideInInspector] public bool PlayerCanClick;
	[HideInInspector] public float StarPowerTimer;
	
	//SCRIPT REFERENCES
	[HideInInspector] public GameBase GameBaseScript;
	[HideInInspector] public SoundManager SoundScript;
	
	void Awake()
	{
		GameBaseScript = gameObject.GetComponent<GameBase>();
		SoundScript = SoundManagerObj.GetComponent<SoundManager>();
		
		// The shell manager is carried over from the menu only to hand on the chosen mode.
		if (ShellManager.Inst)
		{
			GameSetType = ShellManager.Inst.GameSet;
			Destroy(ShellManager.Inst.gameObject);
		}
	}
	
	void Start()
	{
		//RESUME THIS MODE'S SAVED LEVEL AND SCORE, THEN DEAL THE LEVEL
		gameObject.GetComponent<Save_Player>().GetGameState();
		GameBaseScript.nextLevel();
	}
	
	/// <summary>
	/// The clocks stand still while the player can't click, so the pause menu stops them.
	/// </summary>
	void Update()
	{
		if ((PlayerState != GameState.Active) || (PlayerCanClick == false))
		{
			return;
		}
		
		if (StarPowerTimer > 0f)
		{
			StarPowerTimer -= Time.deltaTime;
			if (StarPowerTimer <= 0f)
			{
				StarPowerTimer = 0f;
				PlayerStarPower = 1;
			}
		}
		
		if (GameSetType == GameType.Timed)
		{
			PlayerTime -= Time.deltaTime;
			if (PlayerTime <= 0f)
			{
				PlayerTime = 0f;
				GameBaseScript.endLevel(GameState.Lose);
			}
		}
	}
}
