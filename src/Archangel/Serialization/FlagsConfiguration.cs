/*
 * Serializable form of FlagManager's data, holding deck flags and inventory items. The constructor
 * starts both lists empty, so a newly built configuration holds no null lists before data is
 * assigned.
 */
using System;
using System.Collections.Generic;
using Archangel.GameItems;
using Archangel.Flags;


namespace Archangel.Serialization
{
    [Serializable]
    public class FlagsConfiguration
    {

        [System.Xml.Serialization.XmlArrayItem("Decks")]
        public List<DeckFlag> DeckFlags;

        [System.Xml.Serialization.XmlArrayItem("InventoryItem")]
        public List<InventoryItemFlag> InventoryItems;

        public FlagsConfiguration()
        {
            DeckFlags = new List<DeckFlag>();
            InventoryItems = new List<InventoryItemFlag>();
        }

    }
}
