/*
 * Represents one inventory slot whose sprite follows its item name, and reports clicks on filled
 * slots to the deck manager.
 */
using UnityEngine;
using Archangel.Managers;

public class InventoryItem : MonoBehaviour {

    string _itemName;
    public string ItemName
    {
        get { return _itemName; }
        set { 
            _itemName = value;
            // A null or empty name shows the "_empty_" sprite, and Clicked then ignores the slot.
            if (string.IsNullOrEmpty(value))
            {
                ItemImage.spriteName = "_empty_";
            }
            else
            {
                ItemImage.spriteName = value;
            }
        }
    }

    public UISprite ItemImage;

    void Clicked()
    {
        if (!string.IsNullOrEmpty(_itemName))
        {
            GameManager.Instance.DeckMng.InventoryItemClicked(_itemName);
        } 
    }
   
}
