/*
 * Passes the configured Key to the deck manager's ItemClicked when ItemClicked is invoked.
 */
using Archangel.Managers;
using UnityEngine;

public class ItemClickedBehavior : MonoBehaviour {
    public string Key;
	// Use this for initialization
	void Start () {
	}
	
	void ItemClicked()
	{
        GameManager.Instance.DeckMng.ItemClicked(Key);
	}

}
