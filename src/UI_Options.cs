/*
 * Options panel. Start reads the saved mute flags, music track and theme from PlayerPrefs, sets
 * the labels and icons to match, and leaves only the main menu panel visible. Buttons toggle music
 * or effects (saved as 1 for muted), cycle music tracks, switch between the audio, scores and
 * theme panels, and clear saved scores. Closing plays an outro and then asks ShellManager's main
 * menu to show itself.
 */
using UnityEngine;
using System.Collections;

public class UI_Options : MonoBehaviour {
	
	public const string DEFAULT_THEME = "Standard"; 

	public GameObject SoundManagerObj;
	
	public GameObject MenuObj;
	public GameObject[] MenuBtns;
	
	public GameObject AudioObj;
	public GameObject AudioMusicDis;
	public UILabel AudioMusicLbl;
	public string[] AudioMusicTracks;
	public UILabel AudioMusicTrackLbl;
	public GameObject AudioSoundfxDis;
	public UILabel AudioSoundfxLbl;

	public GameObject ScoresObj;
	public GameObject ScoreClearObj;
	public bool ShowClearScoresBtn = false;
	
	public GameObject[] ThemeSelectedIcons;
	public GameObject SelectThemeObj;
	
	[HideInInspector]
	public SoundManager SoundScript;
	[HideInInspector]
	public UI_Options_Scores ScoresScript;
	[HideInInspector]
	public bool doShowStore = false;
	
	private int AudioMusicTrackId = 0;
	
	void Start () {
		SoundScript = SoundManagerObj.GetComponent<SoundManager>();
		ScoresScript = ScoresObj.GetComponent<UI_Options_Scores>();
		
		ScoreClearObj.SetActive(false);
		
		if(ShowClearScoresBtn) {
			ScoreClearObj.SetActive(true);
		}
		
		AudioMusicLbl.text = "ON";
		AudioMusicDis.SetActive(false);
		
		// A stored 1 means muted. It is written by convertBoolToInt on the mute flag, so the label
		// reads "OFF".
		if(PlayerPrefs.GetInt("Sound_Music", 0) == 1) {
			AudioMusicLbl.text = "OFF";
			AudioMusicDis.SetActive(true);
		}
		
		AudioSoundfxLbl.text = "ON";
		AudioSoundfxDis.SetActive(false);
		
		if(PlayerPrefs.GetInt("Sound_FX", 0) == 1) {
			AudioSoundfxLbl.text = "OFF";
			AudioSoundfxDis.SetActive(true);
		}
		
		// LOOP THROUGH TRACK LIST
		int trackIndex = 0;
		// If several entries match, the last one wins. If none match, the index stays 0 and the
		// first track is shown.
		foreach(string track in AudioMusicTracks) {
			if(track == PlayerPrefs.GetString("MusicTrack")) {
				AudioMusicTrackId = trackIndex;
			}
			trackIndex++;
		}
		
		AudioMusicTrackLbl.text = AudioMusicTracks[AudioMusicTrackId];
		
		// SETUP THEME SETTINGS
		
		foreach(GameObject go in ThemeSelectedIcons) {
			go.SetActive(false);
			// Only the icon whose object name equals the saved theme stays on. If nothing is
			// saved, the theme falls back to "Standard".
			if(go.name == PlayerPrefs.GetString("PlayerTheme", DEFAULT_THEME)) {
				go.SetActive(true);	
			}
		}
		
		// The sub-panels are hidden and the menu shown, so the panel always opens on its main menu
		// whatever state it was saved in.
		if(AudioObj.activeSelf == true) {
			AudioObj.SetActive(false);
		}
		
		if(ScoresObj.activeSelf == true) {
			ScoresObj.SetActive(false);
		}
		
		if(SelectThemeObj.activeSelf == true) {
			SelectThemeObj.SetActive(false);
		}
		
		if(MenuObj.activeSelf == false) {
			MenuObj.SetActive(true);
		}
		
	}
		
	//*******************
	//* OPTIONS
	//*******************
	
	
	
	public int convertBoolToInt(bool boolSent) { 
		// Maps true to 1 and false to 0, the form in which the mute flags are stored in
		// PlayerPrefs.
		int intConvert = 0;
		
		if(boolSent == true) {
			intConvert = 1;	
		}
		
		return intConvert;
	}
	
	public void btnCloseOptions() {
		StartCoroutine("hideOptions");
	}
	
	/// <summary>
	/// Polls every 0.01 seconds until the outro stops. The main menu is only re-shown when a
	/// ShellManager instance exists.
	/// </summary>
	public IEnumerator hideOptions() {
		gameObject.animation.Play("Options_Outtro");
		
		while(gameObject.animation.IsPlaying("Options_Outtro")) {
			yield return new WaitForSeconds(.01f);	
		}
		
		gameObject.SetActive(false);
		
		if(ShellManager.Inst) {
			ShellManager.Inst.MainMenuScreenObj.GetComponent<Shell_MainMenu>().ShowMainMenu();
		}
	}
	
