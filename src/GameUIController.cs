using UnityEngine;

/// <summary>
/// Turns the home, back and opposite buttons on or off by activating or deactivating their
/// GameObjects. Each method touches one button.
/// </summary>
public class GameUIController : MonoBehaviour {
	public GameObject HomeButton;
	public GameObject BackButton;
	public GameObject OppositeButton;

	public void ShowHomeButton(bool Show)
	{
		HomeButton.SetActive(Show);
	}

	public void ShowBackButton(bool Show)
	{
		BackButton.SetActive(Show);
	}

    public void ShowOppositeButton(bool Show)
    {
        OppositeButton.SetActive(Show);
    }
}
