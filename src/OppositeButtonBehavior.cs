/*
 * Forwards a click on this object to the deck manager's opposite handler.
 */
using UnityEngine;

public class OppositeButtonBehavior : MonoBehaviour {

    void ButtonClicked()
    {
        Archangel.Managers.GameManager.Instance.DeckMng.OppositeButtonClicked();
    }
}
