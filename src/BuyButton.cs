/*
 * Buy button. It logs the press and starts a fade-out that stays black. It then lowers the music
 * in ten equal steps spread over the fade's length, flags a return to the menu and loads the
 * Purchase scene.
 */
using UnityEngine;
using System.Collections;
using Archangel.Managers;

public class BuyButton : MonoBehaviour {
	public AudioSource IntroMusic;
	public FadeController Fading;

	// Use this for initialization
	void Start () {
	}

	void OnClick()
	{
        AnalyticsManager.ButtonPressed("Buy");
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

        MenuGameControl.ReturnToMenuAfterPurchase = true;
		Debug.Log("Buy button clicked");
		Application.LoadLevel("Purchase");
	}
}
