/*
 * Tests the game's editor-side managers and behaviours on the stub engine. Each test first calls
 * Fresh to point the static Application paths at a new temporary folder. It then drives the code
 * directly, by AddComponent or by SendMessage, and asserts on what it returns, writes to disk or
 * prints. Save-and-load tests save with one instance and load with a second, so the files are all
 * that links them. No test runs Host.Frame, so nothing queued for the end of a frame takes effect.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using Archangel.Flags;
using Archangel.GameItems;
using Archangel.Managers;
using Archangel.Serialization;
using UnityEngine;
using Xunit;

namespace Archangel.Tests
{
    public class EditorTests
    {
        /// <summary>
        /// Returns a new temporary folder each call, so no test reads files another left behind.
        /// Application.dataPath and persistentDataPath are static, so each test has to call it
        /// before building any manager.
        /// </summary>
        static string Fresh()
        {
            string data = Directory.CreateTempSubdirectory().FullName;
            Application.dataPath = data;
            Application.persistentDataPath = Path.Combine(data, "persistent");
            Directory.CreateDirectory(Path.Combine(data, "Resources/DeckConfigs"));
            return data;
        }

        /// <summary>
        /// Saves an audio configuration with three empty lists before the manager loads, so
        /// AddAudio tests start from a known empty catalogue in the fresh folder.
        /// </summary>
        static AudioManager EmptyAudio()
        {
            GameSerializer.SaveAudioConfiguration(new AudioConfiguration { RandomTunes = new List<AudioInfo>(), PlaceTunes = new List<AudioInfo>(), SfxTunes = new List<AudioInfo>() });
            var audio = new AudioManager();
            audio.LoadAudio();
            return audio;
        }

        /// <summary>
        /// Gives one game state under the key Deck_1.Hall.Door and one inventory entry Key with
        /// value 1. Only the door value varies, which lets two slots saved from it be told apart.
        /// </summary>
        static StateConfiguration States(string door) => new StateConfiguration {
            GameStates = new List<StateKeyValuePair> { new StateKeyValuePair("Deck_1.Hall.Door", door) },
            Inventory = new List<StateKeyValuePair> { new StateKeyValuePair("Key", "1") } };

        [Fact]
        public void FlagCatalogueKeepsFlagsValuesAndItemsThroughSaveAndLoad()
        {
            Fresh();
            var flags = new FlagManager();
            flags.LoadFlags();
            Assert.True(flags.CreateNewFlag("Deck_1", "Hall", "Door"));
            Assert.True(flags.CreateNewFlag("Deck_1", "Cellar", "Lamp"));
            Assert.True(flags.CreateNewValue("Deck_1", "Hall", "Door", "Closed"));
            Assert.True(flags.CreateNewValue("Deck_1", "Hall", "Door", "Open"));
            foreach (string item in new[] { "Rope", "Key", "Axe" }) Assert.True(flags.AddInventoryItem(item));
            Assert.True(flags.RemoveInventoryItem("Rope"));
            flags.SaveFlags();

            // A second manager has only the saved files to go on, so every assertion below checks
            // the round trip, not in-memory state.
            var loaded = new FlagManager();
            loaded.LoadFlags();
            Flag door = loaded.GetFlagByKey("Deck_1.Hall.Door");
            // The first value added to a flag, Closed, is expected as its default, and the key
            // joins deck, place and flag name with dots.
            Assert.Equal(("Closed", "Deck_1.Hall.Door"), (door.DefaultValue, door.FlagKey));
            Assert.Equal(new[] { "Closed", "Open" }, door.Values);
            Assert.Equal(new[] { "Deck_1" }, loaded.GetDeckNames());
            Assert.Equal(new[] { "Hall", "Cellar" }, loaded.GetPlaceNames("Deck_1"));
            // Rope, Key and Axe were added and Rope removed, which leaves Key then Axe in
            // insertion order, yet Axe, Key is expected, so the inventory comes back sorted.
            Assert.Equal(new[] { "Axe", "Key" }, loaded.GetInventoryItems());
        }

        [Fact]
        public void FlagManagerRefusesWhatExistsAndGivesEmptyListsForTheUnknown()
        {
            Fresh();
            var flags = new FlagManager();
            flags.LoadFlags();
            flags.CreateNewFlag("Deck_1", "Hall", "Door");
            flags.AddInventoryItem("Key");

            // A flag or inventory item that already exists is refused, and so is a value for a
            // flag, Window, that was never created.
            Assert.False(flags.CreateNewFlag("Deck_1", "Hall", "Door"));
            Assert.False(flags.AddInventoryItem("Key"));
            Assert.False(flags.CreateNewValue("Deck_1", "Hall", "Window", "Open"));
            Assert.Equal(new[] { "Door" }, flags.GetFlagNames("Deck_1", "Hall"));
            Assert.Equal(new[] { "Key" }, flags.GetInventoryItems());
            // Unknown decks and places give empty lists rather than null, while an unknown key
            // gives null.
            Assert.Empty(flags.GetPlaceNames("Deck_2"));
            Assert.Empty(flags.GetFlagNames("Deck_2", "Hall"));
            Assert.Empty(flags.GetFlagNames("Deck_1", "Cellar"));
            Assert.Null(flags.GetFlagByKey("Deck_1.Cellar.Door"));
            string key = flags.GetFlagKey("Deck_1", "Hall", "Door");
            Assert.Equal("Deck_1.Hall.Door", key);
            Assert.Same(flags.GetFlag("Deck_1", "Hall", "Door"), flags.GetFlagByKey(key));
        }

        [Fact]
        public void ConfigurationSavesLoadBackWhereTheirLoadsRead()
        {
            string data = Fresh();
            GameSerializer.SaveDeckConfiguration(new DeckConfiguration { HomePlace = "Hall", Places = new List<PlaceInfo>() });
            GameSerializer.SaveStateConfiguration(States("Open"), "_Default_States_");
            GameSerializer.SaveStateConfiguration(States("Closed"), "Slot_1");
            GameSerializer.SaveAudioConfiguration(new AudioConfiguration { RandomTunes = new List<AudioInfo> { new AudioInfo { Key = "", File = "Tune_1.wav" } } });
            GameSerializer.SaveGameConfiguration(new GameConfiguration { FirstDeck = "Deck_1" });
            string cfg = Path.Combine(data, "Resources/Configurations");
            // SaveGameConfiguration is expected to write GameConfiguration_1.xml while
            // LoadGameConfiguration reads GameConfiguration.xml, so the test renames the file
            // between them.
            File.Move(Path.Combine(cfg, "GameConfiguration_1.xml"), Path.Combine(cfg, "GameConfiguration.xml"));

            // The deck save is expected under
            // DeckEditorConfigurations/DeckStructures/SampleDeck_1.xml, and LoadDeckConfiguration
            // takes that XML text rather than a name or path.
            string deckXml = File.ReadAllText(Path.Combine(data, "DeckEditorConfigurations/DeckStructures/SampleDeck_1.xml"));
            Assert.Equal("Hall", GameSerializer.LoadDeckConfiguration(deckXml).HomePlace);
            Assert.Equal("Open", GameSerializer.LoadStateConfiguration("_Default_States_").GameStates[0].Value);
            // State configurations load by slot name, so _Default_States_ and Slot_1 must stay
            // separate files, with Open in one and Closed in the other.
            StateConfiguration slot = GameSerializer.LoadStateConfiguration("Slot_1");
            Assert.Equal(("Closed", "Key"), (slot.GameStates[0].Value, slot.Inventory[0].Key));
            Assert.Equal("Tune_1.wav", GameSerializer.LoadAudioConfiguration().RandomTunes[0].File);
            Assert.Equal("Deck_1", GameSerializer.LoadGameConfiguration().FirstDeck);
        }

        [Fact]
        public void EditorGetsPlainCopiesBesideTheScrambledOnesTheGameReads()
        {
            string data = Fresh();
            GameSerializer.SaveStateConfiguration(States("Open"), "_Default_States_");
            GameSerializer.SaveAudioConfiguration(new AudioConfiguration { SfxTunes = new List<AudioInfo> { new AudioInfo { Key = "Door", File = "Door.wav" } } });

            // The editor's copy is read with a stock XmlSerializer for
            // StateConfigurationContainer, with no game loader in between, so it has to be plain
            // XML.
            using (var plain = File.OpenRead(Path.Combine(data, "DeckEditorConfigurations/_Default_States_.xml")))
            {
                var states = (StateConfigurationContainer)new XmlSerializer(typeof(StateConfigurationContainer)).Deserialize(plain);
                Assert.Equal("Open", states.StateInfo.GameStates[0].Value);
            }
            string audioXml = File.ReadAllText(Path.Combine(data, "DeckEditorConfigurations/AudioConfiguration.xml"));
            Assert.Equal("Door.wav", GameSerializer.LoadAudioConfiguration(audioXml).SfxTunes[0].File);
        }

        [Fact]
        public void AddedTunesSurviveSaveAudioAndLoadAudio()
        {
            Fresh();
            AudioManager audio = EmptyAudio();
            Assert.True(audio.AddAudio("Hall", "Tune_1.wav", "Calm", AudioTypes.RandomMusic));
            Assert.True(audio.AddAudio("Hall", "Hall.wav", "Hall theme", AudioTypes.PlaceMusic));
            Assert.True(audio.AddAudio("Door", "Door.wav", "Creak", AudioTypes.SFX));
            audio.SaveAudio();

            var loaded = new AudioManager();
            loaded.LoadAudio();
            AudioInfo tune = Assert.Single(loaded.GetRandomMusicEnumarator());
            // The random tune was added with key Hall but comes back with an empty key, so random
            // music is expected to drop its key.
            Assert.Equal(("", "Tune_1.wav", "Calm"), (tune.Key, tune.File, tune.Description));
            Assert.Equal("Hall.wav", loaded.GetPlaceAudioFilePath("Hall"));
            Assert.Equal("Door.wav", loaded.GetSFXFilePath("Door"));
        }

        [Fact]
        public void AddAudioTakesAnyRandomTuneButOnlyNewKeysForPlaceAndSfx()
        {
            Fresh();
            AudioManager audio = EmptyAudio();
            // Random music accepts Hall twice, an empty key and null alike, and stores each with
            // an empty key, as the next line checks.
            foreach (string key in new[] { "Hall", "Hall", "", null })
                Assert.True(audio.AddAudio(key, "Tune.wav", "", AudioTypes.RandomMusic));
            Assert.All(audio.GetRandomMusicEnumarator(), t => Assert.Equal("", t.Key));
            foreach (AudioTypes type in new[] { AudioTypes.PlaceMusic, AudioTypes.SFX })
            {
                // Place music and SFX take a key only once. After Hall.wav, a second Hall is
                // refused, and so are empty and null keys, which leaves Hall.wav alone in each
                // list.
                Assert.True(audio.AddAudio("Hall", "Hall.wav", "", type));
                Assert.False(audio.AddAudio("Hall", "Other.wav", "", type));
                Assert.False(audio.AddAudio("", "Empty.wav", "", type));
                Assert.False(audio.AddAudio(null, "Null.wav", "", type));
            }
            Assert.Equal(new[] { "Hall.wav" }, audio.GetPlaceMusicEnumarator().Select(t => t.File));
            Assert.Equal(new[] { "Hall.wav" }, audio.GetSfxEnumarator().Select(t => t.File));
        }

        [Fact]
        public void AnalyticsCallsSendTheIdsTheirCommentsGive()
        {
            Fresh();
            // Loading an empty Menu scene sets Application.loadedLevelName, which is expected to
            // lead the ButtonPressed event as Menu:.
            Host.RegisterScene("Menu", () => { });
            Host.LoadLevel("Menu");
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                AnalyticsManager.ButtonPressed("Play");
                AnalyticsManager.PlayerPos("Deck_1", "Hall", "Dark");
                AnalyticsManager.InventoryItem("Key", AnalyticsManager.InventoryItemAction.Added, "Deck_1", "Place", "View");
                AnalyticsManager.CustomAction("OpenDoor", "Deck_1", "Hall", "Dark");
                AnalyticsManager.RecordMID(true, 42);
                AnalyticsManager.RecordMID(false, 7);
                AnalyticsManager.Purchase(AnalyticsManager.PurchaseAction.Completed, "EUR", 299);
            }
            finally { Console.SetOut(console); }

            // RecordMID with true prints Init and with false prints Purchase. The purchase amount
            // 299 is printed unchanged in the Business line.
            Assert.Equal(new[] {
                "[GA] Design Menu:ButtonPressed:Play",
                "[GA] Design PlayerPos:Deck_1:Hall:Dark",
                "[GA] Design InventoryItem:Key:Added:Deck_1:Place:View",
                "[GA] Design CustomAction:OpenDoor:Deck_1:Hall:Dark",
                "[GA] Design MerchID:Init:42",
                "[GA] Design MerchID:Purchase:7",
                "[GA] Business Purchase:Completed EUR 299" },
                output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void FrameDrawerRoundsMovesAndReportsChangesButNotItsOwnSets()
        {
            Fresh();
            var drawer = new GameObject("Frame").AddComponent<EditorItemFrameDrawer>();
            var reports = new List<string>();
            drawer.PositionChanged = p => reports.Add("position " + p);
            drawer.ScaleChanged = s => reports.Add("scale " + s);
            // This first pass, before anything moves, is expected to report nothing, since the
            // list checked below holds only two reports.
            drawer.SendMessage("OnDrawGizmos");

            drawer.transform.localPosition = new Vector3(1.4f, 2.6f, -3.2f);
            drawer.SendMessage("OnDrawGizmos");
            // Each coordinate rounds to the nearest whole number: 1.4 to 1, 2.6 to 3 and -3.2 to
            // -3. The report carries the rounded position.
            Assert.Equal(new Vector3(1, 3, -3), drawer.transform.localPosition);
            drawer.transform.localScale = new Vector3(2, 2, 1);
            drawer.SendMessage("OnDrawGizmos");
            // Positions and scales set through SetPosition and SetScale are neither reported nor
            // rounded, so 5.5 survives the next gizmo pass.
            drawer.SetPosition(new Vector3(5.5f, 6, 7));
            drawer.SetScale(new Vector3(3, 3, 1));
            drawer.SendMessage("OnDrawGizmos");

            Assert.Equal(new[] { "position (1, 3, -3)", "scale (2, 2, 1)" }, reports);
            Assert.Equal(new Vector3(5.5f, 6, 7), drawer.transform.localPosition);
        }

        [Fact]
        public void MainViewClearsItsTextureOnAwakeAndWhenClicked()
        {
            Fresh();
            var background = new GameObject("Background");
            var texture = background.AddComponent<UITexture>();
            texture.mainTexture = new Texture();
            texture.material = new Material();
            var view = background.AddComponent<InitMainView>();
            // InitMainView is added to an active object, so its Awake runs inside AddComponent and
            // has already cleared the texture and material set above.
            Assert.Equal((null, null), (texture.mainTexture, texture.material));

            texture.mainTexture = new Texture();
            texture.material = new Material();
            background.SendMessage("OnDrawGizmos");
            Assert.NotNull(texture.mainTexture);
            view.bClick = true;
            // With bClick set, the next pass clears both and resets bClick to false.
            background.SendMessage("OnDrawGizmos");
            Assert.Equal((null, null, false), (texture.mainTexture, texture.material, view.bClick));
        }

        [Fact]
        public void EditorViewRemovesAllItsItemsAtOnce()
        {
            Fresh();
            var view = new GameObject("View").AddComponent<ViewController>();
            view.isEditor = true;
            view.Items = new GameObject("Items").transform;
            for (int i = 0; i < 3; i++) new GameObject("Item").transform.parent = view.Items;
            // No frame runs, and Object.Destroy only queues until the end of Host.Frame, so a
            // child count of 0 needs the items gone from the parent at once.
            view.RemovePreviousItems();
            Assert.Equal(0, view.Items.childCount);
        }

        [Fact]
        public void AttachedAudioStartsOnceAndSyncsToItsFrame()
        {
            Fresh();
            var source = new GameObject("Voice").AddComponent<AudioSource>();
            // A bare AudioClip has no known length, so the stub's isPlaying stays true however far
            // time is moved.
            source.clip = new AudioClip();
            // Frame 12 at 24 frames per second is 12 / 24 = 0.5 seconds, the time Sync is expected
            // to set.
            var attached = new AttachedAudio { attachedAudioSource = source, frameIndex = 12, fps = 24 };
            attached.Play();
            Assert.True(source.isPlaying);
            source.time = 2f;
            // A second Play on a source that is already playing must not restart it, so the time
            // set to 2 stays 2.
            attached.Play();
            Assert.Equal(2f, source.time, 3);
            attached.Sync();
            Assert.Equal(0.5f, source.time, 3);
        }
    }
}
