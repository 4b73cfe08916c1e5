namespace Archangel.Managers
{
    /// <summary>
    /// The one game: its states, its deck and the engine that starts them.
    /// </summary>
    public class GameManager
    {
        #region Members

        public static GameManager Instance = new GameManager();

        public StateManager StateMng;

        public DeckManager DeckMng;

        private GameEngine Engine = new GameEngine();

        #endregion

        #region Methods

        /// <summary>
        /// Needs the Game scene's "Controller", which the new DeckManager looks up.
        /// </summary>
        public void StartNewGame()
        {
            DeckMng = new DeckManager();
            Engine.StartNewGame();
        }

        /// <summary>
        /// Saves progress, since every caller leaves the Game scene right after.
        /// </summary>
        public void StopGame()
        {
            StateMng.SaveStates();
        }

        #endregion
    }
}
