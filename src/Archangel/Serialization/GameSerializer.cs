using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Archangel.GameItems;

namespace Archangel.Serialization
{
    /// <summary>
    /// Static load and save pairs, one per settings type. Each payload is wrapped in its container
    /// class before serializing, so files carry the container's root element and loads unwrap it.
    /// </summary>
    public class GameSerializer
    {
        //http://www.unifycommunity.com/wiki/index.php?title=Storing_And_Loading_GameObjects_Serializable_

        #region Game Configuration

        /// <summary>
        /// Loads the Game Configuration from the Resources Folder
        /// </summary>
        /// <returns></returns>
        public static GameConfiguration LoadGameConfiguration()
        {
            try
            {                
                GameConfigurationContainer cfg = null;

                string cfgXml = "Configurations/GameConfiguration";
                // Resources.Load returns null when the asset is absent; resource.text then throws,
                // and the catch below wraps that exception.
                UnityEngine.TextAsset resource = UnityEngine.Resources.Load(cfgXml) as UnityEngine.TextAsset;
                StringReader sr = new StringReader(resource.text);

                if (null != sr)
                {
                    XmlSerializer xs = new XmlSerializer(typeof(GameConfigurationContainer));
                    cfg = xs.Deserialize(sr) as GameConfigurationContainer;
                    sr.Close();                    
                }

                return cfg.Configuration;
                
            }
            catch (Exception ex)
            {
                // Load failures keep the original exception as InnerException.
                throw new Exception("Deserializing Game Configurtion", ex);
            }
        }


