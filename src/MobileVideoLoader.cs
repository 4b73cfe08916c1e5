/*
 * Plays a movie through a mobile movie texture, loads a matching audio clip alongside it, and
 * shows or hides the display surface.
 */
using UnityEngine;
using System.Collections;


public class MobileVideoLoader : MonoBehaviour {
    public string VideoFile;
    public AudioSource Audio;
    public MobileMovieTexture VideoTexture;
    public GameObject Surface;

    public bool isPlaying {
        get { return (VideoTexture != null) ? VideoTexture.isPlaying : false; }
    }

    void Start() {
		
	}
	
	public void PlayVideo(string VideoPath) {
        // The coroutine runs until it waits on its download, so the video's Play call happens
        // before the sound is ready.
        StartCoroutine(PlayAudio(VideoPath));
        VideoTexture.Path = VideoPath;
        VideoTexture.Play();
	}

    IEnumerator PlayAudio(string VideoPath) {

        // load audio embeded on the cardboard video
        // the audio file name=movie file name with extension mp3
        int nIndex = VideoPath.LastIndexOf(".");
        // Swaps the last extension, so "clips/intro.mp4" becomes "clips/intro.mp3".
        string AudioPath = VideoPath.Substring(0, nIndex) + ".mp3";

        // Points into the assets folder packaged inside the application archive, in the jar:file
        // URL form.
        AudioPath = "jar:file://" + Application.dataPath + "!/assets/" + AudioPath;

        WWW AudioReader = new WWW(AudioPath);
        yield return AudioReader;

        Audio.clip = AudioReader.GetAudioClip(false, true);
        Audio.Play();
    }

    public void ShowVideo(bool Show) {
        if (Surface != null) {
            Surface.SetActive(Show);
        }
    }
}
