// Stand-in for the OpenIAB billing plug-in. It answers unpaid: init answers billingSupported, the
// inventory owns nothing and a purchase fails. Only a test's own call (setting OpenIAB.Owed) makes
// it owe the item; no player command, setting or file does.
using System;
using System.Collections.Generic;

namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING
	}

	public class Options
	{
		public OptionsVerifyMode verifyMode;
		public Dictionary<string, string> storeKeys;
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class SkuDetails
	{
		public string Sku;
	}

	public class Purchase
	{
		public string Sku;
		public string OrderId;
	}

	public class Inventory
	{
		readonly List<Purchase> purchases = new List<Purchase>();

		internal Inventory(Purchase owned) { if (owned != null) purchases.Add(owned); }

		public List<string> GetAllOwnedSkus() { return purchases.ConvertAll(p => p.Sku); }
		public SkuDetails GetSkuDetails(string sku) { return purchases.Exists(p => p.Sku == sku) ? new SkuDetails { Sku = sku } : null; }
		public Purchase GetPurchase(string sku) { return purchases.Find(p => p.Sku == sku); }
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;

		internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
		internal static void QueryInventory(Inventory inventory, string error)
		{
			if (error == null) queryInventorySucceededEvent?.Invoke(inventory); else queryInventoryFailedEvent?.Invoke(error);
		}
		internal static void Purchased(Purchase purchase, string error)
		{
			if (error == null) purchaseSucceededEvent?.Invoke(purchase); else purchaseFailedEvent?.Invoke(error);
		}
	}

	public static class OpenIAB
	{
		/// <summary>Null: the store owes nothing. Only tests set it.</summary>
		public static Purchase Owed;
		static readonly Dictionary<string, string> skus = new Dictionary<string, string>();
		static bool bound;

		/// <summary>
		/// Keys the map by store SKU and ignores storeName, so a later mapping of the same store
		/// SKU replaces the earlier one.
		/// </summary>
		public static void mapSku(string sku, string storeName, string storeSku) { skus[storeSku] = sku; }

		public static void init(Options options)
		{
			bound = true;
			OpenIABEventManager.BillingSupported();
		}

		public static void queryInventory()
		{
			OpenIABEventManager.QueryInventory(new Inventory(Owed), bound ? null : "Service is not bound");
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			string appSku = skus.TryGetValue(sku, out string mapped) ? mapped : sku;
			// The real store opens a payment flow; here a purchase succeeds only when the service
			// is bound and Owed matches the mapped SKU, and otherwise fails at once with a fixed
			// message.
			bool owed = bound && Owed != null && Owed.Sku == appSku;
			OpenIABEventManager.Purchased(owed ? Owed : null, owed ? null : "Purchase failed: the item was not paid for");
		}

		public static void unbindService() { bound = false; }
	}
}
