namespace Archangel.GameItems
{
	/// <summary>
	/// Game interface buttons whose view triggers, named by these values, replace their move.
	/// </summary>
	public enum InterfaceButtons
	{
		MoveBackButton,
		TurnButton
	}
}
