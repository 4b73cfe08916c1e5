/*
 * Toggles an inventory panel: each click flips an open flag, notifies the deck manager, then shows
 * or hides the slot container and swaps the background sprite. Start resets the flag first, so the
 * panel always begins closed.
 */
using UnityEngine;

public class InventoryButtonBehavior : MonoBehaviour {
    public string InventoryImage;
    public string InventoryOpenImage;
    public GameObject Slots;
    public UISlicedSprite Background;

    private bool bInventoryStatus = false;
    private UIGrid Grid;
    private UIDraggablePanel DragPanel;

	// Use this for initialization
	void Start () {
        bInventoryStatus = false;
        DragPanel = Slots.GetComponent<UIDraggablePanel>();
        Grid = Slots.GetComponentInChildren<UIGrid>();
        ShowInventory();
    }
	
    void ButtonClicked()
    {
        bInventoryStatus = !bInventoryStatus;
        Archangel.Managers.GameManager.Instance.DeckMng.InventoryButtonClicked();
        ShowInventory();
    }

    void ShowInventory()
    {
        Slots.SetActive(bInventoryStatus);
        if (bInventoryStatus)
        {
            Background.spriteName = InventoryOpenImage;
            // The grid layout and drag position are refreshed only when opening, after the slots
            // are activated.
            Grid.Reposition();
            DragPanel.ResetPosition();
        }
        else
        {
            Background.spriteName = InventoryImage;
        }
    }
}