        /// <summary>
        /// Saves the Game Configuration to a Local XML File
        /// </summary>
        /// <param name="GameConfig"></param>
        public static void SaveGameConfiguration(GameConfiguration GameConfig)
        {
            // Create and Save the container object
            GameConfigurationContainer gcc = new GameConfigurationContainer();
            gcc.Configuration = GameConfig;

            string RootFolder = string.Format("{0}/Resources/Configurations", UnityEngine.Application.dataPath);
            if (!Directory.Exists(RootFolder)) Directory.CreateDirectory(RootFolder);

            // FileMode.Create overwrites any existing file. This writes GameConfiguration_1.xml,
            // while LoadGameConfiguration reads the resource named GameConfiguration, so a save is
            // not loaded until the file takes that name.
            FileStream fs = new FileStream(string.Format("{0}/GameConfiguration_1.xml", RootFolder), FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
            XmlSerializer xs = new XmlSerializer(typeof(GameConfigurationContainer));
            xs.Serialize(fs, gcc);
            fs.Close();
        }


        #endregion


        #region Deck Configurations -- Card Position and Text Info

        /// <summary>
        /// Load the Parse Deck structure for Card Position and Card Text Info
        /// </summary>
        /// <param name="DeckNumber"></param>
        /// <returns></returns>
        public static DeckConfiguration LoadDeckConfiguration(int DeckNumber)
        {
            // Load Text File from Resources Folder
            string DeckCfgXml = string.Format("DeckConfigs/DeckStructs/Deck_{0}", DeckNumber);
            // Resources paths carry no extension. For example, DeckNumber 3 loads
            // "DeckConfigs/DeckStructs/Deck_3", which is the Deck_3.txt written by
            // SaveDeckConfiguration.
            UnityEngine.TextAsset mytxtAsset = UnityEngine.Resources.Load(DeckCfgXml) as UnityEngine.TextAsset;
            if (mytxtAsset == null) return null;

            //Decrypt it while Chaining the Decryptors..
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(new DFormatProvider(), "{0}", mytxtAsset);

            string DecryptedString = sb.ToString();
            return LoadDeckConfiguration(DecryptedString);
        }


        /// <summary>
        /// Expects text that is already unscrambled. Returns null if deserialization yields no
        /// container; malformed XML throws and is wrapped.
        /// </summary>
        public static DeckConfiguration LoadDeckConfiguration(string fileText)
        {
            try
            {
                DeckConfigurationContainer Deckinfo = null;
                StringReader sr = new StringReader(fileText);

                if (null != sr)
                {
                    XmlSerializer xs = new XmlSerializer(typeof(DeckConfigurationContainer));
                    Deckinfo = xs.Deserialize(sr) as DeckConfigurationContainer;
                    sr.Close();
                }

                if (null != Deckinfo)
                    return Deckinfo.DeckInfo;
                else
                    return null;
                
            }
            catch (Exception ex)
            {
                throw new Exception("Deserializing Deck Configurtion", ex);
            }
        }


        /// <summary>
        /// Save the Deck Structure and the Text Information about the Card Parsing
        /// </summary>
        /// <param name="DeckInfo"></param>
        public static void SaveDeckConfiguration(DeckConfiguration DeckInfo)
        {
            // Create and Save the container object
            DeckConfigurationContainer dcc = new DeckConfigurationContainer();
            dcc.DeckInfo = DeckInfo;

            

            string RootFolder = string.Format("{0}/DeckEditorConfigurations/DeckStructures", UnityEngine.Application.dataPath);
            if (!Directory.Exists(RootFolder)) Directory.CreateDirectory(RootFolder);

            // The file name is fixed, so each save overwrites the previous SampleDeck_1.xml.
            FileStream fs = new FileStream(string.Format("{0}/SampleDeck_1.xml", RootFolder), FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
            XmlSerializer xs = new XmlSerializer(typeof(DeckConfigurationContainer));
            xs.Serialize(fs, dcc);
            fs.Close();
        }

        /// <summary>
        /// Save the Deck Structure and the Text Information about the Card Parsing
        /// </summary>
        /// <param name="DeckInfo"></param>
        public static void SaveDeckConfiguration(DeckConfiguration DeckInfo, string xmltextpath, string fileName)
        {
            // Create and Save the container object
            DeckConfigurationContainer dcc = new DeckConfigurationContainer();
            dcc.DeckInfo = DeckInfo;

            // Save the XML file
            FileStream fs = new FileStream(xmltextpath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
            XmlSerializer xs = new XmlSerializer(typeof(DeckConfigurationContainer));
            xs.Serialize(fs, dcc);
            fs.Close();
            
            // Save the file as a string so tweak chained encryption (Change it to a Text file) -- Notepad++ can read and modify it
            // Chained encryption slows down the Game and its easier to see if new card info was saved correctly..
            TextWriter tw = new StringWriter();
            xs = new XmlSerializer(typeof(DeckConfigurationContainer));
            xs.Serialize(tw, dcc);



            // No folder is created for this path, so Resources/DeckConfigs/DeckStructs must
            // already exist. For LoadDeckConfiguration(int) to find the file, name it Deck_N; for
            // example, fileName "Deck_3" is loaded by DeckNumber 3.
            string txtPath = string.Format("{0}/Resources/DeckConfigs/DeckStructs/{1}.txt", UnityEngine.Application.dataPath, fileName);
            FormattingStreamWriter sw = new FormattingStreamWriter(txtPath, new SFormatProvider());
            // The StringWriter is the format argument, and its text is the serialized XML. Writing
            // it through SFormatProvider produces the scrambled copy that
            // LoadDeckConfiguration(int) reads back.
            sw.Write("{0}", tw);

            sw.Close();
            tw.Close();
        }

        #endregion


        #region State [_Default_States_] Configuration

        /// <summary>
        /// Load the Configuration File that Contains the Common States shared by all Decks
        /// </summary>
        /// <returns></returns>
        public static StateConfiguration LoadStateConfiguration(string StateConfigFile)
        {
            StateConfiguration ret = null;
            string CfgXml = string.Empty;

            // Programmatic Guard: the default states are loaded encrypted from the [Resources Folder],
            //  that way the User can't change them by simply mucking with some XML Files
            if (StateConfigFile == "_Default_States_")
            {
                CfgXml = string.Format("DeckConfigs/{0}", "_Default_States_");
                ret = LoadStateConfiguration(CfgXml, true, true);
            }
            else
            {
                // NOTE: This is a File.text file, we are using that and [Encrypting/Decrypting] to prevent the Player from muscking with any expansion Content
                CfgXml = string.Format("{0}/Configurations/{1}.txt", UnityEngine.Application.persistentDataPath, StateConfigFile);
                ret = LoadStateConfiguration(CfgXml, false, true);
            }

            return ret;
        }

        /// <summary>
        /// InResources selects Resources.Load with File2Load as a resource path; otherwise
        /// File2Load is a full file path that may be missing. LoadEncrypted runs the text through
        /// DFormatProvider before deserializing.
        /// </summary>
        protected static StateConfiguration LoadStateConfiguration(string File2Load, bool InResources, bool LoadEncrypted)
        {
            string txtfile = string.Empty;

            try
            {                
                if (InResources)
                {
                    if (LoadEncrypted)
                    {
                        UnityEngine.TextAsset resource = UnityEngine.Resources.Load(File2Load) as UnityEngine.TextAsset;

                        // Decrypt it while Chaining the Decryptors..
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat(new DFormatProvider(), "{0}", resource);
                        txtfile = sb.ToString();                        
                    }
                    else
                    {
                        // With InResources set but LoadEncrypted clear, File2Load is opened as a
                        // file path on disk, not through Resources.Load.
                        StreamReader FileReader = new StreamReader(File2Load, true);
                        txtfile = FileReader.ReadToEnd();
                        FileReader.Close();
                    }
                }
                else if (File.Exists(File2Load))
                {
                    StreamReader FileReader = new StreamReader(File2Load, true);
                    txtfile = FileReader.ReadToEnd();
                    FileReader.Close();

                    if (LoadEncrypted)
                    {
                        // Decrypt it while Chaining the Decryptors..
                        StringBuilder sb = new StringBuilder();
                        sb.AppendFormat(new DFormatProvider(), "{0}", txtfile);
                        txtfile = sb.ToString();   
                    }
                }


                // A missing file under persistentDataPath leaves txtfile empty, so an absent state
                // file yields null instead of an exception.
                if (string.IsNullOrEmpty(txtfile)) return null;

                StringReader sr = new StringReader(txtfile);
                XmlSerializer xs = new XmlSerializer(typeof(StateConfigurationContainer));
                StateConfigurationContainer LoadedCfgContainer = xs.Deserialize(sr) as StateConfigurationContainer;
                sr.Close();

                return LoadedCfgContainer.StateInfo;
            }
            catch (Exception ex)
            {
                throw new Exception("Deserializing State Configurtion", ex);
            }
        }


        public static void SaveStateConfiguration(StateConfiguration StateInfo, string StateConfigFile)
        {
            string FolderPath = string.Format("{0}/Configurations/", UnityEngine.Application.persistentDataPath);

            // The default states are written twice: a plain XML copy for the editor, and a
            // scrambled .txt under Resources/DeckConfigs, where LoadStateConfiguration(string)
            // reads them. Other names go scrambled to persistentDataPath/Configurations, which
            // matches their load path.
            if (StateConfigFile == "_Default_States_")
            {
                // Save this into the Deck Editor Folder 
                FolderPath = string.Format("{0}/DeckEditorConfigurations/", UnityEngine.Application.dataPath);
                SaveStateConfiguration(StateInfo, StateConfigFile, FolderPath, false);

                // Save this file to Resources, so its encrypted, and find replace it with the Game
                FolderPath = string.Format("{0}/Resources/DeckConfigs/", UnityEngine.Application.dataPath);
                SaveStateConfiguration(StateInfo, StateConfigFile, FolderPath, true);
            }
            else
            {
                SaveStateConfiguration(StateInfo, StateConfigFile, FolderPath, true);
            }
        }


        /// <summary>
        /// SaveEncrypted writes a scrambled {name}.txt; otherwise a plain {name}.xml goes into the
        /// same folder. The folder is created if it is missing.
        /// </summary>
        protected static void SaveStateConfiguration(StateConfiguration StateInfo, string StateConfigFile, string FolderPath, bool SaveEncrypted)
        {
            // Create and Save the container object
            StateConfigurationContainer scc = new StateConfigurationContainer();
            scc.StateInfo = StateInfo;

            if (!Directory.Exists(FolderPath)) Directory.CreateDirectory(FolderPath);

            if (SaveEncrypted)
            {
                // Have the encrypted file return a String
                TextWriter tw = new StringWriter();
                XmlSerializer xs = new XmlSerializer(typeof(StateConfigurationContainer));
                xs.Serialize(tw, scc);

                
                // Encrypt and save as .txt file
                string txtPath = string.Format("{0}/{1}.txt", FolderPath, StateConfigFile);
                FormattingStreamWriter sw = new FormattingStreamWriter(txtPath, new SFormatProvider());
                sw.Write("{0}", tw);

                // Cleanup
                sw.Close();
                tw.Close();
            }
            else
            {
                // SAVE AS A NON ENCRYPTED FILE
                FileStream fs = new FileStream(string.Format("{0}/{1}.xml", FolderPath, StateConfigFile), FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                XmlSerializer xs = new XmlSerializer(typeof(StateConfigurationContainer));
                xs.Serialize(fs, scc);
                fs.Close();
            }
        }



        #endregion


        #region Deck Editor Flags

        public static FlagsConfiguration LoadFlagsConfiguration(string FlagsConfigFile)
        {
            try
            {

                FlagsConfigurationContainer FlagsConfig = null;

                // NOTE:  GAME Reads  {Configurations/_Default_Flags_} -- WHERE AS THE EDITOR SAVES {DeckEditorConfigurations/_Default_Flags_.xml} BESIDE OTHER ASSET DATA
                string CfgXml = string.Empty;
                StringReader FlagsReader = null;

                // Only the editor copy under dataPath is read, which is the same path
                // SaveFlagsConfiguration writes.
                CfgXml = string.Format("{0}/DeckEditorConfigurations/{1}.xml", UnityEngine.Application.dataPath, FlagsConfigFile);
                if (File.Exists(CfgXml))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, external DTDs or entities referenced by the file are not
                    // fetched while it loads.
                    doc.XmlResolver = null;
                    doc.Load(CfgXml);

                    FlagsReader = new StringReader(doc.OuterXml);
                }

                if (null != FlagsReader)
                {
                    XmlSerializer xs = new XmlSerializer(typeof(FlagsConfigurationContainer));
                    FlagsConfig = xs.Deserialize(FlagsReader) as FlagsConfigurationContainer;
                    FlagsReader.Close();
                }

                // A missing file gives a new default FlagsConfiguration, never null.
                if (null != FlagsConfig)
                    return FlagsConfig.FlagsInfo;
                else
                    return new FlagsConfiguration();
            }
            catch (Exception ex)
            {
                throw new Exception("Deserializing Flags Configuration", ex);
            }
        }


        public static void SaveFlagsConfiguration(FlagsConfiguration FlagsInfo, string FlagsConfigFile)
        {
            // Create and Save the container object
            FlagsConfigurationContainer fc = new FlagsConfigurationContainer();
            fc.FlagsInfo = FlagsInfo;

            string RootFolder = string.Format("{0}/DeckEditorConfigurations/", UnityEngine.Application.dataPath);
            if (!Directory.Exists(RootFolder)) Directory.CreateDirectory(RootFolder);

            FileStream fs = new FileStream(string.Format("{0}/{1}.xml", RootFolder, FlagsConfigFile), FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
            XmlSerializer xs = new XmlSerializer(typeof(FlagsConfigurationContainer));
            xs.Serialize(fs, fc);
            fs.Close();
        }


        #endregion 


        #region Audio Configuration

        /// <summary>
        /// Loads the Audio Configuration from the Resources Folder
        /// </summary>
        /// <returns></returns>
        public static AudioConfiguration LoadAudioConfiguration()
        {            
            // Load Text File from Resources Folder
            string cfgXml = "DeckConfigs/AudioConfiguration";
            // Reads the scrambled AudioConfiguration.txt that the parameterless
            // SaveAudioConfiguration writes under Resources/DeckConfigs.
            UnityEngine.TextAsset resource = UnityEngine.Resources.Load(cfgXml) as UnityEngine.TextAsset;

            //Decrypt it while Chaining the Decryptors..
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(new DFormatProvider(), "{0}", resource);

            string DecryptedString = sb.ToString();
            return LoadAudioConfiguration(DecryptedString);
        }


        public static AudioConfiguration LoadAudioConfiguration(string fileText)
        {
            try
            {
                AudioConfigurationContainer acc = null;

                StringReader sr = new StringReader(fileText);

                if (null != sr)
                {
                    XmlSerializer xs = new XmlSerializer(typeof(AudioConfigurationContainer));
                    acc = xs.Deserialize(sr) as AudioConfigurationContainer;
                    sr.Close();
                }

                if (null != acc)
                    return acc.AudioCfg;
                else
                    return null;

            }
            catch (Exception ex)
            {
                throw new Exception("Deserializing Audio Configurtion", ex);
            }
        }


        /// <summary>
        /// Saves the Audio Configuration to a Local XML File
        /// </summary>
        /// <param name="AudioCfg"></param>
        public static void SaveAudioConfiguration(AudioConfiguration AudioCfg)
        {
            // Save as .xml file
            string RootFolder = string.Format("{0}/DeckEditorConfigurations", UnityEngine.Application.dataPath);
            if (!Directory.Exists(RootFolder)) Directory.CreateDirectory(RootFolder);

            string txtPath = string.Format("{0}/AudioConfiguration.xml", RootFolder);
            // The plain copy is written first for the editor, then the scrambled copy that the
            // game loads.
            SaveAudioConfiguration(AudioCfg, txtPath, false);


            // Encrypt the String to Text file and Save to Resource Folder -- We don't want the user to inadvertantly muck it up
            //  by adding a Quest to the game and creating a huge mess..
            txtPath = string.Format("{0}/Resources/DeckConfigs/AudioConfiguration.txt", UnityEngine.Application.dataPath);
            SaveAudioConfiguration(AudioCfg, txtPath, true);
        }


        /// <summary>
        /// Unlike the parameterless overload, this creates no folder, so the folder of xmltextpath
        /// must exist. Encrypted chooses scrambled text or plain XML at the same path.
        /// </summary>
        public static void SaveAudioConfiguration(AudioConfiguration AudioCfg, string xmltextpath, bool Encrypted)
        {
            // Create and Save the container object
            AudioConfigurationContainer acc = new AudioConfigurationContainer();
            acc.AudioCfg = AudioCfg;

            // While were in Development, we don't want the User to be able to muck up the CFG data
            //  so we chain the encrypt here...
            if (Encrypted)
            {
                TextWriter tw = new StringWriter();
                XmlSerializer xs = new XmlSerializer(typeof(AudioConfigurationContainer));
                xs.Serialize(tw, acc);

                FormattingStreamWriter sw = new FormattingStreamWriter(xmltextpath, new SFormatProvider());
                sw.Write("{0}", tw);

                // Cleanup
                sw.Close();
                tw.Close();
            }
            else
            {
                FileStream fs = new FileStream(xmltextpath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                XmlSerializer xs = new XmlSerializer(typeof(AudioConfigurationContainer));
                xs.Serialize(fs, acc);
                fs.Close();
            }
        }

        #endregion

    }



    /// <summary>
    /// XmlArrayItem sets each entry's element name, for example
    /// &lt;GameStates&gt;&lt;State&gt;…&lt;/State&gt;&lt;/GameStates&gt; and
    /// &lt;Inventory&gt;&lt;Item&gt;…&lt;/Item&gt;&lt;/Inventory&gt;. Renaming them breaks reading
    /// files already saved.
    /// </summary>
    [Serializable]
    public class StateConfiguration
    {
        [XmlArrayItem("State")]
        public List<StateKeyValuePair> GameStates;

        [XmlArrayItem("Item")]
        public List<StateKeyValuePair> Inventory;
    }




    /// <summary>
    /// These root and element names must match existing saved and scrambled state files, or those
    /// files will not deserialize.
    /// </summary>
    [Serializable]
    [XmlRoot("GameStateRoot")]
    public class StateConfigurationContainer
    {
        [XmlElement("StateConfig")]
        public StateConfiguration StateInfo;
    }

}
