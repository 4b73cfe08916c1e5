namespace Archangel.GameItems
{
	/// <summary>
	/// How a place picks its view: by the place's state (the value when the XML leaves the attribute
	/// out), or by the first view whose StatusEquation is true.
	/// </summary>
	public enum PlaceViewSelectionType
	{
		PlaceState,
		StatusEquation
	}
}
