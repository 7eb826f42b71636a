// Stands in for the engine's player: boots from _PlayScene, runs the frames, turns the lines on
// standard input into taps as NGUI's button messages send them, and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Player
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		PlayerPrefs.FilePath = args.FirstOrDefault(a => a != "Game") ?? "playerprefs.txt";
		Boot(args.Contains("Game"));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Console.Write(Do(line));
		}
	}

	// As the game's first scene does: a _PlayScene that loads Init, or the game itself.
	public static void Boot(bool game)
	{
		GameObject boot = new GameObject("_PlayScene");
		boot.SetActive(false);
		boot.AddComponent<PlayScene>().SceneSelect = game ? PlayScene.SceneToPlay.Game : PlayScene.SceneToPlay.Shell;
		boot.SetActive(true);
	}

	// Runs one line: OBJECT FUNCTION [ARG], wait SECONDS, screen or gui TEXT; returns what it shows.
	public static string Do(string line)
	{
		string[] word = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0) return string.Empty;
		switch (word[0])
		{
		case "wait":
			Engine.Run(float.Parse(word[1], CultureInfo.InvariantCulture));
			return string.Empty;
		case "screen":
			return Screen();
		case "gui":
			Engine.Click(line.Trim().Substring(4));
			Engine.RunFrame();
			return string.Empty;
		}
		GameObject target = GameObject.Find(word[0]);
		if (target == null || word.Length < 2) return "No active object " + word[0] + " to tap\n";
		// NGUI delivers no tap to a button whose collider is off.
		Collider collider = target.GetComponent<Collider>();
		if (collider != null && !collider.enabled) return word[0] + " is locked\n";
		target.SendMessage(word[1], word.Length > 2 ? Arg(word[2]) : null);
		return string.Empty;
	}

	// The active object of that name, else a number, else the text; a text in quotes stays text.
	static object Arg(string text)
	{
		int number;
		float fraction;
		if (text.Length > 1 && text.StartsWith("\"") && text.EndsWith("\"")) return text.Substring(1, text.Length - 2);
		GameObject go = GameObject.Find(text);
		if (go != null) return go;
		if (int.TryParse(text, out number)) return number;
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out fraction)) return fraction;
		return text;
	}

	// Each active object with no active child, by its path, with what it shows.
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder();
		foreach (GameObject go in Engine.Objects)
		{
			if (go.transform.Cast<Transform>().Any(t => t.gameObject.activeSelf)) continue;
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
			screen.Append(path);
			UILabel label = go.GetComponent<UILabel>();
			UITexture texture = go.GetComponent<UITexture>();
			UISprite sprite = go.GetComponent<UISprite>();
			UISlider slider = go.GetComponent<UISlider>();
			Renderer renderer = go.GetComponent<Renderer>();
			if (label != null) screen.Append(" \"" + label.text + "\"");
			if (texture != null) screen.Append(" texture " + texture.mainTexture);
			if (sprite != null) screen.Append(" sprite " + sprite.spriteName);
			if (slider != null) screen.Append(" slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
			if (renderer != null) screen.Append(" texture " + renderer.material.mainTexture);
			screen.Append('\n');
		}
		return screen.ToString();
	}
}
