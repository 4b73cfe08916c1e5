/*
 * XML-mapped place entry: a PlaceName attribute and the Flag definitions for that place.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Archangel.Flags
{
	[Serializable]
	public class PlaceFlag
	{
		[XmlAttribute(AttributeName = "PlaceName")]
		public string PlaceName;
		[XmlArrayItem("Flags")]
		public List<Flag> Flags;
	}
}
