/*
 * Drives the game's visuals: a full-screen video player, a background image, and a layer of item
 * sprites spawned from a prefab under Items. It also zooms a menu camera between orthographic
 * sizes 0.6 and 1. At start it waits one fixed update, clears leftover items and starts a new game
 * through GameManager. Video playback and the menu zoom report completion through one shared
 * callback field. Update polls the video for that, while the zoom coroutine calls it itself.
 */
using UnityEngine;
using System.Collections;
using System;
using Archangel.Managers;

public class ViewController : MonoBehaviour {

	public Camera GameMenuCamera;
	public MobileVideoLoader VideoCamera;
	public GameObject VideoViewer;
	public GameObject SceneViewer;
	public UITexture Background;

	public Transform Items;
	public GameObject ItemPrefab;
	public bool isEditor = false;

	public bool LoadSavedGame = false;

	// Use this for initialization
	void  Start () {
		StartCoroutine(StartGame());

	}

	IEnumerator StartGame() {
		//wait till finished loading
		yield return new WaitForFixedUpdate();
		RemovePreviousItems ();
		//start game
		GameManager.Instance.StartNewGame();
	}
	
	
	private bool bCheckPlaying = false;
	/// <summary>
	/// Shared by PlayVideo and ShowGameMenu, so starting either replaces any callback the other was
	/// still waiting to call.
	/// </summary>
	private Action AnimationCompletedCallback;
	// Update is called once per frame
	void Update () {
		if (bCheckPlaying && !VideoCamera.isPlaying) {
			// The flag is cleared before the callback runs, so the callback may call PlayVideo
			// again and re-arm polling without being fired twice.
			bCheckPlaying = false;
			//call the next item, when done
			if (AnimationCompletedCallback != null) {
				AnimationCompletedCallback ();
			}
		}
	}

	public void ShowVideo() {
		VideoCamera.ShowVideo (true);
	}
	
	public void ShowScene() {
		VideoCamera.ShowVideo (false);
	}

	public void PlayVideo(string Movie, Action MovieCompletedCallback) {
		AnimationCompletedCallback = MovieCompletedCallback;
		//display as full screen
		ShowVideo ();
		VideoCamera.PlayVideo(Movie);
		//start checking for done
		bCheckPlaying = true;
	}

	public void ShowBackground(string ImagePath) {
		Background.mainTexture = Resources.Load(ImagePath) as Texture;
		Background.transform.localPosition = Background.transform.localPosition; 

		ShowScene ();
		RemovePreviousItems ();
	}

	public void RemovePreviousItems() {
		// Backwards, so an immediate destroy does not shift the children still to visit.
		for (int i = Items.childCount - 1; i >= 0; i--) {
			Transform child = Items.GetChild(i);
			// Destroy is deferred to the end of the frame, so editor-time clearing uses the
			// immediate form.
			if (isEditor) {
				GameObject.DestroyImmediate(child.gameObject);
			} else {
				GameObject.Destroy(child.gameObject);
			}
		}
		//clean up memory
		Resources.UnloadUnusedAssets();
	}

	public GameObject ShowItem(string ImagePath, Vector3 Position, 
	                           Vector3 Size, bool UseTriggers, string ItemKey) {
		// Same as the full overload with ShowRegion false.
		return ShowItem(ImagePath, Position, Size, UseTriggers, ItemKey, false);
	}

	public GameObject ShowItem(string ImagePath, Vector3 Position, 
	                           Vector3 Size, bool UseTriggers, string ItemKey, bool ShowRegion) {
		//instantiate item
		GameObject newItem = (GameObject)Instantiate (ItemPrefab, Position, Quaternion.identity);
		
		if (newItem != null) {
			//set parent
			newItem.transform.parent = Items;
			newItem.transform.localPosition = Position;
			//set texture from resource manager
			UITexture texture = newItem.GetComponent<UITexture> ();
			//always show the seleced regions
			if (ShowRegion  || (!string.IsNullOrEmpty(ImagePath))) {
				texture.enabled = true;
				texture.mainTexture = Resources.Load(ImagePath) as Texture;
				if (ShowRegion) {
					Color Fill = Color.grey; 
					if (string.IsNullOrEmpty(ImagePath)) {
						Fill.a = 0.5f;
					}
					texture.color = Fill;
				}
			} else {
				texture.enabled = false;
			}

			// With the collider off, the item is display-only and gets no clicks.
			if (UseTriggers == false) {
				//show only does not processes clicks
				newItem.collider.enabled = false;
			}
			// The prefab must carry an ItemClickedBehavior, which receives the key.
			ItemClickedBehavior clicked = newItem.GetComponent<ItemClickedBehavior>();
			clicked.Key = ItemKey;

			//apply size
			newItem.transform.localScale = Size;
		}
		return newItem;
	}

	/// <summary>
	/// Jumps straight to the end sizes that AnimateScaleCamera steps between.
	/// </summary>
	public void ActivateGameMenu(bool bActivate) {
		if (bActivate) {
			GameMenuCamera.orthographicSize = 1f;
		} else {
			GameMenuCamera.orthographicSize = 0.6f;
		}
	}

	public void ShowGameMenu(bool bShow, Action ShowMenuCompletedCallback) {
		if (GameMenuCamera != null) {
			AnimationCompletedCallback = ShowMenuCompletedCallback;

			if (bShow) {
				StartCoroutine(AnimateScaleCamera(0.6f, 1f));
			} else {
				StartCoroutine(AnimateScaleCamera(1f, 0.6f));
			}
		}
	}

	IEnumerator AnimateScaleCamera(float FromSize, float ToSize) {
		yield return new WaitForSeconds (0.1f);
		//calc steps
		int nSteps = 8;

		float Value = FromSize;
		// From 0.6 to 1 each step adds 0.05, so eight steps end at 1. The whole animation takes
		// about 0.9 seconds.
		float Factor = (ToSize - FromSize) / nSteps;
		for (int i=0; i<nSteps; i++) {
			Value += Factor;
			GameMenuCamera.orthographicSize = Value;
			yield return new WaitForSeconds (0.1f);
		}
		//call back when animation is completed
		if (AnimationCompletedCallback != null) {
			AnimationCompletedCallback ();
		}
	}
}
