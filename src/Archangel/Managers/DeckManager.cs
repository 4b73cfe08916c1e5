/*
 * Runs a game's room navigation. It loads a deck configuration and chooses which view of a place
 * to show, from saved state, from status equations or from the deck's defaults. It then places
 * that view's items through the view controller. Clicks on room items, inventory items and
 * interface buttons fire triggers whose actions are sorted and queued in tmpActionList.
 * ExecuteNextAction runs the head of that queue, and each handler removes it and calls
 * ExecuteNextAction again, either at once or from a video or menu callback. While the queue is
 * non-empty new clicks are ignored, and the current deck and place are written to the StateManager
 * so LoadGame can resume there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Archangel.Serialization;
using Archangel.GameItems;

namespace Archangel.Managers 
{
	public class DeckManager
	{
		/// <summary>
		/// Number of the loaded deck, used in state lookups and sent to analytics as "Deck_" plus
		/// the number.
		/// </summary>
		private int nDeck = 1;
		/// <summary>
		/// Key of the place on screen; ShowRoom compares it with the target before overwriting it,
		/// to record where the player came from.
		/// </summary>
		private string PlaceKey = "StartRoom";
		/// <summary>
		/// Set by ShowViewState; CheckButtonTrigger and MovePreviousRoom pair it with PlaceKey to
		/// find the current view again.
		/// </summary>
		private string ViewStateKey = string.Empty;
		/// <summary>
		/// Key of the item whose trigger queued the running actions; SetItemState targets it when
		/// an action gives no item key.
		/// </summary>
		private string ItemClickedKey = string.Empty;
		/// <summary>
		/// Targets of the home, back and opposite buttons; an empty value hides the button, and the
		/// back and opposite moves are skipped.
		/// </summary>
		private string HomePlace = string.Empty;
		private string BackPlace = string.Empty;
		private string OppositePlace = string.Empty;
		
		/// <summary>
		/// Filled by the constructor from the "Controller" object; these stay null when that object
		/// or a component is missing.
		/// </summary>
		protected ViewController VController;
		protected GameUIController UIController;
		protected AudioController AudController;
		protected DeckConfiguration DeckCfg;
		/// <summary>
		/// Built fresh for each loaded deck from DeckCfg.DefaultStates; gives fallback values when
		/// the game state matches no view or item state.
		/// </summary>
		protected StateManager DefaultStates;
		/// <summary>
		/// When true, ShowRoom does not overwrite the target place's BackPlaceStepRT. It is set by
		/// back and opposite moves and by button triggers, and cleared when the action queue
		/// drains.
		/// </summary>
		private bool bDontRecordBackMovement = false;
		
		/// <summary>
		/// Items of the shown view keyed by item key, with shared items prefixed "_SharedItem_";
		/// rebuilt on every view change and used to resolve clicks.
		/// </summary>
		protected Dictionary<string, ItemStateInfo> RoomItems;
		/// <summary>
		/// Action queue. Index 0 is the action currently running, and a non-empty list makes click
		/// handlers ignore input.
		/// </summary>
		protected List<ActionInfo> tmpActionList = new List<ActionInfo>();
		/// <summary>
		/// Marks that at least one action ran, so states are saved once when the queue empties
		/// rather than after each action.
		/// </summary>
		protected bool ActionsExecuted = false;
		
		//-> This Deck is only for Game, disable isEditor variable
		public DeckManager () {
			// GameObject.Find returns null when no object has this name, which leads to the error
			// branch below.
			GameObject ControllerObj = GameObject.Find("Controller");
			if(ControllerObj != null) {
				VController = ControllerObj.GetComponent<ViewController>();
				if(VController == null) {
					Debug.LogError("Deck Manager didn't find View Controller component");
				} else {
					VController.isEditor = false;
				}
				
				UIController = ControllerObj.GetComponent<GameUIController>();
				AudController = ControllerObj.GetComponent<AudioController>();
			} else {
				Debug.LogError("Deck Manager didn't find View Controller host Game Object");
			}
		}
		
		/// <summary>
		/// LoadDeck must run before ShowRoom, because ShowRoom reads DeckCfg and DefaultStates.
		/// </summary>
		public void LoadGame () {
			
			//-> Get Deck and Place where the player was in the StateManager
			this.PlaceKey = GameManager.Instance.StateMng.GetState("Place_To_Load");
			// When the saved deck value is missing or not an integer, both deck and place are
			// reset; otherwise PlaceKey keeps the saved place.
			if(!int.TryParse(GameManager.Instance.StateMng.GetState("Deck_To_Load"), out this.nDeck)) {
				nDeck = 1;
				PlaceKey = "Start_Room";
			}
			LoadDeck (nDeck);
			LoadSavedMusicInfo();
			ShowRoom (PlaceKey);
		}
		
		/// <summary>
		/// Returns false and leaves the current deck, configuration and defaults untouched when the
		/// serializer returns null. On success it swaps all three and refreshes the home button.
		/// </summary>
		protected bool LoadDeck (int nDeck) {
			DeckConfiguration NewDeckCfg = GameSerializer.LoadDeckConfiguration (nDeck);
			if(NewDeckCfg != null) {
				DeckCfg = NewDeckCfg;
				this.nDeck = nDeck;
				DefaultStates = new StateManager();
				DefaultStates.LoadStates(DeckCfg.DefaultStates);
				ShowHomeButton(DeckCfg.HomePlace);
				return true;
			} else {
				return false;
			}
		}
		
		/// <summary>
		/// Shows a place by key. It records the back step, updates the buttons and saves the resume
		/// point, then picks a view and displays it.
		/// </summary>
		protected void ShowRoom (string RoomKey) {
			PlaceInfo PlaceToLoad = DeckCfg.Places.Find(place => place.StateKey == RoomKey);
			if(PlaceToLoad != null) {
				// Stores the place being left as the target's runtime back step, for
				// MovePreviousPathRoom. It is skipped when re-showing the same place or when the
				// move itself goes back or to the opposite side.
				if(!bDontRecordBackMovement && PlaceKey != RoomKey) {
					PlaceToLoad.BackPlaceStepRT = PlaceKey;
				}
				PlaceKey = RoomKey;
				ShowBackButton (PlaceToLoad.BackPlace);
				ShowOppositeButton (PlaceToLoad.OppositePlace);
				
				//check current state of the room
				GameManager.Instance.StateMng.SetState("Deck_To_Load", nDeck.ToString());
				GameManager.Instance.StateMng.SetState("Place_To_Load", RoomKey);
				ViewStateInfo VSI = null;
				string ViewStateValue = string.Empty;
				// In equation mode the view whose equation is true wins; if several are true, the
				// first in list order is kept and each extra one is logged. Otherwise the view key
				// is the stored state of this deck and place.
				if(PlaceToLoad.PlaceViewSelection == PlaceViewSelectionType.StatusEquation) {
					foreach (ViewStateInfo VS in PlaceToLoad.Views) {
						if(VS.StatusEquation != null) {
							if(VS.StatusEquation.GetResults(GameManager.Instance.StateMng)) {
								if(VSI != null) {
									Debug.LogError(string.Format("More than one View Status Equations provide a 'true' value at the same time. \n   Place: {0} \n   View 1: {1} \n   View 2: {2}", 
									                             PlaceToLoad.StateKey, VSI.Key, VS.Key));
								} else {
									VSI = VS;
								}
							}
						}
					}
				} else {
					ViewStateValue = GameManager.Instance.StateMng.GetState(nDeck, RoomKey);
					VSI = PlaceToLoad.Views.Find(viewstate => viewstate.Key == ViewStateValue);
				}
				
				if(VSI != null) {
					ShowViewState(VSI, PlaceToLoad.ActiveItems);
					AnalyticsManager.PlayerPos("Deck_"+nDeck.ToString(), PlaceKey, ViewStateKey);
				} else {
					// Reached in both modes when nothing matched, for example no true equation or
					// an unknown stored value; the default state for this place is tried instead.
					ViewStateValue = DefaultStates.GetState(nDeck, RoomKey);
					VSI = PlaceToLoad.Views.Find(viewstate => viewstate.Key == ViewStateValue);
					
					if(VSI != null) {
						ShowViewState(VSI, PlaceToLoad.ActiveItems);
						AnalyticsManager.PlayerPos("Deck_"+nDeck.ToString(), PlaceKey, ViewStateKey);
					} else {
					
						Debug.LogError (string.Format("ViewState not found. Deck: {0} - Room: {1} - Room State Value: {2}", nDeck, RoomKey, ViewStateValue));
					}
				}
			} else {
				Debug.LogError (string.Format("Room not found. . Deck: {0} - Room: {1}", nDeck, RoomKey));
			}
			// When ShowRoom runs inside a queued action such as MovePlace, the flag stays set
			// until ExecuteNextAction drains the queue.
			if(tmpActionList.Count == 0) {
				bDontRecordBackMovement = false;
			}
		}
		
		/// <summary>
		/// A null or empty key hides the home button; the key is kept for MoveHomeRoom.
		/// </summary>
		protected void ShowHomeButton(string homePlace) {
			bool bShowHome = !string.IsNullOrEmpty(homePlace);
			UIController.ShowHomeButton(bShowHome);
			HomePlace = homePlace;
		}
		
		protected void ShowBackButton(string backPlace) {
			bool bShowBack = !string.IsNullOrEmpty(backPlace);
			UIController.ShowBackButton(bShowBack);
			BackPlace = backPlace;
		}
		
		protected void ShowOppositeButton(string oppositePlace) {
			bool bShowOpposite = !string.IsNullOrEmpty(oppositePlace);
			UIController.ShowOppositeButton(bShowOpposite);
			OppositePlace = oppositePlace;
		}
		
		/// <summary>
		/// ViewStateKey is set first because the default-state lookups below include it in their
		/// key.
		/// </summary>
		protected void ShowViewState (ViewStateInfo VSI, List<ActiveItemInfo> SharedActiveItems) {
			ViewStateKey = VSI.Key;
			VController.ShowBackground (VSI.File);
			// A new dictionary drops the previous view's click targets.
			RoomItems = new Dictionary<string, ItemStateInfo>();
			//Place Items
			foreach(ActiveItemInfo AII in VSI.ActiveItems) {
				// Default values for the view's own items are keyed by deck, place, view and item.
				string ItemStateValue = DefaultStates.GetState(nDeck, PlaceKey, ViewStateKey, AII.Key);
				CreateViewStateItems(AII, ItemStateValue, false);
			}
			
			//Shared Items
			foreach(SharedActiveItemInfo SAI in VSI.SharedActiveItems) {
				// Shared items are resolved against the place's ActiveItems by SharedKey;
				// unmatched keys are skipped without a log. Their defaults use "_SharedItems_" in
				// place of the view key, so every view of the place shares one default.
				ActiveItemInfo AII = SharedActiveItems.Find(ai => ai.Key == SAI.SharedKey);
				if(AII != null) {
					string ItemStateValue = DefaultStates.GetState(nDeck, PlaceKey, "_SharedItems_", AII.Key);
					CreateViewStateItems(AII, ItemStateValue, true);
				}
			}
			
			//Triggers
			if(VSI.Triggers != null && VSI.Triggers.Count > 0) {
				foreach (TriggerInfo TInfo in VSI.Triggers) {
					if(TInfo.Type == "Enter" && TInfo.StatusEquation.GetResults(GameManager.Instance.StateMng)) {
						ExecuteActions(TInfo.Actions);
					}
					if(TInfo.Type == InterfaceButtons.MoveBackButton.ToString() && TInfo.StatusEquation.GetResults(GameManager.Instance.StateMng)) {
						UIController.ShowBackButton(true);
					}
					if(TInfo.Type == InterfaceButtons.TurnButton.ToString() && TInfo.StatusEquation.GetResults(GameManager.Instance.StateMng)) {
						UIController.ShowOppositeButton(true);
					}
				}
			}			
		}
		
		/// <summary>
		/// The item's current state is read from the game state under item.Flag. If no item state
		/// has that value, the default value is tried, and if neither matches, nothing is shown.
		/// </summary>
		protected void CreateViewStateItems (ActiveItemInfo item, string defaultItemState, bool isShared) {
			// The prefix keeps a shared item apart from a view item with the same key in
			// RoomItems.
			string ShareFlag = isShared ? "_SharedItem_" : string.Empty;
			string ItemStateValue = GameManager.Instance.StateMng.GetState(item.Flag);
			ItemStateInfo ISI = item.States.Find(itemstate => itemstate.Value == ItemStateValue);
			if(ISI != null) {
				ShowItem(ISI, ShareFlag+item.Key);
			} else {
				ISI = item.States.Find(itemstate => itemstate.Value == defaultItemState);
				if(ISI != null) {
					ShowItem(ISI, ShareFlag+item.Key);
				} else {
					
					Debug.LogError(string.Format("Item state not found. Deck: {0} - Room: {1} - Room State Value: {2} - Item State Value: {3}", 
					                                         nDeck, PlaceKey, ViewStateKey, ItemStateValue));
				}
			}
		}
		
		/// <summary>
		/// Dictionary.Add throws when the key is already present, for example when a view lists the
		/// same item key twice.
		/// </summary>
		protected void ShowItem (ItemStateInfo ISI, string Key) {
			bool hasTrigger = false;
			// Any trigger counts here, whatever its type; the flag is only passed on to the view
			// controller.
			if(ISI.Triggers != null && ISI.Triggers.Count > 0) {
				hasTrigger = true;
			}
			RoomItems.Add(Key, ISI);
			Vector3 ItemSize = new Vector3 (ISI.Width, ISI.Height, 0f);
			Vector3 ItemPosition = new Vector3 (ISI.PosX, ISI.PosY, 0f);
			VController.ShowItem (ISI.File, ItemPosition, ItemSize, hasTrigger, Key); 
		}
		
		/// <summary>
		/// Every Click trigger whose equation holds runs in list order. The first may start the
		/// queue at once, and later ones append to it.
		/// </summary>
		public void ItemClicked (string ItemKey) {
			if(tmpActionList.Count == 0) {
				if(RoomItems.ContainsKey(ItemKey)) {
					
					ItemStateInfo ClickItemInfo = RoomItems[ItemKey];
					foreach (TriggerInfo TInfo in ClickItemInfo.Triggers) {
						if(TInfo.Type == "Click" && TInfo.StatusEquation.GetResults(GameManager.Instance.StateMng)) {
							ItemClickedKey = ItemKey;
							ExecuteActions(TInfo.Actions);
						}
					}
				} else {
					
					Debug.LogError(string.Format("Item Clicked not found in dictionary. Deck: {0} - Room: {1} - Room State Value: {2} - Item Key: {3}", 
					                                         nDeck, PlaceKey, ViewStateKey, ItemKey));
				}
			}
		}
		
		public void InventoryButtonClicked () {
			AudController.PlayEfx(AudioController.Effects.ButtonClick);
		}
		
		public void HomeButtonClicked () {
			AudController.PlayEfx(AudioController.Effects.ButtonClick);
			MoveHomeRoom();
		}
		
		/// <summary>
		/// With an idle queue, any MoveBackButton trigger of the current view takes priority. The
		/// plain back move runs only when none fired and a back place exists.
		/// </summary>
		public void BackButtonClicked () {
			AudController.PlayEfx(AudioController.Effects.ButtonClick);
			if(tmpActionList.Count == 0 && !CheckButtonTrigger(InterfaceButtons.MoveBackButton) && !string.IsNullOrEmpty(BackPlace)) {
				MovePreviousRoom();
			}
		}
		
		public void OppositeButtonClicked () {
			AudController.PlayEfx(AudioController.Effects.ButtonClick);
			if(tmpActionList.Count == 0 && !CheckButtonTrigger(InterfaceButtons.TurnButton) && !string.IsNullOrEmpty(OppositePlace)) {
				MoveOppositeRoom();
			}
		}
		
		public void ShowMenuButtonClicked () {
			Debug.Log ("Menu not ready");
		}
		
		/// <summary>
		/// The click sound plays even while actions are running, but the click is otherwise ignored
		/// then.
		/// </summary>
		public void InventoryItemClicked (string ItemName) {
			AudController.PlayEfx(AudioController.Effects.InventoryItemClick);
			if(tmpActionList.Count > 0) {
				return;
			}
			
			AnalyticsManager.InventoryItem(ItemName, AnalyticsManager.InventoryItemAction.Clicked, "Deck_"+nDeck.ToString(), PlaceKey, ViewStateKey);
			foreach (KeyValuePair<string, ItemStateInfo> room_item in RoomItems) {
				if(room_item.Value.Triggers == null) {
					continue;
				}
				// For each room item only the first Use trigger naming this inventory item is
				// considered, even when its equation is false. A null equation counts as true, and
				// several room items can fire for one click.
				foreach (TriggerInfo Tinfo in room_item.Value.Triggers) {
					if(Tinfo.Type == "Use" && Tinfo.ItemNames.Contains(ItemName)) {
						bool bCheckResults = true;
						if(Tinfo.StatusEquation != null) {
							bCheckResults = Tinfo.StatusEquation.GetResults(GameManager.Instance.StateMng);
						}
						if(bCheckResults) {
							ItemClickedKey = room_item.Key;
							ExecuteActions(Tinfo.Actions);
						}
						break;
					}
				}
			}						
		}
		
		/// <summary>
		/// Runs every trigger of the current view whose type equals the enum name. It sets
		/// bDontRecordBackMovement first so moves inside those actions leave back steps alone, and
		/// returns true when any ran.
		/// </summary>
		private bool CheckButtonTrigger (InterfaceButtons ButtonAction) {	
			PlaceInfo CurrentRoom = DeckCfg.Places.Find(place => place.StateKey == PlaceKey);
			ViewStateInfo VSInfo = null;
			if(CurrentRoom != null) {
				VSInfo = CurrentRoom.Views.Find(viewstate => viewstate.Key == ViewStateKey);
			}
			bool bActionExecuted = false;
			if(VSInfo != null && VSInfo.Triggers != null) {
				foreach (TriggerInfo TInfo in VSInfo.Triggers) {
					if(TInfo.Type == Enum.GetName(typeof(InterfaceButtons), ButtonAction)) {
						bool bCheckResults = TInfo.StatusEquation.GetResults(GameManager.Instance.StateMng);
						if(bCheckResults) {
							bActionExecuted = true;
							bDontRecordBackMovement = true;
							ExecuteActions(TInfo.Actions);
						}
					}
				}
			}
			return bActionExecuted;
		}
		
		/// <summary>
		/// Sorts the given list in place by Order; List.Sort is not stable, so equal orders may
		/// swap. With an empty queue, orders [2,1] become [1,2] and order 1 starts now; with a busy
		/// queue they wait behind it.
		/// </summary>
		protected void ExecuteActions(List<ActionInfo> Actions) {
			//Order Actions
			Actions.Sort(delegate(ActionInfo a, ActionInfo b) {return a.Order.CompareTo(b.Order);});
			//Execute Actions
			bool bActionsExecuted = tmpActionList.Count > 0;
			tmpActionList.AddRange(Actions);
			if(!bActionsExecuted) {
				ExecuteNextAction();
			}
		}
		
		/// <summary>
		/// Every handler must remove index 0 and call this again exactly once, directly or from a
		/// callback. A handler that does not leaves the queue stuck and clicks blocked.
		/// </summary>
		protected void ExecuteNextAction() {
			if(tmpActionList.Count > 0) {
				ActionsExecuted = true;
				ActionInfo ActionItem = tmpActionList[0];
				switch (ActionItem.Type) {
					case "Video":
						PlayVideo(ActionItem.Value);
						break;
					case "SetItemState":
						SetItemState(ActionItem);
						break;
					case "SetPlaceState":
						SetPlaceState(ActionItem);
						break;
					case "MovePlace":
						MovePlace(ActionItem);
						break;
					case "MovePreviousPlace":
						MovePreviousPathRoom();
						break;
					case "AddInventoryItem":
						AddInventoryItem(ActionItem.Value);
						break;
					case "RemoveInventoryItem":
						RemoveInventoryItem(ActionItem.Value);
						break;
					case "ActivateGameMenu":
						ActivateGameMenu(true);
						break;
					case "DeactivateGameMenu":
						ActivateGameMenu(false);
						break;
					case "HideGameMenu":
						ShowGameMenu(false);
						break;
					case "ShowGameMenu":
						ShowGameMenu(true);
						break;
					case "PlayMusicRandom":
						PlayRandomMusic();
						break;
					case "PlayMusicPlace":
						PlayPlaceMusic(ActionItem);
						break;
					case "PlaySfx":
						PlaySfxMusic(ActionItem);
						break;
					case "StopMusic":
						StopMusic();
						break;
					case "NavigateBrowser":
						Application.OpenURL(ActionItem.Value);
						tmpActionList.RemoveAt(0);
						ExecuteNextAction();
						break;
					case "LoadLevel":
						GameManager.Instance.StopGame();
						Application.LoadLevel(ActionItem.Value);
						break;
					case "AnalyticsEvent":
						AnalyticsEventRecord(ActionItem);
						break;
					default:
						Debug.LogError (string.Format("Action '{3}' is unknown. Deck: {0} - Room: {1} - Room State Value: {2}", nDeck, PlaceKey, ViewStateKey, ActionItem.Type));
						break;
				}
			} else {
				// Runs once the last action removes itself; game states are saved a single time
				// per drained queue.
				if(ActionsExecuted == true) {
					GameManager.Instance.StateMng.SaveStates();
					ActionsExecuted = false;
				}
				bDontRecordBackMovement = false;
			}
		}
		
		/// <summary>
		/// The action value must parse as an integer video ID in DeckCfg.Videos. On any failure
		/// VideoCompleted is called directly so the queue still advances.
		/// </summary>
		protected void PlayVideo (string VideoID) {
			int SelectedVideo = 0;
			if(int.TryParse(VideoID, out SelectedVideo)) {
				VideoInfo VInfo = DeckCfg.Videos.Find(vid => vid.ID == SelectedVideo);
				if(VInfo != null) {
					VController.PlayVideo (VInfo.File, VideoCompleted);
				} else {
					Debug.LogError (string.Format("Video '{3}' is unknown. Deck: {0} - Room: {1} - Room State Value: {2}", nDeck, PlaceKey, ViewStateKey, VideoID));
					VideoCompleted();
				}
			} else {
				Debug.LogError (string.Format("Video '{3}' is invalid. This value can't be parsed as integer. Deck: {0} - Room: {1} - Room State Value: {2}", nDeck, PlaceKey, ViewStateKey, VideoID));
				VideoCompleted();
			}
		}
		
		/// <summary>
		/// Callback given to the view controller; it advances the queue only when playback ends.
		/// </summary>
		protected void VideoCompleted () {
			tmpActionList.RemoveAt(0);
			ExecuteNextAction();
		}
		
		/// <summary>
		/// Value is the state to set. Value2, Value3 and Value4 optionally override the item, the
		/// place and the deck (as "Deck_2" or "2"); otherwise the clicked item, current place and
		/// current deck are used.
		/// </summary>
		protected void SetItemState (ActionInfo ActionItem) {
			int nMyDeck = this.nDeck;
			string PlaceToLoad = PlaceKey;
			string ItemToSet = ItemClickedKey;
			string StateToSet = ActionItem.Value;
			if(!string.IsNullOrEmpty(ActionItem.Value2)) {
				ItemToSet = ActionItem.Value2;
			}
			if(!string.IsNullOrEmpty(ActionItem.Value3)) {
				PlaceToLoad = ActionItem.Value3;
			}
			if(!string.IsNullOrEmpty(ActionItem.Value4)) {
				nMyDeck = GetDeckNumber(ActionItem.Value4);
			}
			
			GameManager.Instance.StateMng.SetState(nMyDeck, PlaceToLoad, ItemToSet, StateToSet);
			tmpActionList.RemoveAt(0);
			ExecuteNextAction();
		}
		
		/// <summary>
		/// Value is the new place state; Value2 overrides the place and Value3 the deck, parsed by
		/// GetDeckNumber.
		/// </summary>
		protected void SetPlaceState (ActionInfo ActionItem) {
			int nMyDeck = this.nDeck;
			string PlaceToLoad = PlaceKey;
			string StateToSet = ActionItem.Value;
			if(!string.IsNullOrEmpty(ActionItem.Value2)) {
				PlaceToLoad = ActionItem.Value2;
			}
			if(!string.IsNullOrEmpty(ActionItem.Value3)) {
				nMyDeck = GetDeckNumber(ActionItem.Value3);
			}
			
			GameManager.Instance.StateMng.SetState(nMyDeck, PlaceToLoad, StateToSet);
			tmpActionList.RemoveAt(0);
			ExecuteNextAction();
		}
		
		/// <summary>
		/// An empty Value re-shows the current place; a different deck number loads that deck
		/// first. The queue continues afterwards, so later actions act on the new place.
		/// </summary>
		protected void MovePlace (ActionInfo ActionItem) {
			//Pick up needed values from action
			int nNewDeck = nDeck;
			string NewPlaceKey = PlaceKey;
			if(!string.IsNullOrEmpty(ActionItem.Value)) {
				NewPlaceKey = ActionItem.Value;
			}
			if(!string.IsNullOrEmpty(ActionItem.Value2)) {
				nNewDeck = GetDeckNumber(ActionItem.Value2);
			}
			
			//Move to proper room
			if(nNewDeck != nDeck) {
				MoveDeck(nNewDeck, NewPlaceKey);
			} else {
				ShowRoom(NewPlaceKey);
			}
			
			tmpActionList.RemoveAt(0);
			ExecuteNextAction();
		}
		
		/// <summary>
		/// When the deck cannot be loaded, deck and room stay as they were and an error is logged.
		/// </summary>
		protected void MoveDeck (int DeckNumber, string NewPlaceKey) {
			if(LoadDeck (DeckNumber)) {
				ShowRoom (NewPlaceKey);
			} else {
				
				Debug.LogError (string.Format("Deck key '{4}' does not exist. Deck: {0} - Room: {1} - Room State Value: {2} - Item Clicked: {3}", nDeck, PlaceKey, ViewStateKey, ItemClickedKey, DeckNumber));
			}
		}
		
		protected void AddInventoryItem (string NewInventoryItem) {
			AnalyticsManager.InventoryItem(NewInventoryItem, AnalyticsManager.InventoryItemAction.Added, "Deck_"+nDeck.ToString(), PlaceKey, ViewStateKey);
			GameManager.Instance.StateMng.Inventory.Add(NewInventoryItem);
			tmpActionList.RemoveAt(0);
			ExecuteNextAction();
		}
		
		protected void RemoveInventoryItem (string OldInventoryItem) {
			AnalyticsManager.InventoryItem(OldInventoryItem, AnalyticsManager.InventoryItemAction.Removed, "Deck_"+nDeck.ToString(), PlaceKey, ViewStateKey);
			GameManager.Instance.StateMng.Inventory.Remove(OldInventoryItem);
			tmpActionList.RemoveAt(0);
			ExecuteNextAction();
		}
		
		protected void ActivateGameMenu(bool bActivate) {
			VController.ActivateGameMenu(bActivate);
			tmpActionList.RemoveAt(0);
			ExecuteNextAction();
		}
		
		/// <summary>
		/// The queue advances only when the view controller calls ShowMenuCompleted.
		/// </summary>
		protected void ShowGameMenu(bool bShow) {
			VController.ShowGameMenu(bShow, ShowMenuCompleted);
		}
		
		/// <summary>
		/// The count check keeps a callback arriving with an empty queue from throwing on RemoveAt.
		/// </summary>
		protected void ShowMenuCompleted() {
			if(tmpActionList.Count > 0) {
				tmpActionList.RemoveAt(0);
			}
			ExecuteNextAction();
		}
		
		/// <summary>
		/// Unlike back and opposite moves, this leaves the flag alone, so the home place records
		/// the current place as its back step.
		/// </summary>
		protected void MoveHomeRoom () {
			ShowRoom(HomePlace);
		}
		
		/// <summary>
		/// Doors are the view's items whose key contains "_BackMovementDoor_", plus shared items of
		/// that kind resolved through the place's ActiveItems. If any door's state is not
		/// "DoorOpen" the player stays; with no doors the move is unconditional.
		/// </summary>
		protected void MovePreviousRoom () {
			//Pick up needed Items
			List<ActiveItemInfo> ListOfDoors = new List<ActiveItemInfo>();
			//Room
			PlaceInfo CurrentRoom = DeckCfg.Places.Find(pl => pl.StateKey == PlaceKey);
			ViewStateInfo CurrentState = CurrentRoom.Views.Find(v => v.Key == ViewStateKey);
			ActiveItemInfo ItemToCheck = null;
			ListOfDoors.AddRange(CurrentState.ActiveItems.FindAll(ai => ai.Key.Contains("_BackMovementDoor_")));
			//Shared Items
			if(CurrentState.SharedActiveItems != null) {
				List<SharedActiveItemInfo> FoundSharedItems = CurrentState.SharedActiveItems.FindAll(sai => sai.SharedKey.Contains("_BackMovementDoor_"));
				if(FoundSharedItems != null && FoundSharedItems.Count > 0) {
					foreach (SharedActiveItemInfo SAI in FoundSharedItems) {
						ItemToCheck = CurrentRoom.ActiveItems.Find(ai => ai.Key == SAI.SharedKey);
						if(ItemToCheck != null) {
							ListOfDoors.Add(ItemToCheck);
						}					
					}
				}
			}
			//If no Exit doors found, just move to previous room without Checking states
			if(ListOfDoors.Count > 0) {
				bool bOpenToExit = true;
				foreach(ActiveItemInfo AII in ListOfDoors) {
					string ItemState = GameManager.Instance.StateMng.GetState(AII.Flag);
					if(ItemState != "DoorOpen") {
						bOpenToExit = false;
					}
				}
				if(bOpenToExit) {
					bDontRecordBackMovement = true;
					ShowRoom(BackPlace);
				}	
			} else {
				bDontRecordBackMovement = true;
				ShowRoom(BackPlace);
			}
		}
		
		/// <summary>
		/// The flag stops the opposite place from recording this place as its back step.
		/// </summary>
		protected void MoveOppositeRoom () {
			bDontRecordBackMovement = true;
			ShowRoom(OppositePlace);
		}
		
		/// <summary>
		/// Prefers the runtime back step recorded by ShowRoom; when none exists it falls back to
		/// the configured back place with its door checks.
		/// </summary>
		protected void MovePreviousPathRoom () {
			PlaceInfo CurrentRoom = DeckCfg.Places.Find(pl => pl.StateKey == PlaceKey);
			if(string.IsNullOrEmpty(CurrentRoom.BackPlaceStepRT)) {
				MovePreviousRoom();
			} else {
				ShowRoom(CurrentRoom.BackPlaceStepRT);
			}
			tmpActionList.RemoveAt(0);
			ExecuteNextAction();
		}
		
		/// <summary>
		/// The choice is saved so LoadSavedMusicInfo can restart it on the next LoadGame.
		/// </summary>
		protected void PlayRandomMusic() {
			SaveMusicInfo(true, AudioTypes.RandomMusic, string.Empty);
			AudController.PlayRandomMusic();
			tmpActionList.RemoveAt(0);
			ExecuteNextAction();
		}
		
		protected void PlayPlaceMusic(ActionInfo ActionItem) {
			SaveMusicInfo(true, AudioTypes.PlaceMusic, ActionItem.Value);
			AudController.PlayPlaceMusic(ActionItem.Value);
			tmpActionList.RemoveAt(0);
			ExecuteNextAction();
		}
		
		/// <summary>
		/// Sound effects are not saved, so they are not replayed on load.
		/// </summary>
		protected void PlaySfxMusic(ActionInfo ActionItem) {
			AudController.PlaySfxMusic(ActionItem.Value);
			tmpActionList.RemoveAt(0);
			ExecuteNextAction();
		}
		
		/// <summary>
		/// Saves the no-music marker so a later load keeps silence.
		/// </summary>
		protected void StopMusic() {
			SaveMusicInfo(false, AudioTypes.RandomMusic, string.Empty);
			AudController.StopBackMusic();
			tmpActionList.RemoveAt(0);
			ExecuteNextAction();
		}
		
		/// <summary>
		/// Joins the trimmed values with ":" and stops at the first empty one. Value "Door", Value2
		/// "Open", Value3 empty and Value4 "X" give "Door:Open". Nothing is sent when Value is
		/// empty.
		/// </summary>
		protected void AnalyticsEventRecord(ActionInfo actionItem) {
			string CustomActionValue = string.Empty;
			if(!string.IsNullOrEmpty(actionItem.Value)) {
				CustomActionValue += actionItem.Value.Trim();
				if(!string.IsNullOrEmpty(actionItem.Value2)) {
					CustomActionValue += ":" +actionItem.Value2.Trim();
					if(!string.IsNullOrEmpty(actionItem.Value3)) {
						CustomActionValue += ":" + actionItem.Value3.Trim();
						if(!string.IsNullOrEmpty(actionItem.Value4)) {
							CustomActionValue += ":" + actionItem.Value4.Trim();
						}
					}
				}
			}
			
			if(!string.IsNullOrEmpty(CustomActionValue)) {
				AnalyticsManager.CustomAction(CustomActionValue, "Deck_"+nDeck.ToString(), PlaceKey, ViewStateKey);
			}
			tmpActionList.RemoveAt(0);
			ExecuteNextAction();
		}
		
		/// <summary>
		/// Removes "Deck_" and parses the rest: "Deck_3" and "3" give 3, while "Deck_A" gives 0
		/// because TryParse fails.
		/// </summary>
		private int GetDeckNumber (string DeckName) {
			string DeckToSearch = DeckName.Replace("Deck_", string.Empty);
			int DeckNumber = 0;
			int.TryParse(DeckToSearch, out DeckNumber);
			return DeckNumber;
		}
		
		/// <summary>
		/// Writes the two state keys LoadSavedMusicInfo reads; PlaceMusic also stores the file key.
		/// </summary>
		private void SaveMusicInfo(bool PlayMusic, AudioTypes DefType, string Key) {
			//Save the info of the new music to play
			if(PlayMusic) {
				switch (DefType) {
				case AudioTypes.RandomMusic:
					GameManager.Instance.StateMng.SetState("Music_To_Play", "Random");
					GameManager.Instance.StateMng.SetState("Music_File_Key", "default");
					break;
				case AudioTypes.PlaceMusic:
					GameManager.Instance.StateMng.SetState("Music_To_Play", "Place");
					GameManager.Instance.StateMng.SetState("Music_File_Key", Key);
					break;
				default:
					break;
				}
			} else {
				//Save the info of no music
				GameManager.Instance.StateMng.SetState("Music_To_Play", "_NoMusic_");	//this is a special value
				GameManager.Instance.StateMng.SetState("Music_File_Key", "default");
			}
		}
		
		/// <summary>
		/// Restores music saved by SaveMusicInfo. Any other value, including a never-saved one,
		/// only logs a message and plays nothing.
		/// </summary>
		private void LoadSavedMusicInfo () {
			//Get the info of the last music to play
			string MusicToPlayType = GameManager.Instance.StateMng.GetState("Music_To_Play");
			string MusicFileKey = GameManager.Instance.StateMng.GetState("Music_File_Key");
			switch (MusicToPlayType) {
			case "_NoMusic_":
				//do nothing
				break;
			case "Random":
				AudController.PlayRandomMusic();
				break;
			case "Place":
				AudController.PlayPlaceMusic(MusicFileKey);
				
				break;
			default:
				Debug.Log(string.Format("LoadSavedMusicInfo unsuported option: {0}", MusicToPlayType));
				break;
			}
		}
	}
}
