/*
 * Leaves the purchase screen for the Game scene after a fade-out, on a click or the Escape key,
 * with MenuGameControl.StartNewGame cleared.
 */
using UnityEngine;
using System.Collections;
using Archangel.Managers;

public class PurchaseBackToGameButton : MonoBehaviour
{

	bool goingAway;

	public FadeController Fading;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnClick();
        }
	}

	void OnClick()
	{
		AnalyticsManager.ButtonPressed("BacktoGame");
        StartCoroutine(MoveAway());
	}

	IEnumerator MoveAway ()
    {
        // goingAway lets only the first click or key press start the fade and the scene load.
        if(goingAway)
        {
            yield break;
        }
        goingAway = true;
        yield return new WaitForSeconds(Fading.Fade(FadeController.FadeType.FadeOut,true));
        MenuGameControl.StartNewGame = false;
        Application.LoadLevel("Game");
	}



}
