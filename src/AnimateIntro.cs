/*
 * Plays the intro. Unless MenuGameControl.ShowMenuDirectly is set, a company screen shows for two
 * seconds before the menu moves into view and its animation plays. In both cases the music fades
 * in. Screens are hidden by moving them to 10000 on every axis rather than by disabling them.
 * ShowMenu also sets MenuGameControl.ReturnToMenuAfterPurchase.
 */
using UnityEngine;
using Archangel.Managers;
using System.Collections;

public class AnimateIntro : MonoBehaviour {
	public Transform Companies;
	public Transform Menu;
	public Transform StaticMenuObjects;
	public AudioSource IntroMusic;
	public float InitVolume = 0.2f;
	// Use this for initialization
	void Start () {
        if (MenuGameControl.ShowMenuDirectly)
        {
            ShowMenu();
            StartCoroutine(FadeInMusic());
        }
        else
        {
            StartCoroutine(Animate());
        }
	}

	IEnumerator Animate()
	{
        var menuIntro = Menu.GetComponent<Animation>();
		// Auto-play is turned off so the menu animation waits until the menu has been moved into
		// view after the two-second delay.
		menuIntro.playAutomatically = false;
		menuIntro.Stop();
        Companies.position = Vector3.zero;

        transform.position = Vector3.one * 10000f;

        yield return new WaitForSeconds(2f);
        
        StartCoroutine(FadeInMusic());

        ShowMenu();
		menuIntro.Play();
	}

    void ShowMenu() 
    {
        transform.position = Vector3.zero;
        Companies.position = Vector3.one * 10000f;
        MenuGameControl.ReturnToMenuAfterPurchase = true;
    }
	IEnumerator FadeInMusic()
	{
		// Ten steps cover the gap from InitVolume to full volume. With 0.2, each step adds 0.08
		// and waits half a second, so the fade takes about five seconds.
		float VolumeStep = (1 - InitVolume)/ 10;
        IntroMusic.volume = InitVolume;
		IntroMusic.Play();
		do{
            IntroMusic.volume += VolumeStep;
			yield return new WaitForSeconds(0.5f);
		}while(IntroMusic.volume < 1);
	}
}
