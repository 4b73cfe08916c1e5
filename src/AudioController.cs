/*
 * Plays background music and sound effects through two AudioSources that Start adds to this
 * object, and uses AudioManager to turn keys into file paths. A music call stops the current
 * track, records whether it is random or place music, and starts a coroutine that loads the file
 * from the application's archive. An empty path or a load error plays DefaultBackMusic instead.
 * Update watches MusicState, so a finished random track is replaced by another and a finished
 * place track is replayed. Effects play as one-shots, either from assigned clips or from loaded
 * files.
 */
using UnityEngine;
using System.Collections;
using Archangel.Managers;
using Archangel.GameItems;

public class AudioController : MonoBehaviour {
    public AudioClip DefaultBackMusic;
    public AudioClip ButtonClick;
    public AudioClip InventoryItemClick;
    /// <summary>
    /// Keeping a separate source for effects means one-shots never replace the clip assigned to the
    /// music source.
    /// </summary>
    private AudioSource MusicBox;
    private AudioSource EfxBox;
    private AudioManager _AudioMng;
    /// <summary>
    /// Stopped, Preparing while a file loads, or Playing once MusicBox has started. Update reads it
    /// to tell whether a silent source means the track ended.
    /// </summary>
    private MusicPlayingState MusicState;
    private AudioTypes CurrentAudio;
    

	void Start () {
        this.MusicState = MusicPlayingState.Stopped;
        this.MusicBox = this.gameObject.AddComponent<AudioSource>();
        this.MusicBox.playOnAwake = false;
        this.EfxBox = this.gameObject.AddComponent<AudioSource>();
        this.EfxBox.playOnAwake = false;
        // Every play and stop method uses MusicBox, EfxBox or _AudioMng, so all of them rely on
        // Start having run first.
        this._AudioMng = new AudioManager();
        this._AudioMng.LoadAudio();
	}
	
	// Update is called once per frame
	void Update () {
        if (this.MusicBox != null) {
            // isPlaying becomes true only after the load finishes and Play is called, so the move
            // from Preparing to Playing happens here.
            if (this.MusicBox.isPlaying && this.MusicState == MusicPlayingState.Preparing) {
               this.MusicState = MusicPlayingState.Playing;
            }
            // A silent source while Playing means the track ended on its own. StopBackMusic sets
            // Stopped, so a deliberate stop is not restarted here.
            if (!this.MusicBox.isPlaying && this.MusicState == MusicPlayingState.Playing) {
                switch (this.CurrentAudio) {
                    case AudioTypes.RandomMusic:    
                        PlayRandomMusic();
                        break;
                    case AudioTypes.PlaceMusic:
                        this.MusicBox.Play();
                        break;
                    default:
                        break;
                }
            }
        }
	}

    public void PlayRandomMusic() {
        this.StopBackMusic();
        // With looping off the track ends, which lets Update load the next random file.
        this.MusicBox.loop = false;
        this.CurrentAudio = AudioTypes.RandomMusic;
        string File = this._AudioMng.GetRandomAudioFilePath();
        StartCoroutine(PlayMusicFile(File));
    }

    public void PlayPlaceMusic(string Key) {
        this.StopBackMusic();
        // Looping keeps the place track repeating.
        this.MusicBox.loop = true;
        this.CurrentAudio = AudioTypes.PlaceMusic;
        string File = this._AudioMng.GetPlaceAudioFilePath(Key);
        StartCoroutine(PlayMusicFile(File));
    }

    public void PlaySfxMusic(string Key) {
        string File = this._AudioMng.GetSFXFilePath(Key);
        StartCoroutine(PlaySfxFile(File));
    }

    public void PlayBackMusic() {
        this.PlayRandomMusic();
    }
    public void StopBackMusic() {
        
        this.MusicBox.Stop();
        this.MusicState = MusicPlayingState.Stopped;
    }

    IEnumerator PlayMusicFile(string File)
    {
        // Runs only when nothing is playing and no load is in progress, so a call made while
        // Preparing does nothing.
        if ( (!this.MusicBox.isPlaying && this.MusicState == MusicPlayingState.Playing) ||  (!this.MusicBox.isPlaying && this.MusicState == MusicPlayingState.Stopped )) {
            // This is set before the yield, so it marks the load as in progress.
            this.MusicState = MusicPlayingState.Preparing;
            if (!string.IsNullOrEmpty(File)) {
                File = GetStreamingFilePath(File);
                WWW AudioReader = new WWW(File);
                yield return AudioReader;
                // Not 3D, and streamed rather than fully decoded first. A file that fails to load
                // falls back to DefaultBackMusic too.
                if (string.IsNullOrEmpty(AudioReader.error)) {
                    this.MusicBox.clip = AudioReader.GetAudioClip(false, true);
                } else {
                    this.MusicBox.clip = this.DefaultBackMusic;
                }
            } else {
                this.MusicBox.clip = this.DefaultBackMusic;
            }
            this.MusicBox.Play();
        }
    }

    IEnumerator PlaySfxFile(string File) {
        if (!string.IsNullOrEmpty(File)) {
            File = GetStreamingFilePath(File);
            WWW AudioReader = new WWW(File);
            yield return AudioReader;
            this.EfxBox.PlayOneShot(AudioReader.GetAudioClip(false, true));
        }
    }

    public void PlayEfx(Effects Efx) {
        switch (Efx) {
            case Effects.ButtonClick:
                this.EfxBox.PlayOneShot(this.ButtonClick);
                break;
            case Effects.InventoryItemClick:
                this.EfxBox.PlayOneShot(this.InventoryItemClick);
                break;
            default:
                break;
        }
    }

    string GetStreamingFilePath(string AudioPath) {
        AudioPath = "jar:file://" + Application.dataPath  + "!/assets/" + AudioPath;
        return AudioPath;
    }

    public enum Effects {
        ButtonClick,
        InventoryItemClick
    };

    enum MusicPlayingState {
        Stopped,
        Playing,
        Preparing
    };
}
