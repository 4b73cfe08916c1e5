/*
 * XML-mapped state of an active item: the Value it stands for, a file, a float position and size,
 * a description and the triggers attached to it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class ItemStateInfo
	{
		[XmlAttribute(AttributeName = "Value")]
		public string Value;
		[XmlAttribute(AttributeName = "File")]
		public string File;
		/// <summary>
		/// Position and size are plain float attributes; any that are missing load as 0.
		/// </summary>
		[XmlAttribute("PosX")]
		public float PosX;
		[XmlAttribute("PosY")]
		public float PosY;
		[XmlAttribute("Width")]
		public float Width;
		[XmlAttribute("Height")]
		public float Height;
		[XmlAttribute(AttributeName = "Description")]
		public string Description;
		[XmlArrayItem("TriggerInfo")]
		public List<TriggerInfo> Triggers;
	}
}
