/*
 * XML-mapped action record: an integer Order, a Type string and up to four string values, all
 * stored as attributes; a missing Order attribute leaves it at 0.
 */
using System;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class ActionInfo
	{
		[XmlAttribute(AttributeName = "Order")]
		public int Order;
		[XmlAttribute(AttributeName = "Type")]
		public string Type;
		[XmlAttribute(AttributeName = "Value")]
		public string Value;
		[XmlAttribute(AttributeName = "Value2")]
		public string Value2;
		[XmlAttribute(AttributeName = "Value3")]
		public string Value3;
		[XmlAttribute(AttributeName = "Value4")]
		public string Value4;
	}
}
