/*
 * XML-mapped base usable item: the ID attribute fills the Id field, alongside Value and File.
 */
using System;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class OriginalUsableItems
	{
		[XmlAttribute(AttributeName = "ID")]
		public int Id;
		[XmlAttribute(AttributeName = "Value")]
		public string Value;
		[XmlAttribute(AttributeName = "File")]
		public string File;
	}
}
