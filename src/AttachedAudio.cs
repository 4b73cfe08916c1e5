using UnityEngine;

[System.Serializable]
/// <summary>
/// This class is used to sync an animation and an audio clip
/// </summary>
public class AttachedAudio
{
	/// <summary>
	/// The attached audio source. it's supposed to have an audio clip linked.
	/// </summary>
	public AudioSource attachedAudioSource;
	/// <summary>
	/// The frame of the animation that is suppoused to start the plack of the audio clip
	/// </summary>
	public float frameIndex;
	/// <summary>
	/// The fps of the animation.
	/// </summary>
	public float fps;
    /// <summary>
    /// If true, the audio will reset and play periodically
    /// </summary>
	public bool togglePlay = true;

    /// <summary>
    /// Play the attached audio
    /// </summary>
	public void Play()
	{
		// Does not restart a clip that is already playing.
		if(attachedAudioSource&&!attachedAudioSource.isPlaying)
		{
			attachedAudioSource.Play();	
		}
	}

    /// <summary>
    /// Syncs animation with sound
    /// </summary>
	public void Sync()
	{
		if(attachedAudioSource)
		{
			// Seeks to the frame's time in seconds, e.g. frame 12 at 24 fps gives 0.5 s; fps must
			// not be zero.
			attachedAudioSource.time = frameIndex/fps;	
		}
	}
}
