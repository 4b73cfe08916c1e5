/*
 * Shows a centred 350 by 250 OnGUI window with a title, text and an OK button. ShowNewWindow
 * creates a GameObject with a screen-sized BoxCollider and this component, then passes it the
 * strings. OK destroys that object, which closes the window.
 */
using UnityEngine;

public class ShowPopUpMessage : MonoBehaviour {

	private string Text2Show;
	private string Title2Show;
	
	int width = 350;
	int height = 250;
	// Use this for initialization
	
	void Start ()
	{
		
	}
	
	
	public static void ShowNewWindow(string Title, string Text)
	{
		GameObject go = new GameObject("PopUpMessage1");
		BoxCollider collider = go.AddComponent<BoxCollider>();
		collider.size = 
			new Vector3(Screen.width,Screen.height,1f);
		ShowPopUpMessage cwin = go.AddComponent<ShowPopUpMessage>();
		cwin.GetNewWindow(Title,Text);
	}
	
	public void GetNewWindow(string Title, string Text)
	{
		Title2Show = Title;
		Text2Show = Text;
	}
	
	void OnGUI()
	{
		int w =Screen.width/2-width/2;
		int h =Screen.height/2-height/2;
		GUILayout.Window (0, new Rect (w,h,width, height), ShowWindow, Title2Show);
		
	}
	
	
	void ShowWindow( int ID  )
	{
		int offset = 30;
		int buttonHeight = 50;
		GUILayout.Label(Text2Show);
		
		// The button sits 30 pixels from the sides and the bottom: x 30, y 170, width 290, height
		// 50.
		if( GUI.Button( new Rect (offset,height-offset-buttonHeight,width-2*offset,buttonHeight), "OK" ))
		{
			Destroy(gameObject);
		}
		
	}
}
