// Stand-in for the Unity 4 engine's value types and static services: Vector3, Color, Rect, Mathf,
// Random, Debug, Screen, GUI, HideInInspector, PlayerPrefs (in memory, written through to a file when
// one is set) and Resources (the assets registered by path).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y) : this(x, y, 0f) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		// Halves round to the even neighbour, as in Unity.
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Max(0f, Math.Min(1f, t)); }
	}

	public static class Random
	{
		static System.Random generator = new System.Random(0);
		public static int seed { set { generator = new System.Random(value); } }
		// The upper bound is excluded.
		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Print("[error] " + message); }
	}

	public static class Screen
	{
		public static int height { get { return 480; } }
	}

	public static class GUI
	{
		// True once for the button the player was told to click.
		public static bool Button(Rect position, string text)
		{
			if (text != Engine.click) return false;
			Engine.click = null;
			return true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string path;

		// The file the prefs are kept in; setting it reads it. Null keeps them in memory only.
		public static string FilePath
		{
			get { return path; }
			set
			{
				path = value;
				prefs.Clear();
				if (path == null || !File.Exists(path)) return;
				foreach (string line in File.ReadAllLines(path))
				{
					string[] part = line.Split('\t');
					if (part.Length == 3) prefs[part[0]] = part[1] == "i" ? (object)int.Parse(part[2]) : part[2];
				}
			}
		}

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; Save(); }
		public static void SetString(string key, string value) { prefs[key] = value; Save(); }
		public static void DeleteKey(string key) { prefs.Remove(key); Save(); }
		public static void DeleteAll() { prefs.Clear(); Save(); }

		public static void Save()
		{
			if (path != null) File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
		}
	}

	public static class Resources
	{
		// The assets by path, as the scene data registers them.
		public static Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		public static Object Load(string path) { Object o; return Assets.TryGetValue(path, out o) ? o : null; }
	}
}
