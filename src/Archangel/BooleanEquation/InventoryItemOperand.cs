/*
 * Leaf node that is true when the state manager's inventory reports that an item named by Value
 * exists, then optionally inverted; copying carries Invert and Value.
 */
using Archangel.Managers;
using System;
namespace Archangel.BooleanEquation
{
	[Serializable]
	public class InventoryItemOperand : AbEquationResult
	{
		public override bool GetResults(StateManager States)
		{
			bool result = States.Inventory.Exists(this.Value);
			if (this.Invert)
			{
				return !result;
			}
			return result;
		}
		public override EquationTypes GetEquationType()
		{
			return EquationTypes.InventoryItem;
		}
		public override EquationItem CopyEquation()
		{
			return new InventoryItemOperand
			{
				Invert = this.Invert,
				Value = this.Value
			};
		}
	}
}
