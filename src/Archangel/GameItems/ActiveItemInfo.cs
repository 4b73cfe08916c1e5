/*
 * XML-mapped interactive item: a Key, a Flag name and a description, with its possible states
 * written as ItemStateInfo elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class ActiveItemInfo
	{
		[XmlAttribute("Key")]
		public string Key;
		[XmlAttribute("Flag")]
		public string Flag;
		[XmlAttribute(AttributeName = "Description")]
		public string Description;
		[XmlArrayItem("ItemStateInfo")]
		public List<ItemStateInfo> States;
	}
}
