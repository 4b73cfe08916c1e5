/*
 * Root wrapper writing a FlagsConfiguration as "FlagsConfig" inside a "GameStateRoot" element.
 */
using System;
using System.Xml.Serialization;
using Archangel.Serialization;

namespace Archangel.Serialization
{

    [Serializable]
    [XmlRoot("GameStateRoot")]
    public class FlagsConfigurationContainer
    {
        [XmlElement("FlagsConfig")]
        public FlagsConfiguration FlagsInfo;
    }

}
