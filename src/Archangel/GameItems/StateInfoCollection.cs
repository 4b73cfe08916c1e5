/*
 * Keyed list of ItemStateInfo; XmlElement writes each state inline as a StateInfo element with no
 * wrapping list element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class StateInfoCollection
	{
		[XmlAttribute(AttributeName = "Key")]
		public string Key;
		[XmlElement("StateInfo", typeof(ItemStateInfo))]
		public List<ItemStateInfo> States;
	}
}
