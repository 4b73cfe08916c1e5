// Stand-in for the Unity engine's immediate-mode GUI: each OnGUI pass records what it draws for the
// host to show; a button returns true in the pass after the host clicks its label, and a text field
// returns what the host typed into it.
namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		/// <summary>Calls the window function at once.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Host.gui.Add("window: " + text);
			func(id);
			return clientRect;
		}

		public static bool Button(Rect position, string text)
		{
			Host.gui.Add("button: " + text);
			if (Host.guiClick != text) return false;
			Host.guiClick = null;
			return true;
		}
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUILayout
	{
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text)
		{
			return GUI.Window(id, screenRect, func, text);
		}

		public static void Label(string text) { Host.gui.Add("label: " + text); }
		public static void Space(float pixels) { }

		public static string TextField(string text)
		{
			if (Host.typed != null)
			{
				text = Host.typed;
				Host.typed = null;
			}
			Host.gui.Add("field: " + text);
			return text;
		}

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(new Rect(), text); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
