// Stand-in for the Unity engine's assets and sound: Resources read from Assets/Resources, WWW read
// from files (Android's packed StreamingAssets among them), text, textures, clips and sources.
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds, from a WAV header; 0 for other formats.</summary>
		public float length { get; internal set; }
		/// <summary>For a WAV or an empty file.</summary>
		internal bool lengthKnown;

		internal static AudioClip FromFile(string path)
		{
			var clip = new AudioClip { name = Path.GetFileNameWithoutExtension(path) };
			byte[] data = File.ReadAllBytes(path);
			clip.lengthKnown = data.Length == 0;
			if (data.Length >= 44 && System.Text.Encoding.ASCII.GetString(data, 8, 4) == "WAVE")
			{
				int byteRate = BitConverter.ToInt32(data, 28);
				for (int at = 12; at + 8 <= data.Length; at += 8 + BitConverter.ToInt32(data, at + 4))
				{
					if (System.Text.Encoding.ASCII.GetString(data, at, 4) == "data" && byteRate > 0)
					{
						clip.length = (float)BitConverter.ToInt32(data, at + 4) / byteRate;
						clip.lengthKnown = true;
						break;
					}
				}
			}
			return clip;
		}
	}

	public static class Resources
	{
		/// <summary>Reads dataPath/Resources/path with its extension left out; null when absent.</summary>
		public static Object Load(string path)
		{
			string baseName = Path.Combine(Application.dataPath, "Resources", path ?? string.Empty);
			foreach (string ext in new[] { ".txt", ".xml", ".bytes", ".png", ".jpg", ".wav", ".mp3", ".ogg" })
			{
				string file = baseName + ext;
				if (!File.Exists(file)) continue;
				string name = Path.GetFileName(path);
				switch (ext)
				{
					case ".png":
					case ".jpg":
						return new Texture { name = name };
					case ".wav":
					case ".mp3":
					case ".ogg":
						return AudioClip.FromFile(file);
					default:
						return new TextAsset { name = name, text = File.ReadAllText(file) };
				}
			}
			return null;
		}

		public static void UnloadUnusedAssets() { }
	}

	/// <summary>Reads jar:file://X!/assets/Y from X/StreamingAssets/Y, and file://P from P.</summary>
	public class WWW
	{
		readonly string file;
		public readonly string error;

		public WWW(string url)
		{
			const string jar = "jar:file://";
			if (url.StartsWith(jar) && url.Contains("!/assets/"))
			{
				int bang = url.IndexOf("!/assets/");
				file = Path.Combine(url.Substring(jar.Length, bang - jar.Length), "StreamingAssets", url.Substring(bang + 9));
			}
			else if (url.StartsWith("file://"))
			{
				file = url.Substring(7);
			}
			if (file == null || !File.Exists(file)) error = "Couldn't open " + url;
		}

		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			return error == null ? AudioClip.FromFile(file) : null;
		}
	}

	/// <summary>A clip of known length that has played through stops, unless it loops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		float level = 1f;
		[NonSerialized] bool playing;
		[NonSerialized] float startTime;

		public float volume { get { return level; } set { level = Math.Clamp(value, 0f, 1f); } }

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || !clip.lengthKnown || Time.time - startTime < clip.length); }
		}

		public float time
		{
			get { return Time.time - startTime; }
			set { startTime = Time.time - value; }
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop() { playing = false; }

		public void PlayOneShot(AudioClip oneShot)
		{
			Console.WriteLine("[Sound] " + (oneShot == null ? "none" : oneShot.name));
		}

		internal override void EngineEnabled() { if (playOnAwake && clip != null) Play(); }
	}
}
