/*
 * XML-mapped audio entry: lookup Key, file path and description; AudioManager finds entries by Key
 * and returns File.
 */
using System;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class AudioInfo
	{
		[XmlAttribute(AttributeName = "Key")]
		public string Key;
		[XmlAttribute(AttributeName = "File")]
		public string File;
		[XmlAttribute(AttributeName = "Description")]
		public string Description;
	}
}
