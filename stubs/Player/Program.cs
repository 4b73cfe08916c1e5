// The host's part of the Unity player: sets the data folders, registers the scenes, loads "Intro",
// runs frames and reads typed commands (look, click, press, release, key, wait, type, gui, quit),
// one a line, from standard input. NGUI's input is done here: a click sends OnPress and OnClick.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Player
{
	public static int Main(string[] args)
	{
		int save = Array.IndexOf(args, "--save");
		// Without a "--save" flag followed by a path, saves go to a folder named .archangel in the
		// user's home folder.
		string saveDir = save >= 0 && save + 1 < args.Length ? args[save + 1]
			: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".archangel");
		string dir = Directory.GetCurrentDirectory();
		while (dir != null && !Directory.Exists(Path.Combine(dir, "Assets", "Resources"))) dir = Path.GetDirectoryName(dir);
		if (dir == null)
		{
			Console.WriteLine("[Player] no Assets folder found from " + Directory.GetCurrentDirectory());
			return 1;
		}
		Start(Path.Combine(dir, "Assets"), Path.GetFullPath(saveDir));
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Run(line)) break;
		}
		return 0;
	}

	public static void Start(string dataPath, string persistentDataPath)
	{
		Application.dataPath = dataPath;
		Application.persistentDataPath = persistentDataPath;
		Host.QuitRequested = false;
		Scenes.Register();
		Host.LoadLevel("Intro");
	}

	/// <summary>Runs one command; false once the game has quit.</summary>
	public static bool Run(string line)
	{
		string[] parts = line.Trim().Split(' ', 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
		switch (parts[0])
		{
			case "look":
				Look();
				return true;
			case "quit":
				return false;
			case "wait":
				// "wait 1.5" runs 45 frames, because game time grows by a fixed 1/30 s per frame;
				// the loop stops early if the game quits.
				int frames = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 30);
				for (int i = 0; i < frames && !Host.QuitRequested; i++) Host.Frame();
				break;
			case "click":
			case "press":
			case "release":
				GameObject target = Find(arg);
				if (target == null) Console.WriteLine("[Player] nothing clickable is named " + arg);
				Host.Frame(() =>
				{
					if (target == null) return;
					// A click sends OnPress(true), OnPress(false) and OnClick in one frame;
					// "press" sends only the first and "release" only the second.
					if (parts[0] != "release") target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
					if (parts[0] != "press") target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
					if (parts[0] == "click") target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				});
				break;
			case "key":
				Host.PressKey(Enum.Parse<KeyCode>(arg, true));
				Host.Frame();
				break;
			case "type":
				Host.Type(arg);
				Host.Frame();
				break;
			case "gui":
				Host.ClickGui(arg);
				Host.Frame();
				Host.Frame();
				break;
			default:
				Console.WriteLine("[Player] commands: look, click NAME|N, press NAME|N, release NAME|N, key KEY, wait SECONDS, type TEXT, gui LABEL, quit");
				return true;
		}
		if (Host.QuitRequested) Console.WriteLine("[Player] the game quit");
		return !Host.QuitRequested;
	}

	static List<GameObject> Tree()
	{
		var tree = new List<GameObject>();
		void Walk(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			tree.Add(go);
			foreach (Transform child in go.transform) Walk(child.gameObject);
		}
		foreach (GameObject root in Host.Objects.Where(o => o.transform.parent == null)) Walk(root);
		return tree;
	}

	static bool Clickable(GameObject go) { return go.collider != null && go.collider.enabled; }

	/// <summary>An object by its number in the look, its name, or a room item's key.</summary>
	static GameObject Find(string arg)
	{
		List<GameObject> clickable = Tree().Where(Clickable).ToList();
		// Numbers count from 1 over the clickable objects, in the same order as look prints their
		// [n] tags.
		if (int.TryParse(arg, out int n)) return n >= 1 && n <= clickable.Count ? clickable[n - 1] : null;
		return clickable.FirstOrDefault(o => o.name == arg || o.GetComponent<ItemClickedBehavior>()?.Key == arg);
	}

	static void Look()
	{
		Console.WriteLine("Level " + Application.loadedLevelName);
		int n = 0;
		foreach (GameObject go in Tree())
		{
			var shows = new List<string>();
			if (go.transform.localPosition != Vector3.zero) shows.Add("at " + go.transform.position);
			if (go.transform.localScale != Vector3.one) shows.Add("scale " + go.transform.localScale);
			if (go.GetComponent<ItemClickedBehavior>() is ItemClickedBehavior item) shows.Add("key " + item.Key);
			if (go.GetComponent<UITexture>() is UITexture texture && texture.enabled && texture.mainTexture != null) shows.Add("texture " + texture.mainTexture.name);
			if (go.GetComponent<UISprite>() is UISprite sprite) shows.Add("sprite " + sprite.spriteName);
			if (go.GetComponent<Camera>() is Camera camera) shows.Add("size " + camera.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture));
			if (go.GetComponent<Animation>() is Animation animation && animation.isPlaying) shows.Add("animating " + animation.clip.name);
			if (go.GetComponent<MobileMovieTexture>() is MobileMovieTexture movie && movie.isPlaying) shows.Add("video " + movie.Path);
			foreach (AudioSource source in go.GetComponentsInChildren<AudioSource>().Where(s => s.gameObject == go && s.isPlaying)) shows.Add("playing " + source.clip.name);
			int depth = 0;
			for (Transform t = go.transform.parent; t != null; t = t.parent) depth++;
			Console.WriteLine("{0}{1}{2}{3}", new string(' ', 2 * depth + 2), Clickable(go) ? "[" + ++n + "] " : "", go.name, shows.Count > 0 ? ": " + string.Join(", ", shows) : "");
		}
		foreach (string drawn in Host.Gui) Console.WriteLine("  GUI " + drawn.Replace("\n", " "));
	}
}
