/*
 * Checks whether the game's product is owned, using OpenIAB billing against Google Play, and
 * reports the result to components on the same object through OnInventoryItemFound or
 * OnInventoryItemNotFound. Start first tries an offline match against codes kept in PlayerPrefs.
 * Unless the static Initialized flag is set, it then maps the SKU and starts billing. Billing
 * support triggers an inventory query, and failures retry after 0.1 seconds. A successful query
 * reports the owned state, records the order's leading number for analytics and unbinds the
 * billing service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using OnePF;
using Archangel.Managers;

public class dikaiomata : MonoBehaviour 
{
	const string STORE_CUSTOM = "store";
	const string SKU = "gamesku";

	const string googlekey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	public bool DefaultValue = false;
	public string GAMESKU;
	/// <summary>
	/// Static, so it holds across scene loads. Once billing has been reported as supported or the
	/// device code has matched, later instances skip initialisation.
	/// </summary>
	private static bool Initialized = false;
	private bool bFound = false;

	void OnEnable () 
	{
		// Handlers are added on enable and removed on disable, so a disabled instance receives no
		// billing events.
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
	}

	void OnDisable () 
	{
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
	}

	void Start () 
	{
		CheckDevice();
		if (!Initialized)
		{
	   		// Maps the internal SKU to the store-specific GAMESKU set in the inspector, so
	   		// inventory results can be compared against SKU.
	   		OpenIAB.mapSku(SKU, OpenIAB_Android.STORE_GOOGLE, GAMESKU);
			InitOpenIAB();
		}
	}

	void InitOpenIAB()
	{
		string key = googlekey;
		Options o = new Options();
		o.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
		o.storeKeys = new Dictionary<string, string> { {OpenIAB_Android.STORE_GOOGLE, key} };
		OpenIAB.init(o);
	}

	IEnumerator ReInitOpenIAB()
	{
		yield return new WaitForSeconds(0.1f);
		InitOpenIAB();
	}

	IEnumerator ReQueryInventory()
	{
		yield return new WaitForSeconds(0.1f);
		OpenIAB.queryInventory();
	}

	void billingSupportedEvent () 
	{
		Initialized = true;
		OpenIAB.queryInventory();
	}

	void billingNotSupportedEvent (string error) 
	{
		// Without billing support, initialisation restarts after 0.1 seconds and repeats for as
		// long as this event keeps firing.
		StartCoroutine(ReInitOpenIAB());
	}

	void queryInventorySucceededEvent (Inventory inventory) 
	{
		foreach (var sku in inventory.GetAllOwnedSkus())			
		{
            SkuDetails skuDetail = inventory.GetSkuDetails(sku);
            // Only the mapped product counts; other owned SKUs are skipped.
            if (skuDetail != null && skuDetail.Sku == SKU)
            {
                CheckPurchase(inventory, sku);
                bFound = true;
                break;
            }
		}

		if (bFound)
		{
			SendMessage("OnInventoryItemFound", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			SendMessage("OnInventoryItemNotFound", SendMessageOptions.DontRequireReceiver);
		}

		// The service is unbound after either report.
		OpenIAB.unbindService();
	}
	
	void queryInventoryFailedEvent (string error) 
	{
		StartCoroutine(ReQueryInventory());
	}
	void CheckPurchase(Inventory inventory, string sku)
	{
		Purchase p = inventory.GetPurchase(sku);
		// An order ID such as 12345.6789 splits into 12345 and 6789. Only the first part is parsed
		// and recorded.
		string[] param = p.OrderId.Split(new string[]{"."}, StringSplitOptions.RemoveEmptyEntries);

		float Value;
		if (float.TryParse(param[0], out Value))
		{
			AnalyticsManager.RecordMID(true, Value);
		}
	}
	void CheckDevice()
	{
		string DeviceID = string.Empty;
		int UserID = 0;
		if (PlayerPrefs.HasKey("DeviceID"))
		{
			DeviceID = PlayerPrefs.GetString("DeviceID");
		}
		if (PlayerPrefs.HasKey("UserIDDetection"))
		{
			UserID = PlayerPrefs.GetInt("UserIDDetection");
		}
		// The check runs only when both a device ID and a non-zero code are stored, under the same
		// keys SpaceDetection writes.
		if (!string.IsNullOrEmpty(DeviceID) && UserID != 0)
		{
			int[] IDs = {3,2,6,1,13,10,7,2};
			int[] Users = {1,5,8,15,9,6,4,4};

			StringBuilder sRes = new StringBuilder();
			// Characters are picked from the device ID at the listed positions, and each list
			// forms a number. The two numbers are summed and must equal the stored code.
			foreach(int nID in IDs)
			{
				sRes.Append(DeviceID[nID]);
			}
			
			StringBuilder sTrans = new StringBuilder();
			foreach(int nID in Users)
			{
				sTrans.Append(DeviceID[nID]);
			}
			
			int Res = 0;
			int.TryParse(sRes.ToString(), out Res);
			
			int Trans =0;
			int.TryParse(sTrans.ToString(), out Trans);
			
			int Result = Res + Trans;
			if (Result == UserID)
			{
				// A match sets Initialized, so Start does not begin billing, and the item is
				// reported as found.
				Initialized = true;
				SendMessage("OnInventoryItemFound", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