	public void btnShowAchievements() {
		GameService.Inst.GameServiceManager.Achievements.ShowAchievmentsUI();		
	}
	 
	//*******
	//* AUDIO 
	//*******

	public void btnToggleMusic() {
		SoundScript.MuteMusic = !SoundScript.MuteMusic;
		PlayerPrefs.SetInt("Sound_Music", convertBoolToInt(SoundScript.MuteMusic));
		
		
		if(SoundScript.MuteMusic) {
			// Muting stops the "Music" child at once, while unmuting fades the music back in.
			SoundScript.BaseSoundObj.transform.Find("Music").gameObject.audio.Stop();
			AudioMusicLbl.text = "OFF";
			AudioMusicDis.SetActive(true);
		}
		
		if(SoundScript.MuteMusic == false) {
			
			StartCoroutine(SoundScript.fadeInMusic());
			AudioMusicLbl.text = "ON";
			AudioMusicDis.SetActive(false);
		}
	}
	
	public void btnToggleSoundfx() {
		
		SoundScript.MuteAllFX = !SoundScript.MuteAllFX;
		PlayerPrefs.SetInt("Sound_FX", convertBoolToInt(SoundScript.MuteAllFX));
		
		if(SoundScript.MuteAllFX) {
			AudioSoundfxLbl.text = "OFF";
			AudioSoundfxDis.SetActive(true);
			SoundScript.TileSoundObj.transform.Find("Tile_Wrong").audio.Play();
		} else {
			AudioSoundfxLbl.text = "ON";
			AudioSoundfxDis.SetActive(false);
			SoundScript.TileSoundObj.transform.Find("Tile_Correct").audio.Play();
		}
	}
	
	public void btnToggleTracks() {
		
		// Wraps around the list; for example, with 3 tracks, index 2 steps to 3, which is past the
		// end, and resets to 0.
		AudioMusicTrackId++;
		if(AudioMusicTrackId > AudioMusicTracks.Length-1) {
			AudioMusicTrackId = 0;	
		}
		
		AudioMusicTrackLbl.text = AudioMusicTracks[AudioMusicTrackId];
		PlayerPrefs.SetString("MusicTrack", AudioMusicTracks[AudioMusicTrackId]);
		
		// The clip path is the track name with spaces removed; for example, "Track One" loads
		// "Music/TrackOne".
		SoundScript.AudioMusicTrack.clip = Resources.Load("Music/" + AudioMusicTracks[AudioMusicTrackId].Replace(" ", string.Empty)) as AudioClip;
		
		if(SoundScript.MuteMusic == false) {
			StartCoroutine(SoundScript.fadeInMusic());	
		}
	}
	
	//************
	//* NAVIGATION 
	//************

	public void btnBackToOptions() {
		AudioObj.SetActive(false);
		SelectThemeObj.SetActive(false);
		ScoresObj.SetActive(false);
		
		MenuObj.SetActive(true);
		
		// Unlike Start, this leaves the icons as they are when no theme has been saved yet.
		if(PlayerPrefs.HasKey("PlayerTheme") == true) {
			foreach(GameObject go in ThemeSelectedIcons) {
				go.SetActive(false);
				if(go.name == PlayerPrefs.GetString("PlayerTheme")) {
					go.SetActive(true);	
				}
			}
		}
	}
	
	public void btnAudio() {
		MenuObj.SetActive(false);
		AudioObj.SetActive(true);	
	}
	
	public void btnScores() {
		MenuObj.SetActive(false);
		ScoresObj.SetActive(true);	
	}
	
	public void btnClearScores() {
		// The key names must match those read by UI_Options_Scores. Zen mode stores its level
		// under "Zen_Level", not "Zen_HighLevel".
		PlayerPrefs.DeleteKey("Sur_HighScore");
		PlayerPrefs.DeleteKey("Sur_HighLevel");
		PlayerPrefs.DeleteKey("Tim_HighScore");
		PlayerPrefs.DeleteKey("Tim_HighLevel");
		PlayerPrefs.DeleteKey("Zen_HighScore");
		PlayerPrefs.DeleteKey("Zen_Level");
		
		// The labels are refreshed at once so the cleared scores show without reopening the panel.
		ScoresScript.setUpHighScores();
	}
	
	public void btnChangeTheme() {
		MenuObj.SetActive(false);
		SelectThemeObj.SetActive(true);
		// InitThemes runs each time the panel opens, so the carousel starts at the currently saved
		// theme.
		SelectThemeObj.GetComponent<UI_Options_Theme>().InitThemes();
	}
}
