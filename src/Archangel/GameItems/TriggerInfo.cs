/*
 * XML-mapped trigger: a Type and Value, related item names, actions to run and an optional
 * StatusEquation tree, whose derived nodes serialize through the XmlInclude list on EquationItem.
 */
using Archangel.BooleanEquation;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class TriggerInfo
	{
		[XmlAttribute(AttributeName = "Type")]
		public string Type;
		[XmlAttribute(AttributeName = "Value")]
		public string Value;
		[XmlArrayItem("ItemName")]
		public List<string> ItemNames;
		[XmlArrayItem("ActionInfo")]
		public List<ActionInfo> Actions;
		[XmlElement("StatusEquation")]
		public EquationItem StatusEquation;
	}
}
