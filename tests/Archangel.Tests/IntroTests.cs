/*
 * Drives the intro scene through the Play helper. Logo and menu panels are checked by position: at
 * the origin when shown, or moved to 10000 on every axis. Music is checked by the IntroMusic
 * source's volume. Tests cover the fade to the game or store, the credits panel, link buttons, the
 * aurora animation, code entry saved to a PlayerPrefs text file, and store purchases. A purchase
 * is made by setting OpenIAB.Owed before a Buy click, and the static MenuGameControl flags and
 * RightsManager.Instance are asserted directly.
 */
using System.IO;
using System.Linq;
using Archangel.Managers;
using OnePF;
using UnityEngine;
using Xunit;

namespace Archangel.Tests
{
    public class IntroTests
    {
        static Vector3 At(string name) => Play.Find(name).transform.position;
        static float Volume() => Play.Find("IntroMusic").GetComponent<AudioSource>().volume;
        /// <summary>
        /// Reads PlayerPrefs from a text file in the save directory, with one tab-separated key and
        /// value per line, as the DeviceID parse relies on.
        /// </summary>
        static string Prefs() => File.ReadAllText(Path.Combine(Play.SaveDir, "PlayerPrefs.txt"));

        /// <summary>
        /// Checks the middle of the fade after a menu button. The level is still Intro, Fade sits
        /// at z = -100 with an alpha between 0.3 and 0.9, and the music volume is between 0.3 and
        /// 0.8.
        /// </summary>
        static void FadingOut()
        {
            Assert.Contains("Level Intro", Play.Run("look"));
            Assert.Equal(Vector3.back * 100, At("Fade"));
            Assert.InRange(Play.Find("Fade").renderer.sharedMaterial.color.a, 0.3f, 0.9f);
            Assert.InRange(Volume(), 0.3f, 0.8f);
        }

        /// <summary>
        /// Starts a new game and walks through the door, the hall and the archway to the gallery.
        /// The owed purchase is set only just before the Portal click, and the log of that click is
        /// returned.
        /// </summary>
        static string ToStoreFromTheGame(Purchase owed = null)
        {
            Play.Run("wait 2.5", "click NewGame", "wait 1", "click _BackMovementDoor_", "click Back", "wait 0.2", "click Archway", "wait 0.2");
            OpenIAB.Owed = owed;
            return Play.Run("click _SharedItem_Portal", "wait 0.7");
        }

        [Fact]
        public void IntroShowsLogosThenMenuWithMusicFadingInAndMenuAtOnceOnReturn()
        {
            Play.Start();
            Play.Run("wait 1");
            // At 1 second the logos are at the origin, the menu is moved away and no music plays.
            // By 2.1 seconds the two have swapped and the music has started quietly, reaching
            // volume 1 five seconds later.
            Assert.Equal((Vector3.zero, Vector3.one * 10000f), (At("Companies"), At("Intro")));
            Assert.DoesNotContain("playing", Play.Line("IntroMusic"));

            Play.Run("wait 1.1");
            Assert.Equal((Vector3.one * 10000f, Vector3.zero), (At("Companies"), At("Intro")));
            Assert.Contains("playing IntroMusic", Play.Line("IntroMusic"));
            Assert.InRange(Volume(), 0.2f, 0.5f);
            Play.Run("wait 5");
            Assert.Equal(1f, Volume());

            // Returning with Escape shows the menu at once, skips the logos and keeps the music
            // playing.
            Play.Run("click NewGame", "wait 1", "key Escape", "wait 0.1");
            Assert.Contains("Level Intro", Play.Run("look"));
            Assert.Equal((Vector3.one * 10000f, Vector3.zero), (At("Companies"), At("Intro")));
            Assert.Contains("playing IntroMusic", Play.Line("IntroMusic"));
        }

        [Fact]
        public void NewGameStartsFreshAndContinueLoadsTheSave()
        {
            Play.Start();
            Play.Run("wait 7.5", "click NewGame", "wait 0.3");
            FadingOut();
            // "New Game Clicked" is logged only once the fade has finished, 0.8 seconds after the
            // click.
            Assert.Contains("New Game Clicked", Play.Run("wait 0.5"));
            Play.Run("click _SharedItem_Lamp", "key Escape", "wait 0.1");

            // Continue keeps the lit lamp. A later New Game resets the lamp to off and the
            // background to the start room.
            Assert.Contains("Continue Clicked", Play.Run("click Continue", "wait 1"));
            Assert.Contains("texture Lamp_On", Play.Line("_SharedItem_Lamp"));
            Play.Run("key Escape", "wait 0.1", "click NewGame", "wait 1");
            Assert.Contains("texture Lamp_Off", Play.Line("_SharedItem_Lamp"));
            Assert.Contains("Background: texture Start_Room", Play.Run("look"));
        }

