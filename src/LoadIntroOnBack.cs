using UnityEngine;
using Archangel.Managers;

public class LoadIntroOnBack : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// GetKey stays true while held, so this can repeat before the scene loads.
		if (Input.GetKey(KeyCode.Escape))
		{
            AnalyticsManager.ButtonPressed("Escape");
            // Makes the intro scene open straight on the menu.
            MenuGameControl.ShowMenuDirectly = true;
			GameManager.Instance.StopGame();
			Application.LoadLevel("Intro");
		}
	}
}
