/*
 * Configures and starts a frame-sequence video from a tab-separated description asset. The asset
 * supplies the audio name, the frame range, the image folder, pixel sizes, the aspect ratio and
 * the frame rate. PlayVideo takes the asset's folder from the given path, points the texture at
 * the image sequence there, replaces the audio clip, then rewinds and plays.
 */
using UnityEngine;
using System.Globalization;

public class VideoLoader : MonoBehaviour {
	public TextAsset VideoConfiguration;
	public string ImagePrefix;
	public AudioSource Audio;
	public VideoTexture_Lite VideoTexture;

	public bool isPlaying {
		get { return (VideoTexture != null) ? VideoTexture.IsPlaying : false; }
	}

	void Start ()
	{
	}

	public void PlayVideo(TextAsset Video, string VideoPath)
	{
		VideoConfiguration = Video;
		string[] temp = Video.text.Split(new string[] {"\t"}, System.StringSplitOptions.RemoveEmptyEntries);
 
        // Keeps the text before the asset name, e.g. "Videos/Intro/config" with name "config"
        // gives "Videos/Intro/".
        int n = VideoPath.IndexOf(Video.name);
        VideoPath = VideoPath.Substring(0, n);

		int FrameFirst = 1;
		int FrameLast = 1;
		float Fps = 0.0f;
		float AspectRatio = 0f;
		int PixelsWide = 0;
		int PixelsHigh = 0;

		// Fields are read by position: 0 audio, 1 and 2 frames, 3 folder, 4 and 5 pixels, 6 aspect
		// ratio, 7 fps.
		string AudioFile = temp [0];
		string Folder = temp [3];
		
		// A failed TryParse sets its target to zero, replacing the initial values above.
		int.TryParse (temp [1], out FrameFirst);
		int.TryParse (temp [2], out FrameLast);
		// The invariant culture keeps the decimal point fixed whatever the device locale.
		float.TryParse (temp [7], NumberStyles.Float, CultureInfo.InvariantCulture, out Fps);
		float.TryParse (temp [6], NumberStyles.Float,  CultureInfo.InvariantCulture, out AspectRatio);
		int.TryParse (temp [4], out PixelsWide);
		int.TryParse (temp [5], out PixelsHigh);

		// clip the audio extension if available
		int nExtension = AudioFile.LastIndexOf (".");
		// Resources.Load paths carry no file extension.
		if (nExtension >= 0) {
			AudioFile = AudioFile.Substring (0, nExtension);
		}

		string NewAudioPath = string.Format ("{0}{1}", VideoPath, AudioFile);
      	string NewTexturePath = string.Format ("{0}{1}/{2}", VideoPath, Folder, ImagePrefix);

		VideoTexture.FPS = Fps;
		VideoTexture.aspectRatio = AspectRatio;
		VideoTexture.firstFrame = FrameFirst;
		VideoTexture.lastFrame = FrameLast;
		VideoTexture.FileName = NewTexturePath;

      	// delete the current one, if any
        if (Audio.clip != null) {
            // Unloads the previous clip before the next one is loaded.
            Resources.UnloadAsset(Audio.clip);
        }

		Audio.clip = Resources.Load (NewAudioPath, typeof(AudioClip)) as AudioClip;

        VideoTexture.Rewind();
        VideoTexture.PlayVideo();
	}

	public void ShowVideo(bool Show)
	{
		VideoTexture.Show (Show);
	}

    public void ShowVideo(bool Show, Texture CurrentTexture)
    {
        VideoTexture.Show(Show, CurrentTexture);
    }
}
