/*
 * Holds a three-level tree and a separate list of inventory item names. The tree has decks, places
 * within each deck, and named flags within each place. Both are read from and written back to the
 * "FlagsConfiguration" file through GameSerializer. LoadFlags must run before the name-listing and
 * inventory methods, which use the lists without null checks; GetDeck, GetPlace and GetFlag
 * tolerate a missing deck list. Lookups match names by exact string equality and take the first
 * match. A flag is addressed by a dotted key "Deck.Place.Flag", which GetFlag stamps onto the
 * returned flag and GetFlagByKey splits apart again.
 */
using System;
using System.Collections.Generic;
using Archangel.Flags;
using Archangel.Serialization;

namespace Archangel.Managers
{
    public class FlagManager
    {
        /// <summary>
        /// Root of the deck/place/flag tree; null until LoadFlags or CreateNewFlag assigns it.
        /// </summary>
        private List<DeckFlag> Decks;
        private List<InventoryItemFlag> InventoryItems;

        public FlagManager()
        {
        }

        public void LoadFlags()
        {
            // Both lists are replaced by those of the loaded configuration, so any in-memory edits
            // made before this call are discarded.
            FlagsConfiguration FC = GameSerializer.LoadFlagsConfiguration("FlagsConfiguration");
            Decks = FC.DeckFlags;
            InventoryItems = FC.InventoryItems;
        }
        public void SaveFlags()
        {
            // The new configuration holds the same list references as this manager and is written
            // under the name LoadFlags reads, so saving and then loading returns the same data.
            FlagsConfiguration FC = new FlagsConfiguration();
            FC.DeckFlags = Decks;
            FC.InventoryItems = InventoryItems;
            GameSerializer.SaveFlagsConfiguration(FC, "FlagsConfiguration");
        }


        /// <summary>
        /// Names come back in stored order, with duplicates kept.
        /// </summary>
        public List<string> GetDeckNames()
        {
            List<string> Names = new List<string>();

            foreach (DeckFlag DF in Decks)
            {
                Names.Add(DF.DeckName);
            }

            return Names;
        }

        public List<string> GetPlaceNames(string DeckName)
        {
            List<string> Names = new List<string>();

            // An unknown deck name leaves the result empty rather than failing.
            DeckFlag DF = Decks.Find(delegate(DeckFlag d) { return d.DeckName == DeckName; });

            if (DF != null)
            {
                foreach (PlaceFlag PF in DF.PlaceFlags)
                {
                    Names.Add(PF.PlaceName);
                }
            }

            return Names;
        }

        /// <summary>
        /// Returns an empty list when either the deck or the place is not found.
        /// </summary>
        public List<string> GetFlagNames(string DeckName, string PlaceName)
        {
            List<string> Names = new List<string>();

            DeckFlag DF = Decks.Find(delegate(DeckFlag d) { return d.DeckName == DeckName; });

            if (DF != null)
            {
                PlaceFlag PF = DF.PlaceFlags.Find(delegate(PlaceFlag p) { return p.PlaceName == PlaceName; });

                if (PF != null)
                {
                    foreach (Flag F in PF.Flags)
                    {
                        Names.Add(F.FlagName);
                    }
                }

            }

            return Names;
        }

        public DeckFlag GetDeck(string DeckName)
        {
            if (Decks != null)
            {
                return Decks.Find(delegate(DeckFlag d) { return d.DeckName == DeckName; });
            }

            return null;
        }

