/*
 * Runs an OpenIAB purchase when it receives OnStartBuyProcedure. It initialises OpenIAB with a
 * Google store key. The billing-supported event then requests GAMESKU, and the not-supported event
 * retries initialisation after 0.1 seconds. Results arrive through OpenIAB events subscribed while
 * the object is enabled, and are reported to analytics and as PurchaseSucceeded or PurchaseFailed
 * messages to this object.
 */
using Archangel.Managers;
using UnityEngine;
using System.Collections;
using OnePF;

public class PurchaseBuyProcedure : MonoBehaviour
{
	private const string STORE_CUSTOM = "store";
	private const string SKU = "gamesku";
	private const string googlekey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	public bool DefaultValue;
	/// <summary>
	/// Stops a second purchase from starting; only a failure clears it.
	/// </summary>
	private bool Purchasing;
	public string GAMESKU;

    void OnStartBuyProcedure()
    {
		if(!Purchasing)
		{
			AnalyticsManager.Purchase(AnalyticsManager.PurchaseAction.Execute, string.Empty, 0);
			Purchasing = true;
			InitOpenIAB();
		}
	}

    void OnEnable()
    {
        // Handlers are attached in OnEnable and removed in OnDisable, so a disabled object
        // receives no store events.
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
    }

    void OnDisable()
    {
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
    }

    // Use this for initialization
    void Start()
    {

    }

    void InitOpenIAB()
    {
        string key = googlekey;
        Options opt = new Options();
        opt.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
        opt.storeKeys = new System.Collections.Generic.Dictionary<string, string>
        {
            {OpenIAB_Android.STORE_GOOGLE, key}
        };
        OpenIAB.init(opt);
    }

    private IEnumerator ReInitOpenIAB()
    {
        yield return new WaitForSeconds(0.1f);
        InitOpenIAB();
    }

    void billingSupportedEvent()
    {
        OpenIAB.purchaseProduct(GAMESKU, "");
    }

    void billingNotSupportedEvent(string error)
    {
        StartCoroutine(ReInitOpenIAB());
    }

    void purchaseSucceededEvent(Purchase purchase)
    {
        // Purchases with any other Sku are ignored, and Purchasing stays set.
        if (purchase.Sku == SKU)
        {
            CheckPurchase(purchase);
            AnalyticsManager.Purchase(AnalyticsManager.PurchaseAction.Completed, string.Empty, 0);
            SendMessage("PurchaseSucceeded");
        }
    }

    void purchaseFailedEvent(string error)
    {
        AnalyticsManager.Purchase(AnalyticsManager.PurchaseAction.Failed, string.Empty, 0);
        SendMessage("PurchaseFailed");
        Purchasing = false;
    }

    void CheckPurchase(Purchase purchase)
    {
		// Takes the OrderId text before the first dot, skipping empty pieces, and records it as
		// MID if it parses as a float; for example "12.34" gives 12.
		string[] purchasedata = purchase.OrderId.Split(new string[] { "." }, System.StringSplitOptions.RemoveEmptyEntries);
		float MID;
		if (purchasedata.Length > 0 && float.TryParse(purchasedata[0], out MID))
		{
        	AnalyticsManager.RecordMID(false, MID);
		}
    }
}
