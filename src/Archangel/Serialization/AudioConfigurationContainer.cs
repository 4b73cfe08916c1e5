/*
 * Root wrapper: the XML root is "AudioConfigRoot", holding one AudioConfiguration in an
 * "AudioInfo" element.
 */
using System;
using System.Xml.Serialization;
using Archangel.Serialization;
using Archangel.GameItems;

namespace Archangel.Serialization
{

    [Serializable]
    [XmlRoot("AudioConfigRoot")]
    public class AudioConfigurationContainer
    {
        [XmlElement("AudioInfo")]
        public AudioConfiguration AudioCfg;
    }
}
