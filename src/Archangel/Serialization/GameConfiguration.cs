/*
 * Game-wide settings: the first deck's name as an XML attribute, plus the usable items element.
 */
using System;
using Archangel.GameItems;

namespace Archangel.Serialization
{
    [Serializable]
    public class GameConfiguration
    {

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="FirstDeck")]
        public string FirstDeck;

        public GameUsableItems Items;
        
    }
}
