/*
 * Adds a code-entry window to the object tagged SpaceShip. It attaches press and release messages
 * to that object. Holding it for between two and three seconds, then releasing, moves the object's
 * parent out of view and shows a window with the device ID and a text field. A 20-digit random
 * device ID is created once and kept in PlayerPrefs. Pressing OK stores the entered number under
 * UserIDDetection and quits.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class SpaceDetection : MonoBehaviour {
	UISpriteAnimation[] animations;
	bool bInTime = false;
	GameObject go;

	bool bShowMenu = false;
	string DeviceID;

	void Start () {
		go = GameObject.FindGameObjectWithTag("SpaceShip");
		UIButtonMessage Message = go.AddComponent<UIButtonMessage>();
		Message.target = gameObject;
		Message.trigger = UIButtonMessage.Trigger.OnPress;
		Message.functionName = "Selected";
		
		UIButtonMessage DeMessage = go.AddComponent<UIButtonMessage>();
		DeMessage.target = gameObject;
		DeMessage.trigger = UIButtonMessage.Trigger.OnRelease;
		DeMessage.functionName = "Deselected";

		animations = go.GetComponentsInChildren<UISpriteAnimation>();

		if (PlayerPrefs.HasKey("DeviceID"))
		{
			DeviceID = PlayerPrefs.GetString("DeviceID");	
		}
		else
		{
			StringBuilder sBuilder = new StringBuilder();
			// Random.Range with int arguments excludes the upper bound, so each digit is 1 to 9
			// and the ID has no zero digit.
			for (int i = 0; i < 20; i ++) 
			{
				int RandomValue = Random.Range(1, 10);
				sBuilder.Append(RandomValue);
			}
			Debug.LogWarning(sBuilder);
			DeviceID = sBuilder.ToString();
			PlayerPrefs.SetString("DeviceID", DeviceID);
		}
	}

	void Selected()
	{
		// Each new press restarts the timer. Releasing before two seconds, or after three, leaves
		// bInTime false and does nothing.
		StopAllCoroutines();
		bInTime = false;
		StartCoroutine(SelectectionStarted());
	}

	IEnumerator SelectectionStarted()
	{
		// The sprite animations pause during the one-second window in which a release counts, as a
		// visible cue.
		yield return new WaitForSeconds(2f);
		bInTime = true;

		foreach (UISpriteAnimation UIS in animations) {
			UIS.enabled = false;
		}

		yield return new WaitForSeconds(1f);

		foreach (UISpriteAnimation UIS in animations) {
			UIS.enabled = true;
		}
		bInTime = false;
	}

	void Deselected()
	{
		if (bInTime)
		{
			go.transform.parent.transform.position = Vector3.down * 10000;
			bShowMenu = true;
		}
	}

	void OnGUI()
	{
		if (bShowMenu)
		{
			float wx = Screen.width * 0.8f;
			float hx = Screen.height * 0.6f;
			float stX = (Screen.width - wx) / 2;
			float stY = (Screen.height - hx) / 2 + 20;
			GUI.Window(0, new Rect(stX, stY, wx, hx), WindowView, "Enter Code");
		}
	}

	string cTextEntered = string.Empty;
	void WindowView(int WinID)
	{
		GUILayout.Label(string.Format("Device ID: {0}", DeviceID));
		GUILayout.Space(10);
		GUILayout.Label("New Code");
		cTextEntered = GUILayout.TextField(cTextEntered);
		GUILayout.Space(20);
		if (GUILayout.Button("OK", GUILayout.Height(50)))
		{
			int intValue = 0;
			// Text that is not a whole number is stored as 0.
			int.TryParse(cTextEntered, out intValue);

			PlayerPrefs.SetInt("UserIDDetection", intValue);
			Application.Quit();
		}
	}
}
