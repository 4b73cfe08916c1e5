using Archangel.Managers;
using System;
namespace Archangel.BooleanEquation
{
	[Serializable]
	public class InventoryItemOperand : AbEquationResult
	{
		/// <summary>
		/// True when the inventory holds an item named Value.
		/// </summary>
		public override bool GetResults(StateManager States)
		{
			bool flag = States.Inventory.Exists(this.Value);
			if (this.Invert)
			{
				return !flag;
			}
			return flag;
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
