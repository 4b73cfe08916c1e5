/*
 * XML-mapped combination entry holding two integer item IDs with a Value and a File;
 * GameUsableItems writes each one as a Combination element.
 */
using System;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class AdvancedUsableItems
	{
		[XmlAttribute(AttributeName = "FirstItemID")]
		public int FirstItemID;
		[XmlAttribute(AttributeName = "SecondItemID")]
		public int SecondItemID;
		[XmlAttribute(AttributeName = "Value")]
		public string Value;
		[XmlAttribute(AttributeName = "File")]
		public string File;
	}
}
