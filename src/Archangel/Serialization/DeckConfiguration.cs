using System;
using System.Collections.Generic;

using Archangel.GameItems;

namespace Archangel.Serialization
{
    /// <summary>
    /// Description and HomePlace are XML attributes of the deck element. Videos and places are
    /// written as Video and Place children.
    /// </summary>
    [Serializable]
    public class DeckConfiguration
    {
        [System.Xml.Serialization.XmlAttributeAttribute("Description")]
        public string Description;
        
        [System.Xml.Serialization.XmlAttributeAttribute("HomePlace")]
        public string HomePlace;

        [System.Xml.Serialization.XmlArrayItem("Video")]
        public List<VideoInfo> Videos;

        [System.Xml.Serialization.XmlArrayItem("Place")]
        public List<PlaceInfo> Places;

        /// <summary>
        /// This member reference a state configuration that sets the default states
        /// to nagivate the game
        /// </summary>
        [System.Xml.Serialization.XmlElement("DefaultStates")]
        public StateConfiguration DefaultStates;
    }
}
