/*
 * XML shape of the audio settings: three AudioInfo lists for random tunes, place tunes and sound
 * effects, each with its item element name set by XmlArrayItem.
 */
using System;
using System.Collections.Generic;
using Archangel.GameItems;

namespace Archangel.Serialization
{
    [Serializable]
    public class AudioConfiguration
    {

        [System.Xml.Serialization.XmlArrayItem("RandomTunes")]
        public List<AudioInfo> RandomTunes;

        [System.Xml.Serialization.XmlArrayItem("PlaceTunes")]
        public List<AudioInfo> PlaceTunes;

        [System.Xml.Serialization.XmlArrayItem("SFX")]
        public List<AudioInfo> SfxTunes;


    
    }
}
