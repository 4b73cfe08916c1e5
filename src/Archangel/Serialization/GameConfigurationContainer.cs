/*
 * Root wrapper: a "GameConfigurationRoot" element holding one GameConfiguration as
 * "Configuration".
 */
using System;
using System.Xml.Serialization;
using Archangel.Serialization;

namespace Archangel.Serialization
{
      [Serializable]
      [XmlRoot("GameConfigurationRoot")]
    public class GameConfigurationContainer
    {

         [XmlElement("Configuration")]
        public GameConfiguration Configuration;
    }
}
