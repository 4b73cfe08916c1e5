/*
 * Drives the game scene end to end through the Play helper. Each test starts a session, scripts
 * clicks, key presses and waits, then checks the room's background texture, item lines, saved
 * state values and inventory slots. NewGame reaches the game level from the intro menu. Its
 * optional callback lets a test rewrite default states, deck XML or music files that the new game
 * then uses. Saved reads back the "_save_" state configuration, so asserting on it also proves the
 * game wrote its save. The last two tests use StateManager directly, without playing, to check
 * boolean equations and state key formats.
 */
using System;
using System.IO;
using System.Linq;
using Archangel.BooleanEquation;
using Archangel.GameItems;
using Archangel.Managers;
using Archangel.Serialization;
using UnityEngine;
using Xunit;

namespace Archangel.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Starts a session with an optional owed store purchase and a setup callback, waits out
        /// the intro, clicks NewGame and waits for the game level. It returns the text logged
        /// during that run, so a caller can check that it holds no "[Error]".
        /// </summary>
        static string NewGame(OnePF.Purchase owed = null, Action change = null)
        {
            Play.Start(owed, null, change);
            return Play.Run("wait 2.5", "click NewGame", "wait 1.5");
        }

        /// <summary>
        /// Reads the ItemName of every InventoryItem under Grid, in child order. Empty slots come
        /// back as empty strings, as the five-entry assertions show.
        /// </summary>
        static string[] Slots() { return Play.Find("Grid").GetComponentsInChildren<InventoryItem>().Select(i => i.ItemName).ToArray(); }

        /// <summary>
        /// The current room is identified by the name of the Background texture. For example,
        /// "Start_Room" becomes "Start_Room_Lit" once the lamp is on.
        /// </summary>
        static string Room() { return Play.Find("Background").GetComponent<UITexture>().mainTexture.name; }

        /// <summary>
        /// The null-conditional makes a key that was never saved return null, so the assertion
        /// fails on the value instead of throwing.
        /// </summary>
        static string Saved(string key)
        {
            return GameSerializer.LoadStateConfiguration("_save_").GameStates.Find(s => s.Key == key)?.Value;
        }

        [Fact]
        public void NewGameShowsStartRoomInItsDefaultStates()
        {
            string played = NewGame();
            // The "look" dump lists the level, the background texture and each item's key and
            // texture. Button entries end with their name after a closing bracket, which is what
            // the "] Home" style checks match.
            string look = Play.Run("look");

            Assert.DoesNotContain("[Error]", played);
            Assert.Contains("Level Game", look);
            Assert.Contains("Background: texture Start_Room", look);
            Assert.Contains("key _BackMovementDoor_, texture Door_Closed", look);
            Assert.Contains("key Painting, texture Painting", look);
            Assert.Contains("key _SharedItem_Lamp, texture Lamp_Off", look);
            Assert.Contains("] Home", look);
            Assert.Contains("] Back", look);
            Assert.Contains("] Opposite", look);
        }

        [Fact]
        public void ContinueComesBackToTheSavedPlaceStatesAndInventory()
        {
            // Clicking Continue before any game has been played still lands in Start_Room.
            Play.Start();
            Play.Run("wait 2.5", "click Continue", "wait 1.5");
            Assert.Equal("Start_Room", Room());

            NewGame();
            // Escape saves and returns to the menu, and Continue reloads the game. The lit room,
            // the open box and Key in the first inventory slot must all survive that round trip.
            Play.Run("click _SharedItem_Lamp", "click Box", "key Escape", "wait 1", "click Continue", "wait 1.5", "click Inventory");

            Assert.Equal("Start_Room_Lit", Room());
            Assert.Contains("texture Box_Open", Play.Line("Box"));
            Assert.Contains("texture Lamp_On", Play.Line("_SharedItem_Lamp"));
            Assert.Contains("sprite Key", Play.Line("Item_000"));

            // The callback adds Coin to the default inventory. After the box adds Key, the slots
            // read Coin then Key, so the defaults fill the inventory first and the new item is
            // appended after them.
            NewGame(change: () => {
                StateConfiguration defaults = GameSerializer.LoadStateConfiguration("_Default_States_");
                defaults.Inventory.Add(new StateKeyValuePair("Coin", "1"));
                GameSerializer.SaveStateConfiguration(defaults, "_Default_States_");
            });
            Play.Run("click _SharedItem_Lamp", "click Box", "key Escape", "wait 1", "click Continue", "wait 1.5", "click Inventory");
            Assert.Equal(new[] { "Coin", "Key", "", "", "" }, Slots());
        }

        [Fact]
        public void ClickedItemsRunTheirActionsInOrderAndSaveWhenTheQueueDrains()
        {
            NewGame();
            // In the start room's default state, Painting has no action, so the run logs nothing.
            Assert.Equal("", Play.Run("click Painting"));

            string lamp = Play.Run("click _SharedItem_Lamp");
            Assert.Equal("Start_Room_Lit", Room());
            Assert.Contains("texture Lamp_On", Play.Line("_SharedItem_Lamp"));
            // One lamp click sets two saved keys: the item's state under deck, place and item, and
            // the place's own state under deck and place.
            Assert.Equal(("On", "Lit"), (Saved("Deck_1.Start_Room.Lamp"), Saved("Deck_1.Start_Room")));
            Assert.Contains("PlayerPos:Deck_1:Start_Room:Lit", lamp);

            // Three clicks run in one batch. The log shows the box adding Key and its custom
            // action, and the painting opening its link now that the room is lit.
            string box = Play.Run("click Box", "click _SharedItem_Lamp", "click Painting");
            Assert.Contains("InventoryItem:Key:Added:Deck_1:Start_Room:Lit", box);
            Assert.Contains("CustomAction:Box:Opened:Deck_1:Start_Room:Lit", box);
            Assert.Contains("[URL] https://www.example.com/painting", box);
            // After the lamp's third click the room is still lit. The save then holds the open box
            // and exactly one inventory item, because Single throws otherwise.
            Play.Run("click _SharedItem_Lamp");
            Assert.Equal("Start_Room_Lit", Room());
            Assert.Equal("Open", Saved("Deck_1.Start_Room.Box"));
            Assert.Equal("Key", GameSerializer.LoadStateConfiguration("_save_").Inventory.Single().Key);
        }

        [Fact]
        public void MovesGoToOtherPlacesAndBackAlongThePath()
        {
            NewGame();
            // Opening the door lets Back reach the hall, and Archway then leads to the dark
            // gallery. The shared Stairs item leads back to the hall.
            Play.Run("click _BackMovementDoor_", "click Back", "click Archway");
            Assert.Equal("Gallery_Dark", Room());

            Play.Run("click _SharedItem_Stairs");
            Assert.Equal("Hall", Room());

            // The callback points the Archway's first action at deck 9, which does not exist, so
            // the click logs an error instead of moving. The Bell and Home clicks then show the
            // game still responds after the failed move.
            NewGame(change: () => {
                DeckConfiguration deck = GameSerializer.LoadDeckConfiguration(1);
                deck.Places.Find(p => p.StateKey == "Hall").Views[0].ActiveItems.Find(i => i.Key == "Archway").States[0].Triggers[0].Actions[0].Value2 = "Deck_9";
                GameSerializer.SaveDeckConfiguration(deck, Path.Combine(Application.dataPath, "Deck_1.xml"), "Deck_1");
            });
            Play.Run("click _BackMovementDoor_", "click Back");
            Assert.Contains("Deck key '9' does not exist", Play.Run("click Archway"));
            Assert.Contains("[Sound] Creak", Play.Run("click Bell", "wait 0.1"));
            Play.Run("click Home");
            Assert.Equal("Start_Room", Room());
        }

        [Fact]
        public void TheGatedWayLeadsToDeck2OnlyWhenTheStoreOwesTheItem()
        {
            // With the game item owed at start, the Portal loads deck 2's room inside the same
            // Game level and saves Deck_To_Load as "2". The Gate then returns to the dark gallery.
            NewGame(new OnePF.Purchase { Sku = "gamesku", OrderId = "12.34" });
            Play.Run("click _BackMovementDoor_", "click Back", "click Archway", "click _SharedItem_Portal");
            Assert.Equal(("Game", "Deck2_Room"), (Application.loadedLevelName, Room()));
            Assert.Equal("2", Saved("Deck_To_Load"));

            Play.Run("click Gate");
            Assert.Equal("Gallery_Dark", Room());
        }

        [Fact]
        public void BackWaitsForTheDoorAndButtonTriggersReplaceTheMoves()
        {
            NewGame();
            // While the door is closed, Back does nothing and the room stays Start_Room.
            Play.Run("click Back");
            Assert.Equal("Start_Room", Room());
            Play.Run("click _BackMovementDoor_", "click Back");
            Assert.Equal("Hall", Room());
            // From the hall, Opposite reaches the Window room and Home returns to Start_Room. From
            // the start room, Opposite goes straight to Window.
            Play.Run("click Archway", "click Opposite");
            Assert.Equal("Window", Room());
            Play.Run("click Home");
            Assert.Equal("Start_Room", Room());
            Play.Run("click Opposite");
            Assert.Equal("Window", Room());

            // From Window, Opposite and two Backs end in Start_Room. With the door open and the
            // lamp on, Back reaches the hall again, and Menu only logs that it is not ready.
            Play.Run("click Opposite", "click Back", "click Back");
            Assert.Equal("Start_Room", Room());
            Play.Run("click _BackMovementDoor_", "click _SharedItem_Lamp", "click Back");
            Assert.Equal("Hall", Room());
            Assert.Contains("[Log] Menu not ready", Play.Run("click Menu"));
        }

        [Fact]
        public void InventoryOpensFillsAndUsesItsItemsOnTheRoom()
        {
            NewGame();
            // The Slots object exists only while the inventory is open, so Find returns null
            // before the Inventory click and again after the second click closes it.
            Assert.Null(Play.Find("Slots"));
            Play.Run("click _SharedItem_Lamp", "click Box", "click Inventory");
            Assert.Contains("sprite Key", Play.Line("Item_000"));
            Assert.Contains("sprite _empty_", Play.Line("Item_004"));

            // Item_001 is an empty slot, so clicking it logs nothing. Using Key from Item_000
            // changes the Table texture to Table_Key and removes Key. Rope, added straight to the
            // state manager's inventory from a game frame, then sits in the first slot.
            Assert.Equal("", Play.Run("click Item_001"));
            Play.Run("click Item_000");
            Host.Frame(() => GameManager.Instance.StateMng.Inventory.Add("Rope"));
            Play.Run("wait 0.2");
            Assert.Contains("texture Table_Key", Play.Line("Table"));
            Assert.Equal(new[] { "Rope", "", "", "", "" }, Slots());

            Play.Run("click Inventory");
            Assert.Null(Play.Find("Slots"));
        }

        [Fact]
        public void VideoHoldsTheQueueAndTheClicksUntilItEnds()
        {
            NewGame();
            Play.Run("click _BackMovementDoor_", "click Back");
            // The TV starts a video. The Archway click made during it does not move the player,
            // and Watched is logged only after another second. After that, Archway works again.
            string started = Play.Run("click TV", "click Archway", "wait 0.5");
            Assert.Contains("[Video] Videos/Intro.mp4", started);
            Assert.DoesNotContain("Watched", started);
            Assert.Equal("Hall", Room());

            Assert.Contains("CustomAction:TV:Watched", Play.Run("wait 1"));
            Play.Run("click Archway");
            Assert.Equal("Gallery_Dark", Room());
        }

        [Fact]
        public void MusicFollowsTheActionsAndResumesOnContinue()
        {
            NewGame();
            // Looks up the Controller's AudioSource again on each call, so every check reads the
            // source that exists after any scene load such as Continue.
            AudioSource music() => Play.Find("Controller").GetComponent<AudioSource>();
            Assert.Contains("[Sound] ButtonClick", Play.Run("click _BackMovementDoor_", "click Back", "wait 3"));
            Assert.Equal("HallTheme", music().clip.name);
            Assert.True(music().isPlaying);

            // The Gramophone switches to a clip whose name starts with "Tune". The music is still
            // playing 1.6 seconds later, and the Bell sound plays alongside it.
            Play.Run("click Gramophone", "wait 0.2");
            string first = music().clip.name;
            Assert.StartsWith("Tune", first);
            Play.Run("wait 1.6");
            Assert.True(music().isPlaying);
            Assert.Contains("[Sound] Creak", Play.Run("click Bell", "wait 0.2"));

            // After saving with Escape and reloading with Continue, a Tune clip is playing again.
            // Stairs and then Switch in the hall stop the music.
            Play.Run("click Archway", "key Escape", "wait 1", "click Continue", "wait 1.2");
            Assert.True(music().isPlaying);
            Assert.StartsWith("Tune", music().clip.name);
            Play.Run("click _SharedItem_Stairs", "wait 0.2", "click Switch", "wait 0.1");
            Assert.False(music().isPlaying);

            // With both Tune wav files deleted from the streaming music folder, the Gramophone
            // falls back to the DefaultMusic clip and keeps playing.
            NewGame(change: () => Array.ForEach(new[] { "Tune1", "Tune2" }, t => File.Delete(Path.Combine(Application.dataPath, "StreamingAssets/Music", t + ".wav"))));
            Play.Run("click _BackMovementDoor_", "click Back", "click Gramophone", "wait 0.2");
            Assert.Equal("DefaultMusic", music().clip?.name);
            Assert.True(music().isPlaying);
        }

        [Fact]
        public void AFailedSaveShowsItsPopupOnce()
        {
            // A plain file is created where the save directory's parent should be, so the
            // directory below it cannot be created and saving fails.
            string blocked = Path.Combine(Directory.CreateTempSubdirectory().FullName, "file");
            File.WriteAllText(blocked, "");
            Play.Start(saveDir: Path.Combine(blocked, "save"));
            Play.Run("wait 2.5", "click NewGame", "wait 1.5", "click _BackMovementDoor_", "wait 0.1");
            Assert.Contains("GUI window: Error Saving Progress", Play.Run("look"));

            // After OK closes the popup, the lamp click saves again but no second window appears,
            // while the room still changes.
            Play.Run("gui OK", "click _SharedItem_Lamp");
            Assert.DoesNotContain("GUI window", Play.Run("look"));
            Assert.Equal("Start_Room_Lit", Room());
        }

        [Fact]
        public void EscapeSavesAndShowsTheMenuAtOnce()
        {
            NewGame();
            // Escape returns to the Intro level with the menu at the origin and the logos moved
            // away. The door state is already saved when this check runs.
            Play.Run("click _BackMovementDoor_", "key Escape", "wait 0.1");
            Assert.Equal("Intro", Application.loadedLevelName);
            Assert.Equal(Vector3.zero, Play.Find("Intro").transform.position);
            Assert.NotEqual(Vector3.zero, Play.Find("Companies").transform.position);
            Assert.Equal("DoorOpen", Saved("Deck_1.Start_Room._BackMovementDoor_"));
        }

        [Fact]
        public void GameMenuCameraMovesBetweenItsSizesAndTheQueueGoesOn()
        {
            NewGame();
            Camera camera = Play.Find("GameMenuCamera").GetComponent<Camera>();
            // The Telescope zooms the menu camera. Its size is 0.6 right after the click, between
            // 0.8 and 1 after 0.6 seconds, and 1 after a further 1.5 seconds, when the Telescope
            // action logs. The equality checks compare to three decimal places.
            Play.Run("click _BackMovementDoor_", "click Back", "click Archway", "click _SharedItem_Telescope");
            Assert.Equal(0.6f, camera.orthographicSize, 3);
            Play.Run("wait 0.6");
            Assert.InRange(camera.orthographicSize, 0.8f, 1f);
            string rest = Play.Run("wait 1.5");
            Assert.Equal(1f, camera.orthographicSize, 3);
            Assert.Contains("CustomAction:Telescope:Used", rest);
        }

        [Fact]
        public void WithoutRightsTheGatedWayLoadsPurchaseAndBackToGameResumes()
        {
            NewGame();
            // With nothing owed, the Portal loads the Purchase level with a Buy and a Game button.
            // Game returns to the dark gallery inside the Game level.
            Play.Run("click _BackMovementDoor_", "click Back", "click Archway", "click _SharedItem_Portal", "wait 1.5");
            Assert.Equal("Purchase", Application.loadedLevelName);
            Assert.NotNull(Play.Find("Buy"));
            Assert.NotNull(Play.Find("Game"));

            Play.Run("click Game", "wait 2");
            Assert.Equal(("Game", "Gallery_Dark"), (Application.loadedLevelName, Room()));
        }
    
        /// <summary>
        /// Each call adds another Controller object carrying an InventoryController and returns a
        /// new StateManager that has not loaded anything.
        /// </summary>
        static StateManager States()
        {
            new GameObject("Controller").AddComponent<InventoryController>();
            return new StateManager();
        }

        [Fact]
        public void StatusEquationsCombineFlagsAndInventoryItems()
        {
            StateManager states = States();
            states.SetState("Deck_1.Hall.Door", "Open");
            states.Inventory.Add("Key");
            var open = new FlagOperand { Flag = "Deck_1.Hall.Door", Value = "Open" };
            var key = new InventoryItemOperand { Value = "Key" };
            var rope = new InventoryItemOperand { Value = "Rope" };

            // An empty EquationItem and an empty AndOperator are true, and an empty OrOperator is
            // false. Invert flips the result, and CopyEquation keeps the Invert flag.
            Assert.True(new EquationItem().GetResults(states));
            Assert.False(new EquationItem { Invert = true }.GetResults(states));
            Assert.False(new EquationItem { Invert = true }.CopyEquation().GetResults(states));
            Assert.True(new AndOperator().GetResults(states));
            Assert.False(new OrOperator().GetResults(states));
            // And needs every operand and Or any one. An inverted item operand is true when the
            // item is missing, as Rope is here. Inverting the Or that contains Key gives false,
            // and a flag operand compares the stored value, so "Closed" against "Open" is false.
            Assert.True(new AndOperator { Operands = { open, key } }.GetResults(states));
            Assert.False(new AndOperator { Operands = { open, rope } }.GetResults(states));
            Assert.True(new OrOperator { Operands = { rope, key } }.GetResults(states));
            Assert.True(new AndOperator { Operands = { open, new InventoryItemOperand { Value = "Rope", Invert = true } } }.GetResults(states));
            Assert.False(new EquationItem { Item = new OrOperator { Operands = { rope, key }, Invert = true } }.GetResults(states));
            Assert.False(new FlagOperand { Flag = "Deck_1.Hall.Door", Value = "Closed" }.GetResults(states));
        }

        [Fact]
        public void StateKeysFollowTheirFormatsAndASaveLaysOverTheDefaults()
        {
            Play.Start();
            StateManager states = States();
            // The numeric overloads build dotted keys: deck 1 with Hall gives "Deck_1.Hall", with
            // the item or sub-place appended. So string and numeric forms address the same values,
            // and an unset key reads as an empty string.
            states.SetState(1, "Hall", "Lit");
            states.SetState(1, "Hall", "Door", "Open");
            states.SetState("Deck_1.Hall.Dark.Lamp", "On");
            Assert.Equal(("Lit", "Open", "On"), (states.GetState("Deck_1.Hall"), states.GetState(1, "Hall", "Door"), states.GetState(1, "Hall", "Dark", "Lamp")));
            Assert.Equal("", states.GetState("Deck_1.Cellar"));

            // Move_Away stored as "True" still reads "True" after SaveStates.
            states.SetState("Deck_1.Start_Room.Lamp", "On");
            states.SetState("Configs.Configs.Move_Away", "True");
            states.Inventory.Add("Key");
            states.SaveStates();
            Assert.Equal("True", states.GetState("Configs.Configs.Move_Away"));

            // After LoadStates("_save_"), the Rope added before the load is gone and only the
            // saved Key remains. Move_Away reads "Done", and Music_To_Play, never set here, reads
            // "_NoMusic_".
            StateManager loaded = States();
            loaded.Inventory.Add("Rope");
            loaded.LoadStates("_save_");
            Assert.Equal(("On", "_NoMusic_", "Done"), (loaded.GetState("Deck_1.Start_Room.Lamp"), loaded.GetState("Music_To_Play"), loaded.GetState("Configs.Configs.Move_Away")));
            Assert.Equal(new[] { "Key" }, loaded.Inventory);
        }
    }
}
