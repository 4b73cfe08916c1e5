namespace Archangel.BooleanEquation
{
	/// <summary>
	/// What kind of node an equation item is; each class returns its own from GetEquationType.
	/// </summary>
	public enum EquationTypes
	{
		item,
		And,
		Or,
		Flag,
		InventoryItem
	}
}
