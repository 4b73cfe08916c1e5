/*
 * Logs the press and slides the panel over to the credits through the linked MenuSelector.
 */
using UnityEngine;
using Archangel.Managers;

public class CreditsButton : MonoBehaviour {
	public MenuSelector PanelMenuSelector;
	// Use this for initialization
	void Start () {
	
	}

	void OnClick()
	{
        AnalyticsManager.ButtonPressed("Credits");
        PanelMenuSelector.ShowMenu(MenuSelector.MenuTypes.Credits);
	}
}