        public PlaceFlag GetPlace(string DeckName, string PlaceName)
        {
            if (Decks != null)
            {
                DeckFlag DF = Decks.Find(delegate(DeckFlag d) { return d.DeckName == DeckName; });

                if (DF != null)
                {
                    if (DF.PlaceFlags != null)
                    {
                        return DF.PlaceFlags.Find(delegate(PlaceFlag p) { return p.PlaceName == PlaceName; });
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks deck, then place, then flag, and returns null at the first missing name or null
        /// list. On a hit it writes the key onto the stored flag object itself; for example,
        /// ("Deck1","Hall","Door") sets FlagKey to "Deck1.Hall.Door".
        /// </summary>
        public Flag GetFlag(string DeckName, string PlaceName, string FlagName)
        {
            if (Decks != null)
            {
                DeckFlag DF = Decks.Find(delegate(DeckFlag d) { return d.DeckName == DeckName; });

                if (DF != null)
                {
                    if (DF.PlaceFlags != null)
                    {
                        PlaceFlag PF = DF.PlaceFlags.Find(delegate(PlaceFlag p) { return p.PlaceName == PlaceName; });

                        if (PF != null)
                        {
                            if (PF.Flags != null)
                            {
                                Flag F = PF.Flags.Find(delegate(Flag i) { return i.FlagName == FlagName; });
                                if (F != null)
                                {
                                    F.FlagKey = GetFlagKey(DeckName, PlaceName, FlagName);
                                    return F;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Splits on every '.', so a key needs at least three parts or indexing throws
        /// IndexOutOfRangeException; parts after the third are ignored.
        /// </summary>
        public Flag GetFlagByKey(string FlagKey)
        {
            string[] parts = FlagKey.Split('.');
            return GetFlag(parts[0], parts[1], parts[2]);

        }

        /// <summary>
        /// Builds the format that GetFlagByKey splits.
        /// </summary>
        public string GetFlagKey(string DeckName, string PlaceName, string FlagName)
        {
            return string.Format("{0}.{1}.{2}", DeckName, PlaceName, FlagName);

        }

        /// <summary>
        /// Returns false and changes nothing if the flag already exists. Otherwise it creates any
        /// missing place and deck, links them in, and adds the flag. For example, on an empty
        /// manager CreateNewFlag("D","P","F") creates deck D, place P and flag F and returns true;
        /// repeating the call returns false.
        /// </summary>
        public bool CreateNewFlag(string DeckName, string PlaceName, string FlagName)
        {
            Flag F = GetFlag(DeckName, PlaceName, FlagName);

            if (F == null)
            {
                PlaceFlag PF = GetPlace(DeckName, PlaceName);

                if (PF == null)
                {
                    PF = new PlaceFlag();
                    PF.PlaceName = PlaceName;

                    DeckFlag DF = GetDeck(DeckName);
                    if (DF == null)
                    {
                        DF = new DeckFlag();
                        DF.DeckName = DeckName;

                        if (Decks == null)
                        {
                            Decks = new List<DeckFlag>();
                        }

                        Decks.Add(DF);

                    }

                    if (DF.PlaceFlags == null)
                    {
                        DF.PlaceFlags = new List<PlaceFlag>();
                    }

                    // A new place is attached only in this branch; an existing place found by
                    // GetPlace is reused as is.
                    DF.PlaceFlags.Add(PF);
                }

                F = new Flag();
                F.FlagName = FlagName;

                if (PF.Flags == null)
                {
                    PF.Flags = new List<Flag>();
                }

                PF.Flags.Add(F);

                return true;

            }

            return false;
        }

        /// <summary>
        /// Appends a value to an existing flag and returns false if the flag is unknown. The first
        /// value added becomes DefaultValue: adding "closed" then "open" leaves DefaultValue
        /// "closed" and Values ["closed","open"]. Duplicate values are not checked.
        /// </summary>
        public bool CreateNewValue(string DeckName, string PlaceName, string FlagName, string newvalue)
        {
            Flag F = GetFlag(DeckName, PlaceName, FlagName);

            if (F != null)
            {
                if(F.Values == null)
                {
                    F.Values = new List<string>();
                }

                if (F.Values.Count == 0)
                {
                    F.DefaultValue = newvalue;
                }

                F.Values.Add(newvalue);

                return true;
            }

            return false;
        }


        public List<string> GetInventoryItems()
        {
            List<string> Names = new List<string>();

            foreach (InventoryItemFlag ii in InventoryItems)
            {
                Names.Add(ii.ItemName);
            }

            // Sorted with the default string comparer, so the order returned does not follow
            // stored order.
            Names.Sort();

            return Names;
        }

        /// <summary>
        /// Rejects an exact-name duplicate with false; returns true only when a new item is
        /// appended.
        /// </summary>
        public bool AddInventoryItem(string itemName)
        {
            InventoryItemFlag InvItem = InventoryItems.Find(delegate(InventoryItemFlag ii) { return ii.ItemName == itemName; });

            if (InvItem != null)
            {
                return false;
            }

            InvItem = new InventoryItemFlag();
            InvItem.ItemName = itemName;

            InventoryItems.Add(InvItem);

            return true;
        }

        /// <summary>
        /// Removes the first item with that exact name; false when none matches.
        /// </summary>
        public bool RemoveInventoryItem(string itemName)
        {
            InventoryItemFlag InvItem = InventoryItems.Find(delegate(InventoryItemFlag ii) { return ii.ItemName == itemName; });

            if (InvItem != null)
            {
                return InventoryItems.Remove(InvItem);
            }

            return false;
        }

    }
}
