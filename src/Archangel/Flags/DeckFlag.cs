/*
 * XML-mapped deck entry: a DeckName attribute plus its per-place flag lists, each item written as
 * PlaceFlags.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Archangel.Flags
{
	[Serializable]
	public class DeckFlag
	{
		[XmlAttribute(AttributeName = "DeckName")]
		public string DeckName;
		[XmlArrayItem("PlaceFlags")]
		public List<PlaceFlag> PlaceFlags;
	}
}
