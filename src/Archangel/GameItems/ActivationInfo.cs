/*
 * XML-mapped pairing of an activation Type string with the list of ActionInfo entries it carries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class ActivationInfo
	{
		[XmlAttribute(AttributeName = "Type")]
		public string Type;
		[XmlArrayItem("ActionInfo")]
		public List<ActionInfo> Actions;
	}
}
