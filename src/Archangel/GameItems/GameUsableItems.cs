/*
 * XML-mapped container holding the base usable items as Item elements and the combinations as
 * Combination elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class GameUsableItems
	{
		[XmlArrayItem("Item")]
		public List<OriginalUsableItems> Original;
		[XmlArrayItem("Combination")]
		public List<AdvancedUsableItems> Advanced;
	}
}
