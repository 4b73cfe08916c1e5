using UnityEngine;
using System.Collections;
using Archangel.Managers;

/// <summary>
/// Logs the press by object name and opens URL, straight away when no animation is set. Otherwise
/// the clip plays forward, the URL opens once it finishes, and the clip then plays backwards from
/// its end. bPlayingAnimation makes presses during the forward play do nothing.
/// </summary>
public class UrlButton : MonoBehaviour {
	public string URL;
	public Animation AnimationEffect;
	bool bPlayingAnimation;
	void OnClick()
	{
        AnalyticsManager.ButtonPressed(transform.name);
		if (AnimationEffect == null)
		{
			Debug.Log("Url Clicked");
            Application.OpenURL(URL);
		}
		else
		{
			Debug.Log("Animation Starts");
            StartCoroutine(PlayAnimation());
		}
	}

	IEnumerator PlayAnimation()
	{
        if (bPlayingAnimation) { yield break; }
        bPlayingAnimation = true;
        AnimationEffect[AnimationEffect.clip.name].speed = 1;
        AnimationEffect.Rewind();
		AnimationEffect.Play();
		do{
			yield return new WaitForFixedUpdate();
		}while(AnimationEffect.isPlaying);
        bPlayingAnimation = false;
        Application.OpenURL(URL);
		Debug.Log("Url opened");
        AnimationEffect[AnimationEffect.clip.name].speed = -1f;
        AnimationEffect[AnimationEffect.clip.name].time = AnimationEffect[AnimationEffect.clip.name].length;
        AnimationEffect.Play();
	}
}
