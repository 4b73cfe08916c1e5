/*
 * Handles leaving the thank-you screen. Escape acts only after EnableBackButton arrives, which
 * PurchaseButtonController broadcasts after the thank-you fade-in, but clicks are not gated. After
 * a fade-out it goes to the Intro menu or back into the game, depending on
 * ReturnToMenuAfterPurchase.
 */
using UnityEngine;
using System.Collections;
using Archangel.Managers;

public class PurchaseThankYouButtton : MonoBehaviour
{

    bool goingAway;
	bool bBackButtonEnabled;

    public FadeController Fading;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (bBackButtonEnabled && Input.GetKeyDown(KeyCode.Escape))
        {
            OnClick();
        }
    }

    void DisableBackButton()
    {
        bBackButtonEnabled = false;
    }

    void EnableBackButton()
    {
        bBackButtonEnabled = true;
    }

    void OnClick()
    {
        AnalyticsManager.ButtonPressed("ThankYou");
        StartCoroutine(MoveAway());
    }

    IEnumerator MoveAway()
    {
        // goingAway makes repeated triggers during the fade do nothing.
        if (goingAway)
        {
            yield break;
        }
        goingAway = true;
        yield return new WaitForSeconds(Fading.Fade(FadeController.FadeType.FadeOut,true));

        // The flag that chose the purchase screen's buttons also chooses the destination here.
        if(MenuGameControl.ReturnToMenuAfterPurchase)
        {
			Debug.Log("return to menu after thank you");
            MenuGameControl.ShowMenuDirectly = true;
            Application.LoadLevel("Intro");
        }
        else
        {
            MenuGameControl.StartNewGame = false;
            Debug.Log("Continues game after thank you");
            Application.LoadLevel("Game");
        }
    }

}
