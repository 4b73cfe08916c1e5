/*
 * Key/value string pair stored as XML attributes.
 */
using System;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class StateKeyValuePair
	{
		[XmlAttribute("Key")]
		public string Key;
		[XmlAttribute("Value")]
		public string Value;
		/// <summary>
		/// XmlSerializer needs this public parameterless constructor to create instances when
		/// reading.
		/// </summary>
		public StateKeyValuePair()
		{
		}
		public StateKeyValuePair(string Key, string Value)
		{
			this.Key = Key;
			this.Value = Value;
		}
	}
}
