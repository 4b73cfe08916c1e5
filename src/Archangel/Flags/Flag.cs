/*
 * XML-mapped flag definition with name, default value, description and a list of allowed values.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Archangel.Flags
{
	[Serializable]
	public class Flag
	{
		[XmlAttribute(AttributeName = "FlagName")]
		public string FlagName;
		[XmlAttribute(AttributeName = "DefaultValue")]
		public string DefaultValue;
		[XmlAttribute(AttributeName = "Description")]
		public string Description;
		[XmlArrayItem("Values")]
		public List<string> Values;
		/// <summary>
		/// XmlIgnore keeps FlagKey out of the XML, so it is null after loading until code sets it.
		/// </summary>
		[XmlIgnore]
		public string FlagKey;
	}
}
