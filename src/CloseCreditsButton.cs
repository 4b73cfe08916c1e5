/*
 * Logs the press and slides the panel back to the main menu through the linked MenuSelector.
 */
using UnityEngine;
using Archangel.Managers;

public class CloseCreditsButton : MonoBehaviour {
	public MenuSelector PanelMenuSelector;
	// Use this for initialization
	void Start () {
	
	}

	void OnClick()
	{
		AnalyticsManager.ButtonPressed("CloseCredits");
        PanelMenuSelector.ShowMenu(MenuSelector.MenuTypes.Main);
	}
}
