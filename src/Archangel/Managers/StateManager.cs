/*
 * Keeps game progress as a string-to-string dictionary plus an inventory of item names, converting
 * both to and from a StateConfiguration for GameSerializer. The int overloads build
 * "Deck_{n}.{Place}[.{Item}]" keys, so callers and saved files share one key format. Loading a
 * named file first loads the default states file and then overlays the named one. Keys missing
 * from a save therefore keep their defaults. After one failed write, every later save on the same
 * instance is skipped silently.
 */
using System;
using System.Collections.Generic;
using Archangel.Serialization;
using Archangel.GameItems;

namespace Archangel.Managers
{
    /// <summary>
    /// This managers stores all the states that we keep in,
    /// to produce the saved games.
    /// </summary>
    public class StateManager
    {
        #region Members

        private Dictionary<string, string> States;

        public InventoryManager<string> Inventory;

        /// <summary>
        /// Set by any exception in SaveStates and never reset, so the error popup appears at most
        /// once per instance.
        /// </summary>
        private bool bCantSaveStatesFile = false;

        #endregion

        #region Methods

        public StateManager()
        {            
            States = new Dictionary<string, string>();
            Inventory = new InventoryManager<string>();
        }

        public void SetState(int Deck, string Place, string Value)
        {
            string StateKey = string.Format("Deck_{0}.{1}", Deck, Place);
            SetState(StateKey, Value);
        }

        public void SetState(int Deck, string Place, string Item, string Value)
        {
            string StateKey = string.Format("Deck_{0}.{1}.{2}", Deck, Place, Item);
            SetState(StateKey, Value);
        }

        /// <summary>
        /// Inserts the key or overwrites its existing value.
        /// </summary>
        public void SetState(string Key, string Value)
        {
            if (States.ContainsKey(Key))
            {
                States[Key] = Value;
            }
            else
            {
                States.Add(Key, Value);
            }
        }

        public string GetState(int Deck, string Place)
        {
            string StateKey = string.Format("Deck_{0}.{1}", Deck, Place);
            return GetState(StateKey);
        }

        public string GetState(int Deck, string Place, string Item)
        {
            string StateKey = string.Format("Deck_{0}.{1}.{2}", Deck, Place, Item);
            return GetState(StateKey);
        }

        /// <summary>
        /// No SetState overload builds four-part keys; such keys must be stored through the string
        /// overload.
        /// </summary>
        public string GetState(int Deck, string Place, string View, string Item)
        {
            string StateKey = string.Format("Deck_{0}.{1}.{2}.{3}", Deck, Place, View, Item);
            return GetState(StateKey);
        }

        /// <summary>
        /// A missing, null or empty key yields string.Empty, so an unset key cannot be told apart
        /// from one set to "".
        /// </summary>
        public string GetState(string Key)
        {
            if (!string.IsNullOrEmpty(Key) && States.ContainsKey(Key))
            {
                return States[Key];
            }
            return string.Empty;
        }

        public void SaveStates()
        {
            SaveStates("_save_");
        }

        public void SaveStates(string FileName)
        {
			if(bCantSaveStatesFile)
			{
				return;
			}
			
            // An empty name writes to "_Default_States_", the same file LoadStates reads as
            // defaults.
            if (FileName == string.Empty)
            {
                FileName = "_Default_States_";
            }
            


            StateConfiguration SC = GetStateConfigurations();

            // Only the snapshot being written gets "Done"; the in-memory dictionary keeps the
            // value set earlier.
            StateKeyValuePair SKV = SC.GameStates.Find(delegate(StateKeyValuePair kvp) { return kvp.Key == "Configs.Configs.Move_Away"; });

            if(SKV != null)
            {
                SKV.Value = "Done";
            }


            string str = "";
            
            // Catch order matters: UnauthorizedAccessException and IOException are matched before
            // the general case, and each picks its own message.
            try
            {
                GameSerializer.SaveStateConfiguration(SC, FileName);
            }
            
            catch(System.UnauthorizedAccessException UAEx)
            {
				bCantSaveStatesFile = true;
                //You don't have the rights to write the file...
                str = "\nYour progress will not be saved because you don't have the rights to save a file in SD card"; 
            }
            catch (System.IO.IOException Ioex)
            {
				bCantSaveStatesFile = true;
                //You don't have enough space to save the file....
                str = "\nYour progress will not be saved because you don't have enough free space in SD card"; 
            }
            catch (System.Exception Ex)
            {
				bCantSaveStatesFile = true;
                str = "\nYour progress will not be saved. \nEither you don't have enough free space in SD card or you do't have the appropriate rights to save the file.";
            }

            // Only the failing call shows the popup; later calls return at the top before reaching
            // here.
            if (bCantSaveStatesFile)
            {
                ShowPopUpMessage.ShowNewWindow("Error Saving Progress", str);
            }            
        }

        /// <summary>
        /// Builds a fresh snapshot: each state becomes a key/value pair, and each inventory item
        /// becomes a key with an empty value.
        /// </summary>
        public StateConfiguration GetStateConfigurations()
        {
            StateConfiguration SC = new StateConfiguration();
            SC.GameStates = new List<StateKeyValuePair>();

            foreach (KeyValuePair<string, string> kvp in States)
            {
                StateKeyValuePair skvp = new StateKeyValuePair(kvp.Key, kvp.Value);
                SC.GameStates.Add(skvp);
            }

            SC.Inventory = new List<StateKeyValuePair>();

            foreach (string Item in Inventory)
            {
                StateKeyValuePair skvp = new StateKeyValuePair(Item, string.Empty);
                SC.Inventory.Add(skvp);
            }


            return SC;
        }

        /// <summary>
        /// Loads the new States from the a file.
        /// </summary>
        public void LoadStates()
        {
            LoadStates(string.Empty);
        }

        /// <summary>
        /// Loads the new States from the a file.
        /// </summary>
        public void LoadStates(string FileName)
        {
			// For a named file, the recursive call resets the dictionary and loads the defaults
			// first; the named file is then overlaid. For example, defaults A=1,B=2 plus a save
			// with B=5 give A=1,B=5. The inventory is cleared after the defaults load, so only the
			// named file's items remain.
			if(FileName == string.Empty)
			{
                FileName = "_Default_States_";

				States = new Dictionary<string, string>();
			}
			else
			{
				LoadStates(string.Empty);
			}

            Inventory.ClearInventory();

			
            StateConfiguration SC = GameSerializer.LoadStateConfiguration(FileName);
            
            LoadStates(SC);
        }

        /// <summary>
        /// Loads the new States from the specified Deck Configuration object.
        /// </summary>
        public void LoadStates(StateConfiguration SC)
        {
            // A null configuration or null list is skipped. States are upserted, while inventory
            // items are appended without a duplicate check.
            if (SC != null)
            {
                if (SC.GameStates != null)
                {
                    foreach (StateKeyValuePair skvp in SC.GameStates)
                    {
                        if (!States.ContainsKey(skvp.Key))
                        {
                            States.Add(skvp.Key, skvp.Value);
                        }
                        else
                        {
                            States[skvp.Key] = skvp.Value;
                        }
                    }
                }

                if(SC.Inventory != null)
                {
                    foreach (StateKeyValuePair skvp in SC.Inventory)
                    {
                        Inventory.Add(skvp.Key);
                    }
                }
                
            }            
         }

        #endregion

    }
}
