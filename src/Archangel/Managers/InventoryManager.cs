/*
 * Keeps a list of items mirrored into the scene's InventoryController, which is found once on a
 * GameObject named "Controller". Every add and remove updates both, keyed in the controller by the
 * item's ToString(). Enumeration yields items in insertion order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Archangel.Serialization;
using Archangel.GameItems;

namespace Archangel.Managers
{
    public class InventoryManager<T> : IEnumerable<T>
    {
		private List<T> Inventory;
        private InventoryController InvController;

        /// <summary>
        /// Requires a "Controller" object carrying an InventoryController to exist when
        /// constructed, since the component is looked up only here.
        /// </summary>
        public InventoryManager()
		{
			Inventory = new List<T>();
            GameObject Go = GameObject.Find("Controller");
            InvController = Go.GetComponent<InventoryController>();		
        }

        #region Methods

        
        // Explicit interface implementation for IEnumerable.
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
			foreach(T item in Inventory)
			{
				yield return item;
			}
        }

		/// <summary>
		/// Removes each item from the controller before dropping the list, so both end up empty
		/// together.
		/// </summary>
		public void ClearInventory()
		{
			foreach(T item in Inventory)
			{
				InvController.RemoveItem(item.ToString());
			}
			Inventory = new List<T>();
		}

        /// <summary>
        /// Duplicates are allowed; each call appends and notifies the controller.
        /// </summary>
        public void Add(T ItemName)
        {
			Inventory.Add(ItemName);
			InvController.AddItem(ItemName.ToString());
        }

        /// <summary>
        /// The controller is told to remove the item even when the list does not hold it; the
        /// return value reports only the list removal.
        /// </summary>
        public bool Remove(T ItemName)
        {
            InvController.RemoveItem(ItemName.ToString());
            return Inventory.Remove(ItemName);
        }


        public bool Exists(T ItemName)
        {
			return Inventory.Contains(ItemName);
        }

        #endregion

        /// <summary>
        /// Returns an enumerator over the items in the inventory.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<T> GetEnumerator()
        {
            foreach(T item in Inventory)
            {
                yield return item;
            }
        }
    }
}
