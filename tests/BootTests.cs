/*
 * Boots the player with Play.Boot and checks startup: the branding intro, one loading tip from
 * Scenes.Tips that stays on screen into the menu, and the first track playing. It also checks
 * which menu buttons show for the saved progress and store connection, and that a duplicate
 * _PlayScene loses only its script.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootShowsBrandingThenOneTipIntoTheMenuWithMusic()
	{
		Play.Boot(seconds: 0.2f);
		Assert.True(GameObject.Find("Branding").animation.IsPlaying("DRAREBEXLogo_Intro"));
		Engine.Run(1f);
		string tip = Play.Label("MessageLbl");
		Assert.Contains(tip, Scenes.Tips);
		Engine.Run(1f);
		Assert.True(ShellManager.Inst);
		// The same tip must still be on the menu scene's loading screen, so its text carries
		// across the scene change.
		Assert.Contains("LoadingScreen/MessageObj/MessageLbl \"" + tip + "\"", Play.Screen);
		Engine.Run(10f);
		Assert.DoesNotContain("MessageLbl", Play.Screen);
		Assert.Null(GameObject.Find("_InitManager"));
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(Play.Logged("Music plays Calm Waters"));
		Assert.Contains("MainMenu/StoreBtnObj", Play.Screen);
		Assert.DoesNotContain("BtnClear_", Play.Screen);
	}

	[Fact]
	public void ClearButtonsShowOnlyForModesWithProgressAndStoreOnlyWhenConnected()
	{
		Play.Boot(before: () => PlayerPrefs.SetInt("Sur_PlayerLevel", 2));
		Assert.Contains("MainMenu/BtnClear_Survival", Play.Screen);
		Assert.DoesNotContain("BtnClear_Timed", Play.Screen);
		Play.Store.Connected = false;
		Play.Tap("MainMenu checkStoreState");
		Assert.False(Play.Shown("StoreBtnObj"));
	}

	[Fact]
	public void PlaySceneStartsTheGameDropsDuplicatesAndDeleteOnLoadKeepsTheObject()
	{
		Play.Boot(game: true, seconds: 3f);
		Assert.Single(Engine.Objects, o => o.name == "_PlayScene");
		Assert.Equal(GameManager.GameType.Survival, Play.GM.GameSetType);
		Assert.True(Play.Shown("Board_8(Clone)"));

		// Built inactive so that DeleteOnLoad is set before SetActive(true) wakes the component.
		GameObject go = new GameObject("_PlayScene");
		go.SetActive(false);
		go.AddComponent<PlayScene>().DeleteOnLoad = true;
		go.SetActive(true);
		Engine.RunFrame();
		Assert.True(go);
		Assert.Null(go.GetComponent<PlayScene>());
	}
}
