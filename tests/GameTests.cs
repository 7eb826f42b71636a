/*
 * Drives whole games through Play: it starts a mode from the menu or with Play.Start, flips pairs
 * with Play.Pair and clears boards with Play.ClearBoard, then reads labels, visibility,
 * PlayerPrefs and the log. Together the tests pin down scoring, star power, hearts, the timer,
 * level flow, saving, ads and achievements.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GameTests
{
	[Fact]
	public void AModeFromTheMenuResumesItsSavedLevelAndScore()
	{
		// Tim_ is the Timed prefix. Level 3 is expected to deal the sixteen-tile board, and 1234
		// to show grouped as 1,234.
		Play.Boot(before: () => { PlayerPrefs.SetInt("Tim_PlayerLevel", 3); PlayerPrefs.SetInt("Tim_CurrentGameScore", 1234); });
		Play.Tap("MainMenu btnSetTimed");
		Engine.Run(1f);
		Assert.True(Play.Shown("MessageLbl"));
		// One second after the tap, the music is expected to be fading, so its volume is below
		// 0.9.
		Assert.InRange(GameObject.Find("Music").audio.volume, 0f, 0.9f);
		Engine.Run(5f);
		Assert.False(ShellManager.Inst);
		Assert.Equal(GameManager.GameType.Timed, Play.GM.GameSetType);
		Assert.True(Play.Shown("Board_16(Clone)"));
		Assert.Equal("3", Play.Label("LevelLbl"));
		Assert.Equal("1,234", Play.Label("PointsLbl"));
		Assert.False(Play.Shown("Hearts"));
	}

	[Fact]
	public void TapsFlipPairsThatScoreAndVanishOrFlipBack()
	{
		Play.Start("btnSetSurvival", () => PlayerPrefs.SetString("PlayerTheme", "Fruit"));
		Assert.Equal("1", Play.Label("LevelLbl"));
		// Survival starts at six hearts; the wrong pair below costs one, leaving five.
		Assert.Equal("6", Play.Label("HeartsLbl"));
		Assert.Contains("Board_8(Clone)/Tile_1/TileRoot/TileFace texture Fruit_", Play.Screen);

		Tile[] wrong = Play.Pair(false);
		// After a wrong pair, both tiles can be tapped again and no first tile stays selected.
		Assert.True(wrong[0].collider.enabled && wrong[1].collider.enabled);
		Assert.Null(GameBase.Inst.TileOne);
		Assert.Equal("5", Play.Label("HeartsLbl"));

		Tile[] pair = Play.Pair(true);
		// The first tile of a matched pair is destroyed, which Object's bool conversion reports as
		// false, while the second tile still shows the points.
		Assert.False(pair[0]);
		Assert.Equal("+50", pair[1].TileScoreLbl.text);
		Assert.Equal("100", Play.Label("PointsLbl"));
	}

	[Fact]
	public void QuickMatchesRaiseStarPowerWhichFallsBackWhenItsTimerRunsOut()
	{
		Play.Boot(game: true, seconds: 3f);
		// A first match leaves the multiplier label at 0 (power 1), and a second quick match
		// raises it to 2x while the level score is 100 + 100 = 200.
		Play.Pair(true);
		Assert.Equal("0", Play.Label("StarLbl"));
		Play.Pair(true);
		Assert.Equal("2x", Play.Label("StarLbl"));
		Assert.Equal("2x", Play.Label("StarPowerNumText"));
		Assert.Equal(200, GameBase.Inst.LevelScore);
		// Five idle seconds let the star timer run out, which drops the power back to 1.
		Engine.Run(5f);
		Assert.Equal(1, Play.GM.PlayerStarPower);
		Assert.Equal("0", Play.Label("StarLbl"));
	}

	[Fact]
	public void StarPowerStopsAtEightWithoutAPopUp()
	{
		Play.Boot(game: true, seconds: 3f);
		Play.Pair(true);
		// Setting the power to 7 after one match makes the next match land on the cap of 8. At the
		// cap no pop-up shows, and a further match shows +400, eight times the +50 seen at power
		// 1.
		Play.GM.PlayerStarPower = 7;
		Play.Pair(true);
		Assert.Equal(8, Play.GM.PlayerStarPower);
		Assert.False(Play.Shown("StarPowerObj"));
		Assert.Equal("+400", Play.Pair(true)[0].TileScoreLbl.text);
		Assert.Equal(8, Play.GM.PlayerStarPower);
	}

	[Fact]
	public void NoHeartsLeftLosesTheLevelAndExitWipesTheRun()
	{
		Play.Start("btnSetSurvival", () => PlayerPrefs.SetInt("Sur_PlayerLevel", 1));
		// Six hearts minus four wrong pairs leaves 2, which is expected to show the warning; two
		// more wrong pairs reach 0 and lose the level.
		for (int i = 0; i < 4; i++) Play.Pair(false);
		Assert.Equal("2", Play.Label("HeartsLbl"));
		Assert.True(Play.Shown("WarningObj"));
		Play.Pair(false);
		Play.Pair(false);
		Assert.Equal(GameManager.GameState.Lose, Play.GM.PlayerState);
		Assert.True(Play.Shown("LevelScoreBG_Lose"));
		Assert.False(Play.Shown("NextLvlButton"));
		Play.Tap("EndScore btnNextScreen");
		Engine.Run(2f);
		Assert.Equal("GAME OVER", Play.Label("FinalMsgText"));
		Assert.False(Play.Shown("NextLvlButton"));
		// Exiting after a loss is expected to wipe the run's saved level, keep the high score and
		// return to the menu.
		Play.Tap("EndScore exitGameBtn");
		Engine.Run(10f);
		Assert.False(PlayerPrefs.HasKey("Sur_PlayerLevel"));
		Assert.True(PlayerPrefs.HasKey("Sur_HighScore"));
		Assert.True(ShellManager.Inst);
	}

	[Fact]
	public void TheTimedClockRunsOutAndZenIsNeverLost()
	{
		Play.Start("btnSetTimed");
		// The clock starts just under a minute. Running PlayerTime - 9 seconds leaves 9, shown as
		// 0:09 with the warning, and ten more seconds run it out.
		Assert.Matches("^0:5[0-9]$", Play.Label("TimerLbl"));
		Engine.Run(Play.GM.PlayerTime - 9f);
		Assert.Equal("0:09", Play.Label("TimerLbl"));
		Assert.True(Play.Shown("WarningObj"));
		Engine.Run(10f);
		Assert.Equal(GameManager.GameState.Lose, Play.GM.PlayerState);

		Play.Start("btnSetZen");
		// In Zen, eight wrong pairs and two minutes are expected to change nothing, and neither
		// hearts nor a timer are shown.
		for (int i = 0; i < 8; i++) Play.Pair(false);
		Engine.Run(120f);
		Assert.Equal(GameManager.GameState.Active, Play.GM.PlayerState);
		Assert.False(Play.Shown("Hearts") || Play.Shown("Timer"));
	}

	[Fact]
	public void ClearingTheBoardBanksTheScoreAndNextLevelDealsTheNextBoard()
	{
		Play.Start("btnSetSurvival");
		Play.Pair(false);
		Play.ClearBoard();
		// The pair missed above leaves 5 hearts for the heart bonus, and the board's four matches
		// give the 4x multiplier.
		Assert.Equal("LEVEL  1", Play.Label("Level_Text"));
		Assert.Equal("5", Play.Label("Hearts_Num"));
		Assert.Equal("(  x100 )", Play.Label("Hearts_Notes"));
		Assert.Equal("4x", Play.Label("Star_Num"));
		Assert.Equal("TOTAL", Play.Label("Total_Text"));
		// (100 + 100 + 200 + 300 in matches + 5 hearts x 100) x 4
		Assert.Equal("4,800", Play.Label("LevelScore_Text"));
		// Clearing the board already saves the next level and the banked score, before Next is
		// tapped.
		Assert.Equal(2, PlayerPrefs.GetInt("Sur_PlayerLevel"));
		Assert.Equal(4800, PlayerPrefs.GetInt("Sur_CurrentGameScore"));
		Assert.True(Play.Shown("FinalHighscoreObj"));

		Play.Tap("EndScore btnNextScreen");
		Engine.Run(2f);
		Assert.Equal("4,800", Play.Label("FinalScore_Text"));
		Assert.Contains(Play.Label("FinalMsgText"), Scenes.WinMessages);
		Play.Tap("EndScore btnNextLevel");
		Engine.Run(1f);
		// Level 2 deals the twelve-tile board and carries 4,800 into the points label.
		Assert.True(Play.Shown("Board_12(Clone)"));
		Assert.Equal("2", Play.Label("LevelLbl"));
		Assert.Equal("4,800", Play.Label("PointsLbl"));
		Assert.True(Play.Shown("BtnPauseObj"));

		Play.ClearBoard();
		// A second clear shows the earlier 4,800 with a plus sign, and exiting from here shows a
		// confirm message.
		Assert.Equal("4,800", Play.Label("PrevScore_Text"));
		Assert.Equal("+", Play.Label("PlusIcon_Text"));
		Play.Tap("EndScore exitGameBtn");
		Engine.Run(1f);
		Assert.True(Play.Shown("ConfirmMessage"));
	}

	[Fact]
	public void TimedAndZenLevelScoresTakeTheirModesBonus()
	{
		Play.Start("btnSetTimed");
		Play.ClearBoard();
		GameManager gm = Play.GM;
		// Timed adds ten points per whole second left, before the multiplier. For example, with 40
		// seconds left, a level score of 700 and 4x, the score is (700 + 400) x 4 = 4,400.
		int seconds = Mathf.RoundToInt(gm.PlayerTime);
		Assert.Equal(seconds.ToString(), Play.Label("Time_Num"));
		Assert.Equal("SEC.   (  x10 )", Play.Label("Time_Notes"));
		Assert.Equal((GameBase.Inst.LevelScore + seconds * 10) * gm.PlayerStarPower, gm.PlayerScore);

		Play.Start("btnSetZen");
		Play.ClearBoard();
		// Zen adds no bonus, so the score is the level score times the multiplier, and its level
		// is saved as Zen_Level.
		Assert.Equal(GameBase.Inst.LevelScore * Play.GM.PlayerStarPower, Play.GM.PlayerScore);
		Assert.False(Play.Shown("Hearts_Num") || Play.Shown("Time_Num"));
		Assert.Equal(2, PlayerPrefs.GetInt("Zen_Level"));
	}

	[Fact]
	public void TheBadgeAndLeaderboardOnlyGreetANewBest()
	{
		// A saved best of 999999 is not beaten by one board, so no badge shows, nothing is
		// submitted to the leaderboard and the best is unchanged.
		Play.Boot(game: true, seconds: 3f, before: () => PlayerPrefs.SetInt("Sur_HighScore", 999999));
		Play.ClearBoard();
		Assert.False(Play.Shown("FinalHighscoreObj"));
		Assert.False(Play.Logged("Leaderboard"));
		Assert.Equal(999999, PlayerPrefs.GetInt("Sur_HighScore"));
	}

	[Fact]
	public void AdsFollowTheirScheduleUnlessRemoveAdsIsBoughtAndAchievementsUnlock()
	{
		// Advertisement.Shows is read first and later compared against this starting value,
		// because the count carries across boots.
		int shows = Advertisement.Shows;
		// Clearing level 4 is expected to show no ad and to unlock Survival_Level_5;
		// Maximum_Multiplier is logged exactly when the board ended at power 8.
		Play.Boot(game: true, seconds: 3f, before: () => PlayerPrefs.SetInt("Sur_PlayerLevel", 4));
		Play.ClearBoard();
		Play.Tap("EndScore btnNextScreen");
		Engine.Run(1f);
		Assert.Equal(shows, Advertisement.Shows);
		Assert.True(Play.Logged("Achievement unlocked: Survival_Level_5"));
		Assert.True(Play.Logged("Achievement unlocked: Maximum_Multiplier") == (Play.GM.PlayerStarPower == 8));

		// Clearing level 3 shows one ad. With 1,900,000 already banked, the total passes one
		// million and unlocks Made_My_First_Million, but Double_My_Million is not logged.
		Play.Boot(game: true, seconds: 3f, before: () => { PlayerPrefs.SetInt("Sur_PlayerLevel", 3); PlayerPrefs.SetInt("Sur_CurrentGameScore", 1900000); });
		Play.ClearBoard();
		Play.Tap("EndScore btnNextScreen");
		Engine.Run(1f);
		Assert.Equal(shows + 1, Advertisement.Shows);
		Assert.True(Play.Logged("Achievement unlocked: Made_My_First_Million"));
		Assert.False(Play.Logged("Double_My_Million"));

		// With Remove_Ads bought, clearing the same level 3 adds no ad show.
		Play.Boot(game: true, seconds: 3f, before: () => { PlayerPrefs.SetInt("Sur_PlayerLevel", 3); Play.Store.MarkPurchased("Remove_Ads"); });
		Play.ClearBoard();
		Play.Tap("EndScore btnNextScreen");
		Assert.Equal(shows + 1, Advertisement.Shows);
	}

	[Fact]
	public void PauseStopsTapsAndClockAndExitResumesLaterFromTheLevelStart()
	{
		Play.Start("btnSetTimed", () => { PlayerPrefs.SetInt("Tim_PlayerLevel", 2); PlayerPrefs.SetInt("Tim_CurrentGameScore", 500); });
		Play.Pair(true);
		Play.Tap("Pause pauseButton");
		float time = Play.GM.PlayerTime;
		// Pair(true) above removed one pair, so this taps the first of Tile_1 to Tile_3 still on
		// screen; while paused, that tile must not become selected.
		Play.Tap("_GameManager tileClicked " + new[] { "Tile_1", "Tile_2", "Tile_3" }.First(Play.Shown));
		Engine.Run(5f);
		// The clock stays frozen while paused and runs again after Continue.
		Assert.Equal(time, Play.GM.PlayerTime);
		Assert.Null(GameBase.Inst.TileOne);
		Play.Tap("Pause btnContinueGame");
		Engine.Run(1f);
		Assert.True(Play.Shown("BtnPauseObj") && !Play.Shown("PauseMenu"));
		Assert.True(Play.GM.PlayerTime < time);

		Play.Tap("Pause pauseButton");
		Play.Tap("Pause btnOptions");
		Engine.Run(1f);
		Assert.True(Play.Shown("Options"));
		Play.Tap("Options btnCloseOptions");
		Engine.Run(1f);
		Assert.True(Play.Shown("PauseMenu") && !Play.Shown("Options"));
		Play.Tap("Pause btnExitGame");
		Engine.Run(1f);
		Play.Tap("Pause btnCancelExit");
		Engine.Run(1f);
		Assert.True(Play.Shown("PauseMenu") && !Play.Shown("ConfirmMessage"));
		Play.Tap("Pause btnExitGame");
		Engine.Run(1f);
		Play.Tap("Pause btnConfirmExit");
		Engine.Run(2f);
		Assert.True(ShellManager.Inst);
		Engine.Run(3f);
		// The game scene's managers are gone a few seconds after the menu returns.
		Assert.Null(GameObject.Find("_HUDManager"));
		Assert.Null(GameObject.Find("_GameManager"));

		Play.Tap("MainMenu btnSetTimed");
		Engine.Run(6f);
		// Resuming restores level 2 and 500, the score at the start of the level, without the pair
		// matched before exiting.
		Assert.Equal("2", Play.Label("LevelLbl"));
		Assert.Equal("500", Play.Label("PointsLbl"));
	}

	[Fact]
	public void SavingKeepsEachModesBestAndSubmitsANewBestScore()
	{
		Play.Boot(game: true, seconds: 3f);
		Save_Player save = GameObject.Find("_GameManager").GetComponent<Save_Player>();
		Play.GM.PlayerScore = 5000;
		Play.GM.PlayerLevel = 4;
		// With level 4 in progress, HighLevel is saved as 3, one less than the current level; the
		// new best of 5000 is stored and submitted.
		save.SaveGameState();
		Assert.Equal(5000, PlayerPrefs.GetInt("Sur_HighScore"));
		Assert.Equal(3, PlayerPrefs.GetInt("Sur_HighLevel"));
		Assert.True(Play.Logged("Leaderboard SURVIVAL: best 5000"));
		Engine.Log.Clear();
		Play.GM.PlayerScore = 100;
		Play.GM.PlayerLevel = 2;
		// A lower score and level leave both bests alone and submit nothing, but the current score
		// is still saved.
		save.SaveGameState();
		Assert.Equal(5000, PlayerPrefs.GetInt("Sur_HighScore"));
		Assert.Equal(3, PlayerPrefs.GetInt("Sur_HighLevel"));
		Assert.Equal(100, PlayerPrefs.GetInt("Sur_CurrentGameScore"));
		Assert.False(Play.Logged("Leaderboard"));
	}
}
