// Stand-in for the MobileMovieTexture video plug-in: it "plays" a file of StreamingAssets for a
// short fixed game time and prints what it plays; a missing file logs an error and does not play.
using System;
using UnityEngine;

public class MobileMovieTexture : MonoBehaviour
{
	const float PlayTime = 1f;
	public string Path;
	float started = float.MinValue;

	public bool isPlaying { get { return Time.time - started < PlayTime; } }

	public void Play()
	{
		if (!System.IO.File.Exists(System.IO.Path.Combine(Application.dataPath, "StreamingAssets", Path ?? string.Empty)))
		{
			Debug.LogError("Video file not found: " + Path);
			return;
		}
		Console.WriteLine("[Video] " + Path);
		started = Time.time;
	}
}
