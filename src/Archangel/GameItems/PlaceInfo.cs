/*
 * XML-mapped place: its ID, state key, description, links to back and opposite places, a view
 * selection mode, shared active items and its view states.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class PlaceInfo
	{
		[XmlAttribute(AttributeName = "ID")]
		public int ID;
		[XmlAttribute(AttributeName = "StateKey")]
		public string StateKey;
		[XmlAttribute(AttributeName = "Description")]
		public string Description;
		[XmlAttribute("BackPlace")]
		public string BackPlace;
		/// <summary>
		/// NonSerialized excludes this field from binary serialization; it has no XML attribute
		/// mapping of its own.
		/// </summary>
		[NonSerialized]
		public string BackPlaceStepRT;
		[XmlAttribute("OppositePlace")]
		public string OppositePlace;
		[XmlAttribute("PlaceViewSelection")]
		public PlaceViewSelectionType PlaceViewSelection;
		/// <summary>
		/// In XML this list is named SharedActiveItems with SharedItem entries, not ActiveItems;
		/// renaming either breaks existing files.
		/// </summary>
		[XmlArrayItem("SharedItem")]
		[XmlArray("SharedActiveItems")]
		public List<ActiveItemInfo> ActiveItems;
		[XmlArrayItem("ViewState")]
		public List<ViewStateInfo> Views;
	}
}
