using UnityEngine;
using Archangel.Managers;

/// <summary>
/// Logs the press, then quits the application.
/// </summary>
public class ExitButton : MonoBehaviour {
	void OnClick()
	{
        AnalyticsManager.ButtonPressed("Exit");
		Debug.Log("Exit Clicked");
		Application.Quit();
	}
}
