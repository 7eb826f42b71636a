using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the player does: boots from _PlayScene, taps, runs game time, reads the screen.
static class Play
{
	public static void Boot(bool game = false, float seconds = 12f, Action before = null)
	{
		Engine.Reset();
		typeof(GameService).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Scenes.Register();
		if (before != null) before();
		Player.Boot(game);
		Engine.Run(seconds);
	}

	// From the main menu into the game in a mode (btnSetSurvival, btnSetTimed or btnSetZen).
	public static void Start(string mode, Action before = null)
	{
		Boot(before: before);
		Tap("MainMenu " + mode);
		Engine.Run(6f);
	}

	public static void Tap(string line) { Assert.Equal(string.Empty, Player.Do(line)); }
	public static string Screen { get { return Player.Screen(); } }
	public static bool Logged(string text) { return Engine.Log.Any(l => l.Contains(text)); }
	public static string Label(string name) { return Engine.Objects.Last(o => o.name == name).GetComponent<UILabel>().text; }
	public static bool Shown(string name) { return GameObject.Find(name) != null; }
	public static GameManager GM { get { return GameObject.Find("_GameManager").GetComponent<GameManager>(); } }
	public static GameStore Store { get { return GameService.Inst.GameServiceManager.Store; } }

	static Tile[] Tiles { get { return GameBase.Inst.BoardObj.transform.Cast<Transform>().Select(t => t.GetComponent<Tile>()).Where(t => t.collider.enabled).ToArray(); } }
	public static Texture Face(Tile tile) { return tile.TileFace.renderer.material.mainTexture; }

	// Taps two tiles that match, or not, and lets them play out.
	public static Tile[] Pair(bool match)
	{
		Tile first = Tiles[0];
		Tile second = Tiles.Skip(1).First(t => (Face(t) == Face(first)) == match);
		Tap("_GameManager tileClicked " + first.name);
		Tap("_GameManager tileClicked " + second.name);
		Engine.Run(1f);
		return new[] { first, second };
	}

	public static void ClearBoard()
	{
		while (Tiles.Length > 0) Pair(true);
		Engine.Run(3f);
	}
}
