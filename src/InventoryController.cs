/*
 * Keeps a UIGrid of inventory slots with at least five children, creating blank slots from the
 * prefab when needed. AddItem and RemoveItem find slots by their InventoryItem.ItemName, and an
 * empty name marks a slot as free. After each change the grid is repositioned and the drag panel
 * on the grid's parent is reset.
 */
using UnityEngine;
using System.Collections;

public class InventoryController : MonoBehaviour
{
	public GameObject InventoryItemPrefab;
	public UIGrid Grid;
	private UIDraggablePanel dragPanel;
	
	/// <summary>
	/// Running counter for slot names, shared by Start and AddItem so that added slots continue the
	/// numbering.
	/// </summary>
	private int nItemCount;

	bool bRunning;

	// Use this for initialization
	void Start ()
	{
		bRunning = true;
		int nChild = Grid.transform.childCount;
		if(nChild<5)
		{
			for(int i=0;i<5-nChild;i++)
			{
				GameObject go = Instantiate(InventoryItemPrefab) as GameObject;
          		go.transform.parent = Grid.transform;
			}
		}
		nItemCount = 0;
		foreach(Transform child in Grid.transform)
		{
			// The 000 format pads to three digits, so the eighth child becomes Item_007.
			child.name = string.Format("Item_{0:000}",nItemCount++);
			InventoryItem ii = child.GetComponent<InventoryItem>();
			if(ii!=null)
			{
				switch(nItemCount)
				{
					case 1:
						ii.ItemName = "Bird";
						break;
					case 2:
						ii.ItemName = "BlueKey";
						break;
					case 3:
						ii.ItemName = "YellowKey";
						break;
					case 4:
						ii.ItemName = "Emi";

						break;
					case 5:
						ii.ItemName = "Cutter";
						break;
					default:
						break;
				}
				// An empty ItemName marks the slot as free for AddItem.
				ii.ItemName = string.Empty;
			}
		}
		Grid.repositionNow = true;
		dragPanel = Grid.transform.parent.GetComponent<UIDraggablePanel>();
		dragPanel.ResetPosition();
	}

    /// <summary>
    /// Fills the first empty slot; a new slot is created only when none was free or fewer than five
    /// exist, and one made only to reach five stays empty.
    /// </summary>
    public void AddItem(string ItemName)
    {
		if(!bRunning) return;
		bool bAdded = false;
		foreach(Transform child in Grid.transform)
		{
			InventoryItem ii = child.GetComponent<InventoryItem>();
			if(ii.ItemName==string.Empty)
			{
				ii.ItemName = ItemName;
				bAdded = true;
				break;
			}
		}
		if (!bAdded || Grid.transform.childCount < 5)
		{
      		GameObject go = Instantiate(InventoryItemPrefab) as GameObject;
			go.transform.name = string.Format("Item_{0:000}",nItemCount++);
      		go.transform.parent = Grid.transform;
			go.transform.localScale = Vector3.one;
			InventoryItem ii = go.GetComponent<InventoryItem>();
			ii.ItemName = bAdded ? string.Empty : ItemName;
			Grid.Reposition();
			if(dragPanel!=null)
				dragPanel.ResetPosition();
		}
    }

	public void RemoveItem(string ItemName)
	{
		if(!bRunning) return;
		foreach(Transform child in Grid.transform)
		{
			InventoryItem ii = child.GetComponent<InventoryItem>();
			if(ii.ItemName==ItemName)
			{
				// Every slot with a matching name is destroyed, not just the first.
				Destroy(child.gameObject);
			}
		}
		StartCoroutine(RepositionGrid());
	}

    IEnumerator RepositionGrid()
    {
        // Destroy takes effect only after the current frame, so childCount is read after this
        // wait.
        yield return new WaitForFixedUpdate();

        while (Grid.transform.childCount < 5)
        {
            // Each call adds one slot while fewer than five exist, so the loop ends.
            AddItem(string.Empty);
        }
        Grid.Reposition();
        dragPanel.ResetPosition();
    }


}
