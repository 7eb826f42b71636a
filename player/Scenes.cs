// Stands in for the scene files Init, Shell and Game, which the engine's player would load: it builds
// their objects, fills the inspector fields and registers the data (tips, messages, music, themes,
// boards and the clips' animation events).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Maps the scene names Init, Shell and Game to builder methods held in Engine.Scenes. Each builder
/// creates its root objects with Obj, W and Add and wires their fields to each other. The builders
/// depend on assets that Register makes first (music clips, icon sets and board prefabs), so
/// Register must run before any scene is built.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Loading screens show these one at a time through MessageStrings; the boot test expects the
	/// displayed tip to be one of these strings.
	/// </summary>
	public static readonly string[] Tips = { "Match two tiles to clear them.", "Quick matches build star power.", "A wrong pair costs a heart in Survival." };
	/// <summary>
	/// Given to the end-score panel as FinalMsgStrings; the tests expect a cleared level to show
	/// one of them.
	/// </summary>
	public static readonly string[] WinMessages = { "WELL DONE!", "GREAT MEMORY!", "SUPERB!" };
	/// <summary>
	/// Display names of the music. Register stores each one as a clip under its name with the
	/// spaces removed, Sound starts on the first one, and the options screen cycles through them in
	/// this order.
	/// </summary>
	public static readonly string[] Tracks = { "Calm Waters", "Bright Day" };
	/// <summary>
	/// Parallel to ThemePacks: ThemePacks[i] names the pack that theme i belongs to, so Fruit and
	/// Sports both belong to ThemePack_01. Random has no icon set of its own, so Register skips it.
	/// </summary>
	public static readonly string[] ThemeNames = { "Standard", "Random", "Fruit", "Sports" };
	public static readonly string[] ThemePacks = { "Included", "Included", "ThemePack_01", "ThemePack_01" };
	/// <summary>
	/// The component types that Add creates for an empty public field; fields of any other type are
	/// left as they are.
	/// </summary>
	static readonly Type[] Widgets = { typeof(UILabel), typeof(UITexture), typeof(UISprite), typeof(UISlider), typeof(ParticleSystem), typeof(AudioSource) };
	/// <summary>
	/// Also serves as the registration flag: it is assigned last in Register, so it stays null
	/// until every builder, event and asset above has been registered.
	/// </summary>
	static GameObject[] Boards;

	public static void Register()
	{
		// A second call returns here, so the builders, events and assets are never registered
		// twice.
		if (Boards != null) return;
		Engine.Scenes["Init"] = Init;
		Engine.Scenes["Shell"] = Shell;
		Engine.Scenes["Game"] = Game;
		// Each key is an animation clip name and each value is the method that clip's event calls;
		// for example, the Tile_Match clip calls tileHide.
		Animation.Events["Tile_FlipOver"] = "tileFlipped";
		Animation.Events["Tile_Match"] = "tileHide";
		Animation.Events["Store_Out"] = "HideStore";
		Animation.Events["EndScore_Background_In"] = "playIdle";
		// Each icon set covers the largest board's pairs and the preview tiles.
		foreach (string theme in ThemeNames.Where(n => n != "Random"))
		{
			// Add runs the setup at once, so each pass stores its own theme. Eight textures per
			// set, named like Fruit_1 to Fruit_8, match the eight pairs of the sixteen-tile board.
			// The set's object is then registered at Themes/Icons_ plus the theme name.
			Add<Icons>(Engine.Asset("Icons_" + theme), i => { i.IconSetName = theme; i.IconTextures = Enumerable.Range(1, 8).Select(n => Tex(theme + "_" + n)).ToArray(); Resources.Assets["Themes/Icons_" + theme] = i.gameObject; });
		}
		// The key drops the spaces but the clip keeps them: Calm Waters is stored at
		// Music/CalmWaters under the name Calm Waters. Sound loads it with the same Replace, so
		// the two must stay in step.
		foreach (string track in Tracks) Resources.Assets["Music/" + track.Replace(" ", string.Empty)] = new AudioClip { name = track };
		// Boards of 8, 12 and 16 tiles, in that order; Game hands this array to GameBase, and the
		// tests expect levels 1, 2 and 3 to deal them in turn.
		Boards = new[] { Board(8), Board(12), Board(16) };
	}

	/// <summary>
	/// A texture that carries nothing but its name.
	/// </summary>
	static Texture Tex(string name) { return new Texture { name = name }; }

	/// <summary>
	/// With a parent, the object is attached through transform.parent, which also adds it to the
	/// parent's children so Transform.Find can reach it by name.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Creates a child object with the given name under parent and returns the T added to it, not
	/// the object itself.
	/// </summary>
	static T W<T>(string name, GameObject parent) where T : Component, new() { return Obj(name, parent).AddComponent<T>(); }

	// Adds the script, sets what matters, then gives each null inspector field (a GameObject, a widget,
	// a particle system or an audio source) a child object named after the field; a manager reference
	// stays as set, since a loading screen's role is the one it holds.
	static T Add<T>(GameObject go, Action<T> setup = null) where T : Component, new()
	{
		T script = go.AddComponent<T>();
		if (setup != null) setup(script);
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Skips fields that are already set, hidden fields and every field whose name ends in
			// ManagerObj, so InitManagerObj, ShellManagerObj and similar fields stay null unless
			// setup assigned them.
			if (f.GetValue(script) != null || f.IsDefined(typeof(HideInInspector), false) || f.Name.EndsWith("ManagerObj")) continue;
			if (f.FieldType == typeof(GameObject)) f.SetValue(script, Obj(f.Name, go));
			else if (Widgets.Contains(f.FieldType)) f.SetValue(script, Obj(f.Name, go).AddComponent(f.FieldType));
		}
		return script;
	}

	/// <summary>
	/// Each built scene gets one root object named _PlayScene whose SceneSelect says which scene it
	/// is; the boot test expects exactly one such object once the game starts.
	/// </summary>
	static void PlayScene(PlayScene.SceneToPlay scene) { Add<PlayScene>(Obj("_PlayScene"), p => p.SceneSelect = scene); }

	/// <summary>
	/// role sets the one manager field this loading screen should point at; Add never fills
	/// ManagerObj fields, so the others stay null. The message label sits under MessageObj, which
	/// gives the path LoadingScreen/MessageObj/MessageLbl.
	/// </summary>
	static GameObject Loading(GameObject parent, Action<UI_LoadingScreen> role)
	{
		GameObject go = Obj("LoadingScreen", parent);
		Add<UI_LoadingScreen>(go, l => { role(l); l.MessageStrings = Tips; l.MessageObj = Obj("MessageObj", go); l.MessageLbl = W<UILabel>("MessageLbl", l.MessageObj); });
		return go;
	}

	/// <summary>
	/// Builds _SoundManager with a music source and two groups of effect sources, each source named
	/// after its clip. The music clip is fetched through Resources, so Register must already have
	/// stored the tracks.
	/// </summary>
	static GameObject Sound()
	{
		GameObject go = Obj("_SoundManager");
		Add<SoundManager>(go, s =>
		{
			s.BaseSoundObj = go;
			s.AudioMusicTrack = W<AudioSource>("Music", go);
			// Uses the same key transform as Register: Tracks[0], Calm Waters, becomes
			// Music/CalmWaters.
			s.AudioMusicTrack.clip = (AudioClip)Resources.Load("Music/" + Tracks[0].Replace(" ", string.Empty));
			s.TileSoundObj = Obj("TileSoundObj", go);
			s.UISoundObj = Obj("UISoundObj", go);
			// Tile sounds go under TileSoundObj and the button click goes under UISoundObj; each
			// source object takes its clip's name.
			foreach (string clip in new[] { "Tile_Correct", "Tile_Wrong" }) W<AudioSource>(clip, s.TileSoundObj).clip = new AudioClip { name = clip };
			W<AudioSource>("Button_Click", s.UISoundObj).clip = new AudioClip { name = "Button_Click" };
		});
		return go;
	}

	/// <summary>
	/// uiTile is true for the theme preview tiles and false for board tiles. TileFace sits under
	/// TileRoot, which gives paths such as Tile_1/TileRoot/TileFace.
	/// </summary>
	static GameObject Tile(string name, GameObject parent, bool uiTile)
	{
		GameObject go = Obj(name, parent);
		Add<Tile>(go, t => { t.UITile = uiTile; t.TileRoot = Obj("TileRoot", go); t.TileFace = Obj("TileFace", t.TileRoot); });
		return go;
	}

	// A board prefab: Tile_Setup on the root, its tiles as children.
	static GameObject Board(int tiles)
	{
		GameObject board = Engine.Asset("Board_" + tiles);
		// The scaling test expects 0.9 on Android, 0.8 on iPhone and 1 on other platforms.
		Add<Tile_Setup>(board, s => { s.TileCount = tiles; s.AndroidScale = 0.9f; s.iOSScale = 0.8f; });
		// Tiles are numbered from 1, so Board(8) holds Tile_1 to Tile_8.
		for (int i = 1; i <= tiles; i++) Tile("Tile_" + i, board, false);
		return board;
	}

	/// <summary>
	/// Builds the options screen used by both Shell and Game, with four panels (menu, audio, scores
	/// and theme selection) as its children; sound is the calling scene's _SoundManager object.
	/// </summary>
	static GameObject Options(GameObject sound)
	{
		GameObject options = Obj("Options");
		GameObject menu = Obj("MenuObj", options), audio = Obj("AudioObj", options), scores = Obj("ScoresObj", options), theme = Obj("SelectThemeObj", options);
		Add<UI_Options>(options, o =>
		{
			o.SoundManagerObj = sound;
			o.MenuObj = menu;
			o.AudioObj = audio;
			o.ScoresObj = scores;
			o.SelectThemeObj = theme;
			o.AudioMusicDis = Obj("AudioMusicDis", audio);
			o.AudioMusicLbl = W<UILabel>("AudioMusicLbl", audio);
			o.AudioMusicTracks = Tracks;
			o.AudioMusicTrackLbl = W<UILabel>("AudioMusicTrackLbl", audio);
			o.AudioSoundfxDis = Obj("AudioSoundfxDis", audio);
			o.AudioSoundfxLbl = W<UILabel>("AudioSoundfxLbl", audio);
			o.ScoreClearObj = Obj("ScoreClearObj", scores);
			o.ShowClearScoresBtn = true;
			// One marker object per entry of ThemeNames, in the same order, placed under the menu
			// panel.
			o.ThemeSelectedIcons = ThemeNames.Select(n => Obj(n, menu)).ToArray();
		});
		Add<UI_Options_Scores>(scores, s => s.OptionsParentObj = options);
		Add<UI_Options_Theme>(theme, t =>
		{
			t.StorePopUpObject = Obj("StorePopUpObject", theme);
			t.StorePopUpBtn = Obj("StorePopUpBtn", t.StorePopUpObject);
			t.SelectedThemeIcon = W<UITexture>("SelectedThemeIcon", theme).gameObject;
			// Three carousel slots, Carousel_Previous, Carousel_Current and Carousel_Next, each
			// with an Icon texture and a Text label as children.
			t.MenuButtons = new[] { "Previous", "Current", "Next" }.Select(n => Obj("Carousel_" + n, theme)).Select(b => new UI_ThemeButton { ButtonBase = b, ButtonIcon = W<UITexture>("Icon", b).gameObject, ButtonText = W<UILabel>("Text", b).gameObject }).ToArray();
			// Four preview tiles, PreviewTile_1 to PreviewTile_4, built as UI tiles.
			t.TileObjects = Enumerable.Range(1, 4).Select(i => Tile("PreviewTile_" + i, theme, true)).ToArray();
			// Index-aligned with ThemeNames: entry i pairs that theme's name and icon texture with
			// ThemePacks[i].
			t.IconData = ThemeNames.Select((n, i) => new UI_TileThemeData { TileSetName = n, TileSetIcon = Tex("Icon_" + n), TileSetPack = ThemePacks[i] }).ToArray();
		});
		GameObject row = Obj("ThemeButtons", theme);
		// One button per theme under ThemeButtons; each lock icon starts inactive, so no theme
		// shows as locked until a script turns its icon on.
		for (int i = 0; i < ThemeNames.Length; i++)
		{
			// Copied into locals for the lambda, which Add runs at once, before the next pass.
			string name = ThemeNames[i], pack = ThemePacks[i];
			Add<UI_Options_SetThemeBtn>(Obj("Btn_" + name, row), b => { b.PrefabName = name; b.ThemePackName = pack; b.LockIconObj = Obj("LockIconObj", b.gameObject); b.LockIconObj.SetActive(false); });
		}
		return options;
	}

	/// <summary>
	/// Builds the first scene: _InitManager with a branding child and a loading screen that points
	/// back at it.
	/// </summary>
	static void Init()
	{
		GameObject init = Obj("_InitManager");
		GameObject branding = Obj("Branding", init);
		Add<UI_Branding>(branding);
		GameObject loading = Loading(init, l => l.InitManagerObj = init);
		// Added after both children exist, so its setup can point at them instead of Add creating
		// empty placeholders.
		Add<InitManager>(init, i => { i.BrandingObj = branding; i.LoadingScreenObj = loading; });
	}

	/// <summary>
	/// Builds the menu scene: sound, loading screen, main menu, store, options and credits as
	/// separate root objects, with _ShellManager holding a reference to each.
	/// </summary>
	static void Shell()
	{
		PlayScene(global::PlayScene.SceneToPlay.Shell);
		GameObject shell = Obj("_ShellManager");
		GameObject sound = Sound();
		// Unlike in Init and Game, this loading screen is a root object rather than a child of its
		// manager.
		GameObject loading = Loading(null, l => l.ShellManagerObj = shell);
		GameObject menu = Obj("MainMenu"), store = Obj("Store");
		GameObject options = Options(sound);
		GameObject credits = Obj("Credits");
		Add<ShellManager>(shell, s => { s.SoundManagerObj = sound; s.LoadingScreenObj = loading; s.MainMenuScreenObj = menu; s.StoreScreenObj = store; s.OptionsScreenObj = options; s.CreditsScreenObj = credits; });
		Add<Save_Settings>(shell);
		// The menu's arrays share one order: 0 timed, 1 survival, 2 relaxed.
		string[] modes = { "Timed", "Survival", "Zen" };
		Add<Shell_MainMenu>(menu, m =>
		{
			m.ShellManagerObj = shell;
			m.StorePanel = store;
			// Creates buttons Btn_Timed, Btn_Survival and Btn_Zen, each with an Arrow child as its
			// icon; the clear buttons and dialogs follow the same order.
			m.MenuButtons = modes.Select(n => Obj("Btn_" + n, menu)).ToArray();
			m.MenuButtonIcons = m.MenuButtons.Select(b => Obj("Arrow", b)).ToArray();
			m.ClearButtons = modes.Select(n => Obj("BtnClear_" + n, menu)).ToArray();
			m.ClearDialogs = modes.Select(n => Obj("ClearDialog_" + n, menu)).ToArray();
		});
		// Plays Button_Click from the UI group, which is the source name Sound creates under
		// UISoundObj.
		Add<PlaySound>(menu, p => { p.BaseSoundObj = global::PlaySound.SoundType.UI; p.SoundObjName = new[] { "Button_Click" }; });
		Add<Shell_Store>(store, s =>
		{
			s.StoreMenuObj = Obj("StoreMenuObj", store);
			s.BtnRemoveAdsObj = Obj("BtnRemoveAdsObj", s.StoreMenuObj);
			s.BtnRemoveAdsLbl = W<UILabel>("BtnRemoveAdsLbl", s.BtnRemoveAdsObj);
			s.ThemeMenuObj = Obj("ThemeMenuObj", store);
			s.BtnThemeSelectObj = Obj("BtnThemeSelectObj", s.ThemeMenuObj);
			s.BtnThemeSelectLbl = W<UILabel>("BtnThemeSelectLbl", s.BtnThemeSelectObj);
			s.ThemePackPreview = W<UITexture>("ThemePackPreview", s.ThemeMenuObj);
			// A single pack icon, matching the one theme pack named in ThemePacks.
			s.ThemePackIcons = new[] { Tex("ThemePack_01_Fruit") };
			s.NextThemeBtnObj = Obj("NextThemeBtnObj", s.ThemeMenuObj);
			s.PrevThemeBtnObj = Obj("PrevThemeBtnObj", s.ThemeMenuObj);
			s.ConfirmMenuObj = Obj("ConfirmMenuObj", store);
			s.ConfirmPurchasePrice = Obj("ConfirmPurchasePrice", s.ConfirmMenuObj);
			s.ConfirmItemIcon = W<UISprite>("ConfirmItemIcon", s.ConfirmMenuObj);
			s.ConfirmItemTexture = W<UITexture>("ConfirmItemTexture", s.ConfirmMenuObj);
			s.ConfirmItemName = W<UILabel>("ConfirmItemName", s.ConfirmMenuObj);
		});
		Add<UI_Credits>(credits);
	}

	/// <summary>
	/// Builds the play scene: _GameManager with its save and board scripts, _HUDManager with four
	/// panels and a loading screen, an options screen, and the FX effects.
	/// </summary>
	static void Game()
	{
		PlayScene(global::PlayScene.SceneToPlay.Game);
		GameObject gm = Obj("_GameManager");
		GameObject sound = Sound();
		GameObject hud = Obj("_HUDManager");
		GameObject options = Options(sound);
		// Survival is the scene's starting mode; the tests that boot straight into the game expect
		// it.
		Add<GameManager>(gm, g => { g.GameSetType = GameManager.GameType.Survival; g.SoundManagerObj = sound; });
		Add<Save_Player>(gm, s => s.ShowDebugUI = true);
		// Boards is the array that Register filled, so it is null here if Register has not run;
		// RandomThemes lists only Standard.
		Add<GameBase>(gm, b => { b.Boards = Boards; b.RandomThemes = new[] { "Standard" }; b.HUDManagerObj = hud; });
		GameObject stats = Obj("PlayerStats", hud), pause = Obj("Pause", hud), end = Obj("EndScore", hud), messaging = Obj("Messaging", hud);
		GameObject loading = Loading(hud, l => l.HUDManagerObj = hud);
		Add<HUDManager>(hud, h => { h.GameManagerObj = gm; h.HUDPanel_PlayerStats = stats; h.HUDPanel_Pause = pause; h.HUDPanel_EndScore = end; h.HUDPanel_Messaging = messaging; h.LoadingScreenObj = loading; h.OptionsScreenObj = options; });
		Add<HUD_PlayerStats>(stats, p =>
		{
			p.HudManagerObj = hud;
			p.Level = Obj("Level", stats);
			p.LevelLbl = W<UILabel>("LevelLbl", p.Level);
			p.Points = Obj("Points", stats);
			p.PointsLbl = W<UILabel>("PointsLbl", p.Points);
			p.StarPower = Obj("StarPower", stats);
			p.StarLbl = W<UILabel>("StarLbl", p.StarPower);
			p.StarSlider = W<UISlider>("StarSlider", p.StarPower);
			p.Hearts = Obj("Hearts", stats);
			p.HeartsLbl = W<UILabel>("HeartsLbl", p.Hearts);
			p.Timer = Obj("Timer", stats);
			p.TimerLbl = W<UILabel>("TimerLbl", p.Timer);
		});
		Add<HUD_Pause>(pause, p => p.HudManagerObj = hud);
		Add<HUD_EndScore>(end, e =>
		{
			e.HudManagerObj = hud;
			e.BackgroundObj = Obj("BackgroundObj", end);
			e.BackgroundObj.AddComponent<HUD_EndScore_Bg>();
			// Assigns the field and keeps a local for the children below in one step; Hearts and
			// Time are grouping objects with no field of their own.
			GameObject level = e.LevelScoreObj = Obj("LevelScoreObj", end);
			GameObject hearts = Obj("Hearts", level), time = Obj("Time", level);
			e.Level_Text = W<UILabel>("Level_Text", level);
			e.Points_Num = W<UILabel>("Points_Num", level);
			e.Hearts_Num = W<UILabel>("Hearts_Num", hearts);
			e.Hearts_Notes = W<UILabel>("Hearts_Notes", hearts);
			e.Time_Num = W<UILabel>("Time_Num", time);
			e.Time_Notes = W<UILabel>("Time_Notes", time);
			e.Star_Num = W<UILabel>("Star_Num", level);
			e.PlusIcon_Text = W<UILabel>("PlusIcon_Text", level);
			e.Total_Text = W<UILabel>("Total_Text", level);
			// Preset text, which the end-score test expects to read TOTAL.
			e.Total_Text.text = "TOTAL";
			e.PrevScore_Text = W<UILabel>("PrevScore_Text", level);
			e.LevelScore_Text = W<UILabel>("LevelScore_Text", level);
			// The colors are listed in the same order as the two backgrounds below, which put the
			// Win background first and the Lose background second.
			e.LevelScoreColors = new[] { new Color(0.2f, 0.8f, 0.2f), new Color(0.9f, 0.2f, 0.2f) };
			e.LevelScoreBGs = new[] { Obj("LevelScoreBG_Win", level), Obj("LevelScoreBG_Lose", level) };
			GameObject final = e.FinalScoreObj = Obj("FinalScoreObj", end);
			e.FinalScore_Text = W<UILabel>("FinalScore_Text", final);
			e.FinalMsgText = W<UILabel>("FinalMsgText", final);
			e.FinalMsgStrings = WinMessages;
			e.FinalMsgTextClr = new[] { new Color(1f, 1f, 1f), new Color(0.9f, 0.2f, 0.2f) };
			e.FinalBG_Good = Obj("FinalBG_Good", final);
			// One particle system, placed under the good-result background.
			e.FinalBGFX = new[] { W<ParticleSystem>("FinalBGFX", e.FinalBG_Good) };
			e.FinalBG_Bad = Obj("FinalBG_Bad", final);
			e.NextLvlButton = Obj("NextLvlButton", final);
		});
		Add<HUD_Messaging>(messaging, m =>
		{
			m.HudManagerObj = hud;
			m.HeartsObj = Obj("HeartsObj", messaging);
			m.HeartsNumText = W<UILabel>("HeartsNumText", m.HeartsObj);
			m.StarPowerObj = Obj("StarPowerObj", messaging);
			m.StarPowerNumText = W<UILabel>("StarPowerNumText", m.StarPowerObj);
		});
		// The effects sit inactive until played, so a tap's argument names them as text.
		GameObject fx = Obj("FX");
		Add<PlayFX>(fx);
		// Each effect is a child of FX named after itself, so playEffect Sparkle finds one while
		// Smoke finds none.
		foreach (string effect in new[] { "Sparkle", "Burst" }) W<ParticleSystem>(effect, fx).gameObject.SetActive(false);
	}
}
