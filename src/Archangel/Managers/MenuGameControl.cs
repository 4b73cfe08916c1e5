/*
 * Static switches shared across the game. GameEngine.StartNewGame reads StartNewGame: when true it
 * loads default states instead of the "_save_" file.
 */
using UnityEngine;

namespace Archangel.Managers
{
	public class MenuGameControl
	{
		#region Members

		public static bool ShowMenuDirectly = false;
		public static bool ReturnToMenuAfterPurchase = false;
		public static bool StartNewGame = true;
		#endregion

		#region Methods

		public MenuGameControl()
		{

		}
		#endregion

	}
}