        [Fact]
        public void BuyFadesOutToTheStoreWithBuyAndMenuShown()
        {
            Play.Start();
            Play.Run("wait 7.5", "click Buy", "wait 0.3");
            FadingOut();

            // Entered from the menu, the store shows Buy and Menu but no Game button.
            Assert.Contains("Buy button clicked", Play.Run("wait 0.5"));
            Play.Run("wait 0.6");
            string look = Play.Run("look");
            Assert.Contains("Level Purchase", look);
            Assert.Contains("] Buy", look);
            Assert.Contains("] Menu", look);
            Assert.DoesNotContain("] Game", look);
        }

        [Fact]
        public void ExitEndsThePlayer()
        {
            Play.Start();
            // Exit logs that the player quit and sets Host.QuitRequested.
            Assert.Contains("[Player] the game quit", Play.Run("wait 2.5", "click Exit"));
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void CreditsSlidesThePanelOverAndCloseSlidesItBack()
        {
            Play.Start();
            Play.Run("wait 2.5", "click Credits", "wait 0.5");
            // Credits slides the panel from the origin to x = 800 in about a second, passing
            // between 100 and 700 halfway. CloseCredits slides it back the same way.
            Assert.InRange(At("Panel").x, 100f, 700f);
            Play.Run("wait 0.6");
            Assert.Equal(new Vector3(800, 0, 0), At("Panel"));
            Play.Run("click CloseCredits", "wait 0.5");
            Assert.InRange(At("Panel").x, 100f, 700f);
            Play.Run("wait 0.6");
            Assert.Equal(Vector3.zero, At("Panel"));
        }

        [Fact]
        public void FacebookOpensAtOnceAndWebAfterItsAnimation()
        {
            Play.Start();
            Play.Run("wait 2.5");
            // Facebook opens its link at once. Web opens its link only after its press animation:
            // nothing by 0.3 seconds, the link by 0.6, and the scale back to one by 1.2.
            Assert.Contains("[URL] https://www.facebook.com/", Play.Run("click Facebook"));

            Assert.DoesNotContain("[URL]", Play.Run("click Web", "wait 0.3"));
            Assert.Contains("animating WebPress", Play.Line("Web"));
            Assert.Contains("[URL] https://www.example.com/", Play.Run("wait 0.3"));
            Play.Run("wait 0.6");
            Assert.Equal(Vector3.one, Play.Find("Web").transform.localScale);
        }

        [Fact]
        public void AuroraButtonsPlayTheAnimationThroughItsFrames()
        {
            Play.Start();
            Play.Run("wait 2.5", "click PanelAurora");
            Assert.Contains("animating AuroraMovement", Play.Line("AuroraMoving"));
            // Samples the AuroraMoving line five times, 0.5 seconds apart, and cuts out the
            // eight-character "Aurora_N" texture name each time. Distinct keeps first-seen order,
            // so frames 0 to 3 must appear in order, and the animation must have stopped by the
            // end.
            var frames = Enumerable.Range(0, 5).Select(i => { Play.Run("wait 0.5"); return Play.Line("AuroraMoving"); })
                .Select(l => l.Substring(l.IndexOf("Aurora_"), 8)).Distinct();
            Assert.Equal(new[] { "Aurora_0", "Aurora_1", "Aurora_2", "Aurora_3" }, frames);
            Assert.DoesNotContain("animating", Play.Line("AuroraMoving"));

            Play.Run("click Aurora", "wait 0.1");
            // Clicking Aurora restarts the animation from frame 0.
            Assert.Contains("texture Aurora_0, animating AuroraMovement", Play.Line("AuroraMoving"));
        }

        [Fact]
        public void UnpaidStoreLeavesBuyShownAndTheGameLocked()
        {
            Play.Start();
            // With nothing owed, no MerchID event is logged, Buy stays shown and no rights are
            // granted. A new game then sets Move_Away to "False".
            string played = Play.Run("wait 2.5");
            Assert.DoesNotContain("MerchID", played);
            Assert.Contains("] Buy", Play.Line("Buy"));
            Assert.False(RightsManager.Instance.GotRights);

            Play.Run("click NewGame", "wait 1");
            Assert.Equal("False", GameManager.Instance.StateMng.GetState("Configs.Configs.Move_Away"));
        }

        [Fact]
        public void CodeEntryStoresTheTypedCodeAndWrongOnesStayRefused()
        {
            Play.Start();
            // Both logos are pressed before the SpaceShip is held. Holds of 1 or 3.5 seconds do
            // not open code entry, but a 2.5 second hold does.
            Play.Run("press Logo1", "press Logo2", "wait 2.5", "release Logo1", "release Logo2");
            foreach (string held in new[] { "1", "3.5" })
                Assert.DoesNotContain("Enter Code", Play.Run("press SpaceShip", "wait " + held, "release SpaceShip", "look"));
            Play.Run("press SpaceShip", "wait 2.5", "release SpaceShip");
            string look = Play.Run("look");
            Assert.Contains("GUI window: Enter Code", look);
            // DeviceID is the second tab field of its prefs line. It must be twenty digits from 1
            // to 9, and the window shows it.
            string device = Prefs().Split('\n').First(l => l.StartsWith("DeviceID")).Split('\t')[1].Trim();
            Assert.Matches("^[1-9]{20}$", device);
            Assert.Contains("GUI label: Device ID: " + device, look);
            // Typing 12345 and pressing OK saves the code under UserIDDetection and quits the
            // player.
            Assert.Contains("[Player] the game quit", Play.Run("type 12345", "gui OK"));
            Assert.Contains("UserIDDetection\t12345", Prefs());

            // Restarts on the same save directory so the saved prefs are read back. The stored
            // code must not grant rights, so Buy stays shown.
            void Refused()
            {
                Play.Start(saveDir: Play.SaveDir);
                Play.Run("wait 2.5");
                Assert.NotNull(Play.Find("Buy"));
                Assert.False(RightsManager.Instance.GotRights);
            }
            Refused();
            // The non-numeric entry "abc" is saved as 0 and is refused as well.
            Play.Run("press Logo1", "press Logo2", "wait 0.1", "press SpaceShip", "wait 2.5", "release SpaceShip", "type abc", "gui OK");
            Assert.Contains("UserIDDetection\t0", Prefs());
            Refused();
        }

        [Fact]
        public void StoreFromTheGameBuysAtOnceAndLeavesAsTheButtonsSay()
        {
            Play.Start();
            // Entered from the game, the store attempts the purchase at once, and it fails because
            // nothing is owed. Buy and Game are shown, and Menu is not.
            string played = ToStoreFromTheGame();
            Assert.Contains("Purchase:Execute", played);
            Assert.Contains("Purchase:Failed", played);
            string look = Play.Run("look");
            Assert.Contains("] Buy", look);
            Assert.Contains("] Game", look);
            Assert.DoesNotContain("] Menu", look);

            // A failed Buy keeps Buy shown, and Escape returns to the game's dark gallery.
            played = Play.Run("click Buy");
            Assert.Contains("Purchase:Failed", played);
            Assert.NotNull(Play.Find("Buy"));
            Play.Run("key Escape", "wait 0.6");
            Assert.Contains("Background: texture Gallery_Dark", Play.Run("look"));

            // Entered from the menu, the store shows Menu instead of Game, and Menu returns to the
            // intro with the menu at the origin.
            Play.Run("key Escape", "wait 0.1", "click Buy", "wait 1.2", "click Buy");
            look = Play.Run("look");
            Assert.Contains("] Buy", look);
            Assert.Contains("] Menu", look);
            Assert.DoesNotContain("] Game", look);
            Play.Run("click Menu", "wait 0.6");
            Assert.Contains("Level Intro", Play.Run("look"));
            Assert.Equal(Vector3.zero, At("Intro"));
        }

        [Fact]
        public void OwedItemShowsThankYouGrantsRightsAndGoesBackWhereItStarted()
        {
            var owed = new Purchase { Sku = "gamesku", OrderId = "12.34" };
            Play.Start();
            Play.Run("wait 2.5", "click Buy", "wait 1.2");
            // Owed is set only after the store opens, so the next Buy completes the purchase. The
            // analytics event carries the order id up to its first dot, so "12.34" gives 12.
            OpenIAB.Owed = owed;
            string played = Play.Run("click Buy", "wait 0.1", "key Escape", "wait 0.1");
            Assert.Contains("[GA] Design MerchID:Purchase:12", played);
            Assert.Contains("Purchase:Completed", played);
            Assert.DoesNotContain("ButtonPressed:ThankYou", played);
            Play.Run("wait 1");
            // A second after Escape, the ThankYou image and button are at the origin and rights
            // are granted. Because the store was entered from the menu, leaving it returns to the
            // menu.
            Assert.Equal((Vector3.zero, Vector3.zero), (At("ThankYouImage"), At("ThankYou")));
            Assert.True(RightsManager.Instance.GotRights);
            Assert.Contains("return to menu after thank you", Play.Run("key Escape", "wait 0.6"));
            Assert.Equal(Vector3.zero, At("Intro"));

            // Entered from the game, a completed purchase hides the Game button. ThankYou
            // continues the game with Move_Away set to "True".
            Play.Start();
            Assert.Contains("Purchase:Completed", ToStoreFromTheGame(owed));
            Assert.DoesNotContain("] Game", Play.Run("wait 1", "look"));
            Assert.Contains("Continues game after thank you", Play.Run("click ThankYou", "wait 0.6"));
            Assert.Equal("True", GameManager.Instance.StateMng.GetState("Configs.Configs.Move_Away"));
            Assert.Contains("Background: texture Gallery_Dark", Play.Run("look"));
        }

        [Fact]
        public void PurchasesOfAnotherSkuAreIgnoredAtStartAndInTheStore()
        {
            // An owed purchase of another SKU leaves Buy shown at start. Even with the panel's
            // GAMESKU switched to match it, Buy only attempts the purchase: nothing completes, the
            // ThankYou image stays moved away and no rights are granted.
            Play.Start(new Purchase { Sku = "othersku", OrderId = "5.6" });
            Play.Run("wait 2.5");
            Assert.NotNull(Play.Find("Buy"));
            Play.Run("click Buy", "wait 1.2");
            Play.Find("Panel").GetComponent<PurchaseBuyProcedure>().GAMESKU = "othersku";

            string played = Play.Run("click Buy", "wait 1.2");
            Assert.Contains("Purchase:Execute", played);
            Assert.DoesNotContain("Purchase:Completed", played);
            Assert.DoesNotContain("MerchID", played);
            Assert.Equal(Vector3.one * 10000f, At("ThankYouImage"));
            Assert.False(RightsManager.Instance.GotRights);
        }

        [Fact]
        public void OwnedItemAtStartRecordsItsOrderIdHidesBuyAndUnlocksTheGame()
        {
            // The text returned by Start is joined with the run log so the startup event is
            // included; order id "7.5.1" gives 7.
            string played = Play.Start(new Purchase { Sku = "gamesku", OrderId = "7.5.1" }) + Play.Run("wait 2.5");
            Assert.Contains("[GA] Design MerchID:Init:7", played);
            Assert.Null(Play.Find("Buy"));
            Assert.True(RightsManager.Instance.GotRights);

            Play.Run("click NewGame", "wait 1");
            Assert.Equal("True", GameManager.Instance.StateMng.GetState("Configs.Configs.Move_Away"));
            Play.Run("key Escape", "wait 0.1");
            Assert.Null(Play.Find("Buy"));
        }

        [Fact]
        public void MenuAndStoreButtonsSetTheFlagsTheNextSceneReads()
        {
            Play.Start();
            Play.Run("wait 2.5");
            // ReturnToMenuAfterPurchase is true at the menu. StartNewGame is cleared first so the
            // assertion proves that the NewGame click sets it.
            Assert.True(MenuGameControl.ReturnToMenuAfterPurchase);
            MenuGameControl.StartNewGame = false;
            Play.Run("click NewGame", "wait 1");
            Assert.Equal((false, true), (MenuGameControl.ReturnToMenuAfterPurchase, MenuGameControl.StartNewGame));

            Play.Run("key Escape", "wait 0.1");
            // Escape sets ShowMenuDirectly and ReturnToMenuAfterPurchase, and Continue clears both
            // ReturnToMenuAfterPurchase and StartNewGame.
            Assert.Equal((true, true), (MenuGameControl.ShowMenuDirectly, MenuGameControl.ReturnToMenuAfterPurchase));
            Play.Run("click Continue", "wait 1");
            Assert.Equal((false, false), (MenuGameControl.ReturnToMenuAfterPurchase, MenuGameControl.StartNewGame));

            Play.Run("key Escape", "wait 0.1");
            // Both flags are cleared so the asserts show that Buy from the menu sets
            // ReturnToMenuAfterPurchase but not ShowMenuDirectly, and that Menu then sets
            // ShowMenuDirectly.
            MenuGameControl.ReturnToMenuAfterPurchase = false;
            MenuGameControl.ShowMenuDirectly = false;
            Play.Run("click Buy", "wait 1.2");
            Assert.Equal((false, true), (MenuGameControl.ShowMenuDirectly, MenuGameControl.ReturnToMenuAfterPurchase));
            Play.Run("click Menu", "wait 0.6");
            Assert.True(MenuGameControl.ShowMenuDirectly);
        }
    }
}
