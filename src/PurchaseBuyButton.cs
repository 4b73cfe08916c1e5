/*
 * On click, logs the press and asks the parent object to start buying.
 */
using UnityEngine;
using Archangel.Managers;

public class PurchaseBuyButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick () {
		AnalyticsManager.ButtonPressed("Buy");
		transform.parent.SendMessage("OnStartBuyProcedure");
	}
	
}
