/*
 * Forwards a back-button click to the deck manager held by GameManager.
 */
using Archangel.Managers;
using UnityEngine;

public class BackButtonBehavior : MonoBehaviour {

	void ButtonClicked()
	{
        GameManager.Instance.DeckMng.BackButtonClicked();
	}

}
