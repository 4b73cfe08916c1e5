/*
 * XML-mapped record holding one inventory item name as an attribute.
 */
using System;
using System.Xml.Serialization;
namespace Archangel.Flags
{
	[Serializable]
	public class InventoryItemFlag
	{
		[XmlAttribute(AttributeName = "ItemName")]
		public string ItemName;
	}
}
