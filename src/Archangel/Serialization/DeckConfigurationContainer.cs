/*
 * Root wrapper: a "DeckConfigRoot" element holding one DeckConfiguration as "DeckInfo".
 */
using System;
using System.Xml.Serialization;
using Archangel.GameItems;


namespace Archangel.Serialization
{
    [Serializable]
    [XmlRoot("DeckConfigRoot")]
    public class DeckConfigurationContainer
    {  
        [XmlElement("DeckInfo")]
        public DeckConfiguration DeckInfo;
    }
}
