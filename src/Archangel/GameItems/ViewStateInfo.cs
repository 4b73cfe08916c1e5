/*
 * XML-mapped view of a place: key, file, description, active items, triggers, shared item keys and
 * an optional status equation.
 */
using Archangel.BooleanEquation;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class ViewStateInfo
	{
		[XmlAttribute("Key")]
		public string Key;
		[XmlAttribute("File")]
		public string File;
		[XmlArrayItem("Item")]
		public List<ActiveItemInfo> ActiveItems;
		[XmlAttribute(AttributeName = "Description")]
		public string Description;
		[XmlArrayItem("TriggerInfo")]
		public List<TriggerInfo> Triggers;
		[XmlArrayItem("SharedItemKey")]
		public List<SharedActiveItemInfo> SharedActiveItems;
		[XmlElement("StatusEquation")]
		public EquationItem StatusEquation;
		/// <summary>
		/// Starting with an empty list means a view loaded without SharedItemKey entries still has
		/// a non-null SharedActiveItems, while the other lists stay null when absent.
		/// </summary>
		public ViewStateInfo()
		{
			this.SharedActiveItems = new List<SharedActiveItemInfo>();
		}
	}
}
