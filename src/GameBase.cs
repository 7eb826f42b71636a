using UnityEngine;

/// <summary>
/// Deals each level's board in the player's theme, takes the taps on tiles, scores the pairs and ends
/// the level.
/// </summary>
public class GameBase : MonoBehaviour
{
	private static GameBase _instance = null;
	public static GameBase Inst{get { return _instance; }}
	
	public int TileWorth = 100;
	public int HeartWorth = 100;
	public int SecondsWorth = 10;
	
	//BOARD PREFABS IN LEVEL ORDER; PAST THE LAST ONE THE LAST REPEATS
	public GameObject[] Boards;
	//THEMES THAT "Random" PICKS FROM
	public string[] RandomThemes;
	public GameObject HUDManagerObj;
	
	[HideInInspector] public GameManager GMScript;
	[HideInInspector] public HUDManager HudScript;
	[HideInInspector] public int LevelScore;
	[HideInInspector] public int PrevScore;
	[HideInInspector] public GameObject TileOne;
	[HideInInspector] public GameObject TileTwo;
	[HideInInspector] public GameObject BoardObj;
	
	void Awake()
	{
		GMScript = gameObject.GetComponent<GameManager>();
		HudScript = HUDManagerObj.GetComponent<HUDManager>();
		
		if (_instance != null) return;
		_instance = this;
	}
	
	/// <summary>
	/// Deals the board of PlayerLevel, which has already moved on when called after the end screen.
	/// </summary>
	public void nextLevel()
	{
		if (BoardObj != null)
		{
			Destroy(BoardObj);
		}
		BoardObj = Instantiate(Boards[Mathf.Min(GMScript.PlayerLevel, Boards.Length) - 1]) as GameObject;
		Tile_Setup BoardSetup = BoardObj.GetComponent<Tile_Setup>();
		
		string Theme = PlayerPrefs.GetString("PlayerTheme", UI_Options.DEFAULT_THEME);
		if (Theme == "Random")
		{
			Theme = RandomThemes[Random.Range(0, RandomThemes.Length)];
		}
		Texture[] IconSet = (Resources.Load("Themes/Icons_" + Theme) as GameObject).GetComponent<Icons>().IconTextures;
		
		// Each of the first TileCount/2 icons goes on two tiles, shuffled.
		Texture[] Faces = new Texture[BoardSetup.TileCount];
		for (int i = 0; i < Faces.Length; i++)
		{
			Faces[i] = IconSet[i / 2];
		}
		for (int i = Faces.Length - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			Texture Swap = Faces[i];
			Faces[i] = Faces[j];
			Faces[j] = Swap;
		}
		
		int TileId = 0;
		foreach (Transform TileTrans in BoardObj.transform)
		{
			TileTrans.GetComponent<Tile>().TileFace.renderer.material.mainTexture = Faces[TileId++];
		}
		
		PrevScore = GMScript.PlayerScore;
		LevelScore = 0;
		GMScript.PlayerHearts = BoardSetup.TileHeart;
		GMScript.PlayerTime = BoardSetup.TileTime;
		GMScript.PlayerStarPower = 1;
		GMScript.StarPowerTimer = 0f;
		GMScript.PlayerState = GameManager.GameState.Active;
		GMScript.PlayerCanClick = true;
		tileReset();
		
		HudScript.HUD_PS_Script.setUpPlayerStats();
	}
	
	/// <summary>
	/// Sent by a tile's button with the tile itself; a tile is taken only while a pick is free.
	/// </summary>
	public void tileClicked(GameObject TileObj)
	{
		if (!GMScript.PlayerCanClick || (GMScript.PlayerState != GameManager.GameState.Active) || (TileTwo != null) || !TileObj.collider.enabled)
		{
			return;
		}
		
		TileObj.collider.enabled = false;
		if (TileOne == null)
		{
			TileOne = TileObj;
		}
		else
		{
			TileTwo = TileObj;
		}
		// The flip's animation event calls Tile.tileFlipped, which calls tileCheck once both are turned.
		TileObj.animation.Play("Tile_FlipOver");
	}
	
	public void tileCheck()
	{
		Tile First = TileOne.GetComponent<Tile>();
		Tile Second = TileTwo.GetComponent<Tile>();
		
		if (First.TileFace.renderer.material.mainTexture == Second.TileFace.renderer.material.mainTexture)
		{
			LevelScore += TileWorth * GMScript.PlayerStarPower;
			// The tiles' labels read the multiplier this pair scored with.
			First.tileMatch();
			Second.tileMatch();
			
			// A match while the star timer still runs raises star power, up to 8.
			if ((GMScript.StarPowerTimer > 0f) && (GMScript.PlayerStarPower < 8))
			{
				GMScript.PlayerStarPower++;
				HudScript.HUD_MessagingScript.PopUp("StarPower");
			}
			GMScript.StarPowerTimer = GMScript.StarPowerLasts;
			tileReset();
			
			// Matched tiles keep their colliders off, so a board with none on is cleared.
			foreach (Transform TileTrans in BoardObj.transform)
			{
				if (TileTrans.collider.enabled)
				{
					return;
				}
			}
			endLevel(GameManager.GameState.Win);
		}
		else
		{
			TileOne.SendMessage("tileFlipBack");
			TileTwo.SendMessage("tileFlipBack");
			
			if (GMScript.GameSetType == GameManager.GameType.Survival)
			{
				GMScript.PlayerHearts--;
				HudScript.HUD_MessagingScript.PopUp("Hearts");
				if (GMScript.PlayerHearts <= 0)
				{
					endLevel(GameManager.GameState.Lose);
				}
			}
		}
	}
	
	public void tileReset()
	{
		TileOne = null;
		TileTwo = null;
	}
	
	/// <summary>
	/// Ends the level won or lost and opens the end screen; HUD_EndScore.gotoNextLevel is the way back.
	/// </summary>
	public void endLevel(GameManager.GameState State)
	{
		GMScript.PlayerState = State;
		GMScript.PlayerCanClick = false;
		
		HudScript.showPanel(HudScript.HUDPanel_Pause, false);
		HudScript.showPanel(HudScript.HUDPanel_PlayerStats, false);
		HudScript.showPanel(HudScript.HUDPanel_EndScore, true);
		HudScript.HUD_EndScoreScript.setupEndLevel();
	}
}
