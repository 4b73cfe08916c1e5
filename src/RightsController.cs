/*
 * Hides the action button when RightsManager already reports temporary rights. It answers the
 * inventory messages by hiding or showing the button and passing the result to
 * RightsManager.UpdateRights.
 */
using UnityEngine;
using Archangel.Managers;

public class RightsController : MonoBehaviour {
	public GameObject ActionButton;
	// Use this for initialization
	void Start () {
		if (RightsManager.Instance.GotTmpRights)
		{
			ActionButton.SetActive(false);
		}
	}
	
	void OnInventoryItemFound()
	{
		ActionButton.SetActive(false);
		RightsManager.Instance.UpdateRights(true);
	}
	
	void OnInventoryItemNotFound()
	{
		ActionButton.SetActive(true);
		RightsManager.Instance.UpdateRights(false);
	}
}
