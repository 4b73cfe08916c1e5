using Xunit;

namespace Archangel.Tests
{
    public class GameTests
    {
        [Fact]
        public void NewGameShowsStartRoomInItsDefaultStates()
        {
            Play.Start();
            string played = Play.Run("wait 2.5", "click NewGame", "wait 2");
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
    }
}
