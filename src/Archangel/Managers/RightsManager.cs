namespace Archangel.Managers
{
    /// <summary>
    /// Whether the game is unlocked in this run. Kept in memory only: the store's answer or the
    /// device check sets it at each start.
    /// </summary>
    public class RightsManager
    {
        #region Members

        public static RightsManager Instance = new RightsManager();

        public bool GotRights = false;

        public bool GotTmpRights = false;

        #endregion

        #region Methods

        public void UpdateRights(bool Rights)
        {
            GotRights = Rights;
            GotTmpRights = Rights;
        }

        #endregion
    }
}
