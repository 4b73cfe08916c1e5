/*
 * XML-mapped reference holding only the key of a shared active item.
 */
using System;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class SharedActiveItemInfo
	{
		[XmlAttribute("SharedKey")]
		public string SharedKey;
	}
}
