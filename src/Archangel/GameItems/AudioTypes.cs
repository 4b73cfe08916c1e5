namespace Archangel.GameItems
{
	/// <summary>
	/// The three lists of the audio configuration.
	/// </summary>
	public enum AudioTypes
	{
		RandomMusic,
		PlaceMusic,
		SFX
	}
}
