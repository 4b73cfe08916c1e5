// Stand-in for the plain parts of the Unity engine that the game's scripts use: vectors, colours,
// time, input, logging, the application, player preferences, and the engine's simple components.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static bool operator ==(Vector3 a, Vector3 b) { Vector3 d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>The upper bound is left out.</summary>
		public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 480, whereas Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	/// <summary>Game time grows by a fixed 1/30 s a frame.</summary>
	public static class Time
	{
		internal const float FrameStep = 1f / 30f;
		/// <summary>
		/// Game time is the frame count divided by 30, not elapsed real time, so it ignores how
		/// long a frame actually takes.
		/// </summary>
		public static float time { get { return (float)(Host.FrameCount / 30.0); } }
	}

	/// <summary>A key the host pressed is down for the next frame.</summary>
	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Host.keys.Contains(key); }
		/// <summary>
		/// GetKeyDown gives the same answer as GetKey here, true for the one frame after the host
		/// pressed the key, while Unity separates the first frame of a press from a held key.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[Log] " + message); }
		public static void LogWarning(object message) { Console.WriteLine("[Warning] " + message); }
		public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
	}

	public static class Application
	{
		/// <summary>Unity's data folder; the host sets it.</summary>
		public static string dataPath { get; set; }
		public static string persistentDataPath { get; set; }
		public static string loadedLevelName { get; internal set; }

		/// <summary>Loads the level at the end of the frame.</summary>
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		public static void Quit() { Host.QuitRequested = true; }
		/// <summary>
		/// Prints the URL instead of opening a browser as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[URL] " + url); }
	}

	/// <summary>Kept in a file in persistentDataPath, so the values last between runs.</summary>
	public static class PlayerPrefs
	{
		/// <summary>
		/// Each get parses the whole file and each set rewrites it at once, unlike Unity, which
		/// keeps the values in a platform store.
		/// </summary>
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Read()
		{
			var prefs = new Dictionary<string, string>();
			if (File.Exists(FilePath))
			{
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			}
			return prefs;
		}

		static void Write(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in prefs) lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}

		public static bool HasKey(string key) { return Read().ContainsKey(key); }
		public static string GetString(string key) { return Read().TryGetValue(key, out string v) ? v : string.Empty; }
		public static void SetString(string key, string value) { Write(key, value); }
		public static int GetInt(string key) { return int.TryParse(GetString(key), out int v) ? v : 0; }
		public static void SetInt(string key, int value) { Write(key, value.ToString()); }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1);
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	/// <summary>Editor drawing: nothing to do here.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
