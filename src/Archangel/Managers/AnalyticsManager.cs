/*
 * Static wrappers that turn game events into colon-separated event strings and send them through
 * the GA API's Design and Business event calls. No state is kept between calls, so they can be
 * called in any order.
 */
using GA;
using System;
namespace Archangel.Managers
{
	public class AnalyticsManager
	{
		public enum InventoryItemAction
		{
			Added,
			Removed,
			Clicked
		}
		public enum PurchaseAction
		{
			Execute,
			Completed,
			Failed
		}
		public static void CustomDesignEvent(string Info)
		{
			API.Design.NewEvent(Info);
		}
		public static void CustomBusinessEvent(string Info, string Currency, int Amount)
		{
			API.Business.NewEvent(Info, Currency, Amount);
		}
		public static void ButtonPressed(string ButtonName)
		{
			// The current Unity level name prefixes the event; for example, level Menu and button
			// Play give Menu:ButtonPressed:Play.
			API.Design.NewEvent(string.Format("{0}:ButtonPressed:{1}", UnityEngine.Application.loadedLevelName, ButtonName));
		}
		public static void PlayerPos(string DeckName, string PlaceName, string ViewName)
		{
			API.Design.NewEvent(string.Format("PlayerPos:{0}:{1}:{2}", DeckName, PlaceName, ViewName));
		}
		public static void InventoryItem(string ItemName, InventoryItemAction ItemAction, string DeckName, string PlaceName, string ViewName)
		{
			// Enum.GetName writes the action by name, so Removed appears as the text Removed, not
			// as its number.
			API.Design.NewEvent(string.Format("InventoryItem:{0}:{1}:{2}:{3}:{4}", ItemName, Enum.GetName(typeof(InventoryItemAction), ItemAction), DeckName, PlaceName, ViewName));
		}
		public static void CustomAction(string ActionName, string DeckName, string PlaceName, string ViewName)
		{
			API.Design.NewEvent(string.Format("CustomAction:{0}:{1}:{2}:{3}", ActionName, DeckName, PlaceName, ViewName));
		}
		public static void RecordMID(bool bInit, float ID)
		{
			// bInit picks the source label: ID 3 gives MerchID:Init:3 when true and
			// MerchID:Purchase:3 when false, with the float formatted by its default ToString.
			string Source = string.Empty;
			if (bInit)
			{
				Source = "Init";
			}
			else
			{
				Source = "Purchase";
			}
			API.Design.NewEvent(string.Format("MerchID:{0}:{1}", Source, ID));
		}
		public static void Purchase(PurchaseAction CurrentAction, string Currency, int Amount)
		{
			// The event name embeds the action, e.g. Purchase:Completed, while currency and amount
			// pass through unchanged.
			API.Business.NewEvent(string.Format("Purchase:{0}", Enum.GetName(typeof(PurchaseAction), CurrentAction)), Currency, Amount);
		}
	}
}
