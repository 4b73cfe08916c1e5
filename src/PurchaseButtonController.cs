/*
 * Decides which purchase-screen buttons are visible. Start hides them all and disables the
 * thank-you back button, then waits for the fade-in. It then shows Buy and Menu, or, when
 * ReturnToMenuAfterPurchase is false, starts buying at once by messaging this object.
 * PurchaseSucceeded hides the buttons and shows the thank-you image, and PurchaseFailed restores
 * Buy together with Menu or Game.
 */
using Archangel.Managers;
using OnePF;
using UnityEngine;
using System.Collections;

public class PurchaseButtonController : MonoBehaviour
{

	public GameObject BuyButton;
	public GameObject MenuButton;
	public GameObject GameButton;
	public Transform ThankYouImage;

	public FadeController Fading;


	IEnumerator Start()
	{
		BuyButton.SetActive(false);
		MenuButton.SetActive(false);
		GameButton.SetActive(false);
		ThankYouImage.BroadcastMessage("DisableBackButton");
		// The value returned by Fade is used as the number of seconds to wait.
		yield return new WaitForSeconds(Fading.Fade(FadeController.FadeType.FadeIn, false));
		SetButtons();
	}

	void SetButtons()
	{
		if(MenuGameControl.ReturnToMenuAfterPurchase)
		{
			BuyButton.SetActive(true);
			MenuButton.SetActive(true);
			GameButton.SetActive(false);
		}
		else
		{
			BuyButton.SetActive(false);
			MenuButton.SetActive(false);
			GameButton.SetActive(false);
			SendMessage("OnStartBuyProcedure", SendMessageOptions.DontRequireReceiver);
		}

	}

	void OnStartBuyProcedure()
	{
		BuyButton.SetActive(false);
		MenuButton.SetActive(false);
		GameButton.SetActive(false);
	}


	void PurchaseSucceeded()
	{
		BuyButton.SetActive(false);
		MenuButton.SetActive(false);
		GameButton.SetActive(false);
		StartCoroutine(ShowThankYou());
	}

	IEnumerator ShowThankYou()
	{
		yield return new WaitForSeconds(Fading.Fade(FadeController.FadeType.FadeOut, false));
		ThankYouImage.position = Vector3.zero;
		// Moves this button group far off screen while the thank-you image is placed at the
		// origin.
		transform.position = 10000*Vector3.one;
		RightsManager.Instance.UpdateRights(true);
		yield return new WaitForSeconds(Fading.Fade(FadeController.FadeType.FadeIn, false));
		ThankYouImage.BroadcastMessage("EnableBackButton");
	}

	void PurchaseFailed()
	{
		BuyButton.SetActive(true);
		if(MenuGameControl.ReturnToMenuAfterPurchase)
		{
			MenuButton.SetActive(true);
		}

		else
		{
			GameButton.SetActive(true);
		}

	}

}
