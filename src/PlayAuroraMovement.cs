using UnityEngine;
using Archangel.Managers;

/// <summary>
/// Logs the press, then restarts the aurora animation from its beginning.
/// </summary>
public class PlayAuroraMovement : MonoBehaviour {
	public Animation AuroraMovement;
	// Use this for initialization
	void Start () {
	}

	void OnClick()
	{
        AnalyticsManager.ButtonPressed("PlayAuroraMovement");
		AuroraMovement.Rewind();
		AuroraMovement.Play();
	}
}
