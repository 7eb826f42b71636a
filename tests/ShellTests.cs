/*
 * Boots into the menu scene and works through its screens by tapping named handlers with Play.Tap.
 * Covered are clearing one mode's progress, the audio options and their persistence across a
 * reboot, the scores panel, the theme carousel with its pack locks, and the store's confirm flow.
 * The rest covers credits, sounds and effects, board scaling, the debug delete, and the number and
 * time formats.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ShellTests
{
	/// <summary>
	/// Opens the options screen from the main menu and lets one second run before the caller's next
	/// tap.
	/// </summary>
	static void OpenOptions()
	{
		Play.Tap("MainMenu btnOptions");
		Engine.Run(1f);
	}

	[Fact]
	public void ClearProgressDeletesOnlyThatModesLevelAndScore()
	{
		// Index-aligned: keys[i] is the save prefix, taps[i] the clear handler and modes[i] the
		// button suffix for the same mode.
		string[] keys = { "Tim", "Sur", "Zen" }, taps = { "btnClearTim", "btnClearSur", "btnClearZen" }, modes = { "Timed", "Survival", "Zen" };
		for (int i = 0; i < 3; i++)
		{
			// Every pass reboots with level 2 and score 700 saved for all three modes, so only the
			// mode cleared in that pass may lose its keys.
			Play.Boot(before: () => { foreach (string k in keys) { PlayerPrefs.SetInt(k + "_PlayerLevel", 2); PlayerPrefs.SetInt(k + "_CurrentGameScore", 700); } });
			Play.Tap("MainMenu " + taps[i]);
			Assert.True(Play.Shown("ClearDialog_" + modes[i]));
			// While the clear dialog is open, that mode's play button cannot be tapped; confirming
			// enables it again.
			Assert.False(GameObject.Find("Btn_" + modes[i]).collider.enabled);
			Play.Tap("MainMenu btnConfirmClear");
			for (int j = 0; j < 3; j++)
			{
				// HasKey must be false only when j equals i; clearing Timed, for example, keeps
				// the Sur_ and Zen_ keys and their clear buttons.
				Assert.Equal(i != j, PlayerPrefs.HasKey(keys[j] + "_PlayerLevel"));
				Assert.Equal(i != j, PlayerPrefs.HasKey(keys[j] + "_CurrentGameScore"));
				Assert.Equal(i != j, Play.Shown("BtnClear_" + modes[j]));
			}
			Assert.True(GameObject.Find("Btn_" + modes[i]).collider.enabled);
		}
		// The last pass cleared Zen, so Survival still has progress to keep when this dialog is
		// cancelled.
		Play.Tap("MainMenu btnClearSur");
		Play.Tap("MainMenu btnCancelClear");
		Assert.False(Play.Shown("ClearDialog_Survival"));
		Assert.True(PlayerPrefs.HasKey("Sur_PlayerLevel"));
	}

	[Fact]
	public void AudioOptionsToggleCycleAndAreReadAgainOnTheNextStart()
	{
		// A unique temporary file lets the second boot read back the settings written in the
		// first; the file is deleted at the end.
		string file = Path.Combine(Path.GetTempPath(), "prefs-" + System.Guid.NewGuid());
		Play.Boot(before: () => PlayerPrefs.FilePath = file);
		OpenOptions();
		Play.Tap("Options btnAudio");
		// One frame lets the audio panel fill its labels before they are read.
		Engine.RunFrame();
		Assert.Equal("ON", Play.Label("AudioMusicLbl"));
		Play.Tap("Options btnToggleMusic");
		Assert.Equal("OFF", Play.Label("AudioMusicLbl"));
		Assert.True(Play.Logged("Music stops Calm Waters"));
		Play.Tap("Options btnToggleSoundfx");
		Assert.Equal("OFF", Play.Label("AudioSoundfxLbl"));
		// The test expects Tile_Wrong to be logged when the sound-effects toggle is tapped.
		Assert.True(Play.Logged("Tile_Wrong plays"));
		// With two tracks, one tap moves from Calm Waters to Bright Day, and tapping again in the
		// second boot wraps back.
		Play.Tap("Options btnToggleTracks");
		Assert.Equal("Bright Day", Play.Label("AudioMusicTrackLbl"));

		Play.Boot(before: () => PlayerPrefs.FilePath = file);
		SoundManager sound = GameObject.Find("_SoundManager").GetComponent<SoundManager>();
		// Both mutes and the chosen track come back from the file, so no music starts on the
		// second boot.
		Assert.True(sound.MuteMusic && sound.MuteAllFX);
		Assert.Equal("Bright Day", sound.AudioMusicTrack.clip.name);
		Assert.False(Play.Logged("Music plays"));
		OpenOptions();
		Play.Tap("Options btnAudio");
		Engine.RunFrame();
		Assert.Equal("OFF", Play.Label("AudioMusicLbl"));
		Play.Tap("Options btnToggleMusic");
		Assert.True(Play.Logged("Music plays Bright Day"));
		Play.Tap("Options btnToggleTracks");
		Assert.Equal("Calm Waters", Play.Label("AudioMusicTrackLbl"));
		// With the key removed, SaveSettings is expected to write Sound_FX again, with the value
		// 1.
		PlayerPrefs.DeleteKey("Sound_FX");
		Play.Tap("_ShellManager SaveSettings");
		Assert.Equal(1, PlayerPrefs.GetInt("Sound_FX"));
		File.Delete(file);
	}

	[Fact]
	public void ScoresShowEachModesBestsAndClearScoresWipesThem()
	{
		Play.Boot(before: () => { PlayerPrefs.SetInt("Sur_HighScore", 1005042); PlayerPrefs.SetInt("Sur_HighLevel", 4); PlayerPrefs.SetInt("Zen_HighScore", 42); PlayerPrefs.SetInt("Zen_Level", 7); });
		OpenOptions();
		Play.Tap("Options btnScores");
		Engine.RunFrame();
		// Bests are grouped in threes and short ones padded to three digits (42 shows as 042),
		// while a mode with no score shows 0 and level -. Survival's level comes from
		// Sur_HighLevel and Zen's from Zen_Level.
		Assert.Equal("1,005,042", Play.Label("SurHighScoreLbl"));
		Assert.Equal("4", Play.Label("SurLevelLbl"));
		Assert.Equal("0", Play.Label("TimHighScoreLbl"));
		Assert.Equal("-", Play.Label("TimLevelLbl"));
		Assert.Equal("042", Play.Label("ZenHighScoreLbl"));
		Assert.Equal("7", Play.Label("ZenLevelLbl"));
		Play.Tap("ScoresObj btnScoreZen");
		// The test expects the Zen leaderboard button to log no score.
		Assert.True(Play.Logged("Leaderboard ZEN: no score"));
		Play.Tap("Options btnShowAchievements");
		Assert.True(Play.Logged("Achievements: "));
		Assert.True(Play.Shown("ScoreClearObj"));
		// Clearing scores resets the labels at once and deletes the high-level, Zen level and
		// high-score keys.
		Play.Tap("Options btnClearScores");
		Assert.Equal("0", Play.Label("SurHighScoreLbl"));
		Assert.Equal("-", Play.Label("ZenLevelLbl"));
		Assert.False(PlayerPrefs.HasKey("Sur_HighLevel") || PlayerPrefs.HasKey("Zen_Level") || PlayerPrefs.HasKey("Zen_HighScore"));
	}

	[Fact]
	public void TheThemeCarouselWrapsLocksPackThemesAndSavesTheChoice()
	{
		Play.Boot();
		OpenOptions();
		Play.Tap("Options btnChangeTheme");
		Engine.Run(1f);
		// The carousel opens on Standard, the first theme, with Sports, the last theme, before it
		// and Random after it, so it wraps at the ends.
		Assert.Contains("Carousel_Current/Text \"Standard\"", Play.Screen);
		Assert.Contains("Carousel_Previous/Text \"Sports\"", Play.Screen);
		Assert.Contains("Carousel_Next/Text \"Random\"", Play.Screen);
		Assert.Contains("PreviewTile_2/TileRoot/TileFace texture Standard_2", Play.Screen);
		// HoverState marks the selected button, only pack themes carry a visible lock, and
		// Player.Do returns the message of a refused tap.
		Assert.Contains("Btn_Standard/HoverState", Play.Screen);
		Assert.Contains("Btn_Fruit/LockIconObj", Play.Screen);
		Assert.DoesNotContain("Btn_Random/LockIconObj", Play.Screen);
		Assert.Equal("Btn_Fruit is locked\n", Player.Do("Btn_Fruit btnSelectTheme"));
		// Selecting Random saves it at once and moves the hover mark off Standard.
		Play.Tap("Btn_Random btnSelectTheme");
		Assert.DoesNotContain("Btn_Standard/HoverState", Play.Screen);
		Assert.Equal("Random", PlayerPrefs.GetString("PlayerTheme"));

		// Prev from Standard wraps to Sports, which is locked. Select then leaves the saved theme
		// alone and opens the store pop-up, whose button closes options and opens the store.
		Play.Tap("SelectThemeObj PrevButton");
		Assert.Contains("Carousel_Current/Text \"Sports\"", Play.Screen);
		Assert.True(Play.Shown("LockIcon"));
		Play.Tap("SelectThemeObj SelectButton");
		Assert.Equal("Random", PlayerPrefs.GetString("PlayerTheme"));
		Assert.True(Play.Shown("StorePopUpBtn"));
		Play.Tap("SelectThemeObj BtnGoToStore");
		Engine.Run(2f);
		Assert.False(Play.Shown("Options"));
		Assert.True(Play.Shown("StoreMenuObj"));

		// After the pack is bought, options reopens on the saved Random, so Next lands on Fruit,
		// which is now unlocked and is saved when selected.
		Play.Store.MarkPurchased("ThemePack_01");
		Play.Tap("Store CloseStore");
		OpenOptions();
		Play.Tap("Options btnChangeTheme");
		Play.Tap("SelectThemeObj NextButton");
		Assert.False(Play.Shown("LockIcon"));
		Play.Tap("SelectThemeObj SelectButton");
		Assert.Equal("Fruit", PlayerPrefs.GetString("PlayerTheme"));

		// Inside a game, the same locked choice is expected to show the pop-up without its store
		// button.
		Play.Boot(game: true, seconds: 3f);
		Play.Tap("Pause pauseButton");
		Play.Tap("Pause btnOptions");
		Engine.Run(1f);
		Play.Tap("Options btnChangeTheme");
		Play.Tap("SelectThemeObj PrevButton");
		Play.Tap("SelectThemeObj SelectButton");
		Assert.True(Play.Shown("StorePopUpObject"));
		Assert.False(Play.Shown("StorePopUpBtn"));
	}

	[Fact]
	public void TheStoreConfirmsOneItemAtATimeAndTheStoreAnswersUnpaid()
	{
		Play.Boot();
		Play.Tap("MainMenu BtnShowStore");
		Engine.Run(1f);
		// The restore button stays hidden until the platform is set to iPhone further down.
		Assert.False(Play.Shown("BtnRestorePurch"));
		Play.Tap("Store BtnBuyRemoveAds");
		Assert.Equal("Remove Ads", Play.Label("ConfirmItemName"));
		Assert.Contains("ConfirmItemIcon sprite Icon_RemoveAds", Play.Screen);
		Assert.True(Play.Shown("ConfirmPurchasePrice"));
		Play.Tap("Store BtnGoToTipJar");
		// While a confirm dialog is open, another buy tap is ignored, so the dialog still names
		// Remove Ads.
		Play.Tap("Store BtnBuyTipJar1");
		Assert.Equal("Remove Ads", Play.Label("ConfirmItemName"));
		Play.Tap("Store ConfirmPurchaseYes");
		Assert.True(Play.Logged("Store: purchase Remove_Ads"));
		// The unpaid answer arrives a frame later, so the error menu shows only after RunFrame.
		Assert.False(Play.Shown("ErrorMenuObj"));
		Engine.RunFrame();
		Assert.True(Play.Shown("ErrorMenuObj"));
		Play.Tap("Store BtnReturnFromError");

		Play.Tap("Store BtnGoToTipJar");
		Assert.True(Play.Shown("TipJarMenuObj"));
		Play.Tap("Store BtnBuyTipJar5");
		Assert.Equal("Tip Jar $5", Play.Label("ConfirmItemName"));
		// Tip jar items show no price in the confirm dialog.
		Assert.False(Play.Shown("ConfirmPurchasePrice"));
		Play.Tap("Store CloseConfirmDialog");
		// TipJar_10 is marked as bought beforehand, so confirming it is answered with the
		// thank-you menu.
		Play.Store.MarkPurchased("TipJar_10");
		Play.Tap("Store BtnBuyTipJar10");
		Play.Tap("Store ConfirmPurchaseYes");
		Engine.RunFrame();
		Assert.True(Play.Shown("ThankYouMenuObj"));
		Play.Tap("Store BtnReturnFromThankYou");

		Application.platform = RuntimePlatform.IPhonePlayer;
		Play.Tap("Store BtnGoBackToStoreMenu");
		Assert.True(Play.Shown("BtnRestorePurch"));
		Play.Tap("Store BtnRestorePurchases");
		Assert.True(Play.Logged("Store: restore purchases"));
		Play.Tap("Store BtnGoToThemes");
		Assert.Contains("ThemePackPreview texture ThemePack_01_Fruit", Play.Screen);
		// With only one theme pack, both carousel arrows stay hidden.
		Assert.False(Play.Shown("NextThemeBtnObj"));
		Assert.False(Play.Shown("PrevThemeBtnObj"));
		Play.Tap("Store BtnBuyTheme");
		Assert.Equal("Theme Pack 1", Play.Label("ConfirmItemName"));
		Assert.Contains("ConfirmItemTexture texture ThemePack_01_Fruit", Play.Screen);
		Play.Tap("Store CloseConfirmDialog");

		// Remove Ads is bought while the store is open, so it reads PURCHASED the next time the
		// store opens.
		Play.Store.MarkPurchased("Remove_Ads");
		Play.Tap("Store CloseStore");
		Engine.Run(1f);
		Assert.False(Play.Shown("Store"));
		Play.Tap("MainMenu BtnShowStore");
		Engine.Run(1f);
		Assert.Equal("PURCHASED", Play.Label("BtnRemoveAdsLbl"));
	}

	[Fact]
	public void CreditsWaitScrollAndHideOrCloseAtOnce()
	{
		Play.Boot();
		Play.Tap("MainMenu BtnShowCredits");
		Engine.Run(1f);
		Transform scroller = GameObject.Find("ScrollerObj").transform;
		// The scroller stays at 0 for the first second and has moved about 8 to 11 units ten
		// seconds later; after 45 more seconds the credits close by themselves.
		Assert.Equal(0f, scroller.localPosition.y);
		Engine.Run(10f);
		Assert.InRange(scroller.localPosition.y, 8f, 11f);
		Engine.Run(45f);
		Assert.False(Play.Shown("Credits"));
		Play.Tap("MainMenu BtnShowCredits");
		Engine.Run(1f);
		// Back hides the credits at once, and the main menu's intro is playing within a tenth of a
		// second.
		Play.Tap("Credits BtnBackToMainMenu");
		Assert.False(Play.Shown("Credits"));
		Engine.Run(0.1f);
		Assert.True(GameObject.Find("MainMenu").animation.IsPlaying("MainMenu_Intro"));
	}

	[Fact]
	public void PlaySoundPlaysUnlessMutedAndFadesMusicOut()
	{
		Play.Boot();
		// playSound 0 plays the first name in SoundObjName, Button_Click. Muting it on the
		// PlaySound or on the sound manager silences it either way.
		Play.Tap("MainMenu playSound 0");
		Assert.True(Play.Logged("Button_Click plays Button_Click"));
		Engine.Log.Clear();
		PlaySound sound = GameObject.Find("MainMenu").GetComponent<PlaySound>();
		sound.MuteSound = true;
		Play.Tap("MainMenu playSound 0");
		sound.MuteSound = false;
		sound.SoundScript.MuteAllFX = true;
		Play.Tap("MainMenu playSound 0");
		Assert.False(Play.Logged("Button_Click"));
		// The fade is expected to be partway after one second; after three more, the track stops
		// and its volume is back at 1.
		Play.Tap("MainMenu fadeOutMusic \"Music\"");
		Engine.Run(1f);
		Assert.InRange(GameObject.Find("Music").audio.volume, 0.1f, 0.8f);
		Engine.Run(3f);
		Assert.True(Play.Logged("Music stops Calm Waters"));
		Assert.Equal(1f, GameObject.Find("Music").audio.volume);
	}

	[Fact]
	public void PlayFXLogsTheNamedEffectOrAnError()
	{
		Play.Boot(game: true, seconds: 1f);
		// Effects are looked up by their child name under FX; an unknown name logs an error
		// instead.
		Play.Tap("FX playEffect Sparkle");
		Assert.True(Play.Logged("Effect Name: Sparkle"));
		Play.Tap("FX playEffect Smoke");
		Assert.True(Play.Logged("[error] ERROR: No Effect was found with name: Smoke."));
	}

	[Fact]
	public void BoardsScaleByPlatform()
	{
		Play.Boot(game: true, seconds: 1f);
		// On the default platform the board keeps scale 1; setting the platform before Instantiate
		// gives 0.9 on Android and 0.8 on iPhone.
		Assert.Equal(1f, GameBase.Inst.BoardObj.transform.localScale.x);
		Application.platform = RuntimePlatform.Android;
		Assert.Equal(0.9f, ((GameObject)Object.Instantiate(GameBase.Inst.Boards[0])).transform.localScale.x);
		Application.platform = RuntimePlatform.IPhonePlayer;
		Assert.Equal(0.8f, ((GameObject)Object.Instantiate(GameBase.Inst.Boards[0])).transform.localScale.y);
	}

	[Fact]
	public void TheDebugButtonDeletesAllSavedData()
	{
		Play.Boot(game: true, seconds: 1f, before: () => PlayerPrefs.SetInt("Sur_HighScore", 10));
		// The debug GUI's Delete Prefs removes every saved key, including the audio setting
		// Sound_Music.
		Player.Do("gui Delete Prefs");
		Assert.False(PlayerPrefs.HasKey("Sur_HighScore") || PlayerPrefs.HasKey("Sound_Music"));
	}

	[Fact]
	public void NumbersAndTimesFormat()
	{
		Play.Boot(game: true, seconds: 1f);
		HUD_PlayerStats stats = GameObject.Find("PlayerStats").GetComponent<HUD_PlayerStats>();
		HUDManager hud = GameObject.Find("_HUDManager").GetComponent<HUDManager>();
		UI_Options_Scores scores = hud.OptionsScreenObj.transform.Find("ScoresObj").GetComponent<UI_Options_Scores>();
		// All three copies of convertNumber must agree. Values below 1,000 are padded to three
		// digits and larger ones are grouped in threes, with inner groups keeping their zeros
		// (20005 gives 20,005).
		foreach (System.Func<int, string> format in new System.Func<int, string>[] { stats.convertNumber, hud.HUD_EndScoreScript.convertNumber, scores.convertNumber })
		{
			Assert.Equal("000", format(0));
			Assert.Equal("042", format(42));
			Assert.Equal("1,234", format(1234));
			Assert.Equal("20,005", format(20005));
			Assert.Equal("1,005,042", format(1005042));
			Assert.Equal("2,000,123", format(2000123));
			Assert.Equal("1,234,567", format(1234567));
		}
		// convertTime writes minutes and two-digit seconds, so 75 seconds gives 1:15.
		Assert.Equal("0:09", stats.convertTime(9));
		Assert.Equal("1:00", stats.convertTime(60));
		Assert.Equal("1:15", stats.convertTime(75));
	}
}
