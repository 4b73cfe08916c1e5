/*
 * Continue button. After a fade-out that stays black, with the music lowered in ten equal steps
 * over the fade's length, it clears ReturnToMenuAfterPurchase and StartNewGame, then loads the
 * Game scene.
 */
using UnityEngine;
using System.Collections;
using Archangel.Managers;

public class ContinueButton : MonoBehaviour {
    public AudioSource IntroMusic;
    public FadeController Fading;

	void OnClick()
	{
        AnalyticsManager.ButtonPressed("ContinueSavedGame");
		StartCoroutine(Clicked());
	}

	IEnumerator Clicked()
	{
		float maxTime = Fading.Fade(FadeController.FadeType.FadeOut, true);
		int maxLoops = 10;
		for (int i = 0; i < maxLoops; i ++)
		{
        	IntroMusic.volume -= 1f/maxLoops;
            yield return new WaitForSeconds(maxTime/maxLoops);
		}
        MenuGameControl.ReturnToMenuAfterPurchase = false;
        MenuGameControl.StartNewGame = false;
		Debug.Log("Continue Clicked");
		Application.LoadLevel("Game");
	}
}
