/*
 * XML-mapped video entry linking an integer ID to a file path.
 */
using System;
using System.Xml.Serialization;
namespace Archangel.GameItems
{
	[Serializable]
	public class VideoInfo
	{
		[XmlAttribute(AttributeName = "ID")]
		public int ID;
		[XmlAttribute(AttributeName = "File")]
		public string File;
	}
}
