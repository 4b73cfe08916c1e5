/*
 * Starts a game by replacing the global StateManager and loading its states.
 * MenuGameControl.StartNewGame chooses between default states and the "_save_" file. Deck loading
 * follows.
 */
using UnityEngine;

namespace Archangel.Managers
{
    public class GameEngine
    {
        #region Members

        #endregion

        #region Methods

        public GameEngine()
        {
        }

        public void StartNewGame()
        {
            GameManager.Instance.StateMng = new StateManager();

            if (MenuGameControl.StartNewGame)
            {
                GameManager.Instance.StateMng.LoadStates();
            }
            else
            {
                GameManager.Instance.StateMng.LoadStates("_save_");
            }

            // Set after loading, so this rights value overrides any stored one; SaveStates later
            // writes "Done" for this key in the saved copy only.
            GameManager.Instance.StateMng.SetState("Configs.Configs.Move_Away", RightsManager.Instance.GotRights.ToString());
            GameManager.Instance.DeckMng.LoadGame();
        }

        public void ItemClicked(string ItemKey)
        {
        }

        #endregion

    }

}
