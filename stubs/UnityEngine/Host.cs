// Stand-in for the Unity engine's player loop: the loaded scene, scenes registered by the host,
// frames, messages sent by name, coroutines, and what OnGUI drew. The host (stubs/Player) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static bool building;
		internal static string pendingLevel;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static List<string> gui = new List<string>();
		internal static string guiClick;
		internal static string typed;

		public static int FrameCount { get; private set; }
		public static bool QuitRequested { get; set; }
		/// <summary>What the last frame's OnGUI drew: window titles, labels, fields and buttons.</summary>
		public static List<string> Gui { get; private set; } = new List<string>();
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void PressKey(KeyCode key) { keys.Add(key); }
		public static void ClickGui(string label) { guiClick = label; }
		public static void Type(string text) { typed = text; }

		/// <summary>Unloads the scene and builds the one registered under that name.</summary>
		public static void LoadLevel(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError(string.Format("Level '{0}' couldn't be loaded because it has not been registered.", name));
				return;
			}
			foreach (GameObject g in objects.FindAll(o => o.transform.parentTransform is null)) DestroyObject(g);
			objects.Clear();
			coroutines.Clear();
			Application.loadedLevelName = name;
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (GameObject g in objects.ToArray()) if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Awaken(c);
		}

		/// <summary>
		/// One frame: Start, the host's input, Update, the engine's own updates, the coroutines that
		/// are due, OnGUI, then the frame's Destroy calls and a level load asked for in it.
		/// </summary>
		public static void Frame(Action input = null)
		{
			FrameCount++;
			foreach (MonoBehaviour b in Live()) if (!b.started && Alive(b)) { b.started = true; Call(b, "Start", null, false); }
			input?.Invoke();
			foreach (MonoBehaviour b in Live()) if (b.started && Alive(b)) Call(b, "Update", null, false);
			foreach (GameObject g in objects.ToArray())
			{
				if (g && g.activeInHierarchy) foreach (Component c in g.components.ToArray()) if (!(c is Behaviour b) || b.enabled) c.EngineUpdate();
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && FrameCount >= co.resumeFrame && Time.time >= co.resumeTime - 0.0001f) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
			gui = new List<string>();
			// OnGUI runs once per frame in this stub, after the coroutines, while Unity calls it
			// several times per frame, once for each GUI event such as layout and repaint.
			foreach (MonoBehaviour b in Live()) if (b.started && Alive(b)) Call(b, "OnGUI", null, false);
			Gui = gui;
			guiClick = null;
			keys.Clear();
			foreach (Object o in destroyQueue.ToArray()) Object.DestroyImmediate(o);
			destroyQueue.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		static List<MonoBehaviour> Live()
		{
			var live = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
			{
				foreach (Component c in g.components) if (c is MonoBehaviour b) live.Add(b);
			}
			return live;
		}

		static bool Alive(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		internal static List<GameObject> Tree(GameObject root)
		{
			var tree = new List<GameObject> { root };
			for (int i = 0; i < tree.Count; i++) foreach (Transform child in tree[i].transform.children) tree.Add(child.gameObject);
			return tree;
		}

		internal static void Attach(Transform child, Transform parent)
		{
			if (!(child.parentTransform is null)) child.parentTransform.children.Remove(child);
			child.parentTransform = parent;
			if (!(parent is null)) parent.children.Add(child);
		}

		/// <summary>Awake and OnEnable, or OnDisable, for the objects whose activeInHierarchy changed.</summary>
		internal static void Activated(List<GameObject> tree, bool[] before)
		{
			if (building) return;
			for (int i = 0; i < tree.Count; i++)
			{
				bool was = before != null && before[i], now = tree[i].activeInHierarchy;
				if (was == now) continue;
				foreach (Component c in tree[i].components.ToArray())
				{
					if (now) Awaken(c);
					else if (c is Behaviour b && b.enabled) Enable(b, false);
				}
				if (!now) foreach (Coroutine co in coroutines) if (co.owner.go == tree[i]) co.done = true;
			}
		}

		internal static void Awaken(Component c)
		{
			if (building) return;
			if (c is MonoBehaviour m && !m.awoken)
			{
				m.awoken = true;
				Call(m, "Awake", null, false);
			}
			if (c is Behaviour b && b.enabled && c) Enable(b, true);
		}

		internal static void Enable(Behaviour b, bool on)
		{
			if (b is MonoBehaviour m) Call(m, on ? "OnEnable" : "OnDisable", null, false);
			else if (on) b.EngineEnabled();
		}

		internal static void DestroyObject(GameObject root)
		{
			if (!root) return;
			List<GameObject> tree = Tree(root);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components.ToArray()) if (c) RemoveComponent(c);
				g.destroyed = true;
			}
			Attach(root.transform, null);
			objects.RemoveAll(g => g.destroyed);
		}

		internal static void RemoveComponent(Component c)
		{
			if (c is MonoBehaviour m && m.awoken)
			{
				if (m.enabled && m.gameObject.activeInHierarchy) Call(m, "OnDisable", null, false);
				Call(m, "OnDestroy", null, false);
			}
			foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, c)) co.done = true;
			c.destroyed = true;
			if (!(c is Transform)) c.go.components.Remove(c);
		}

		internal static void Send(List<GameObject> targets, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in targets)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour b) received |= Call(b, name, value, true);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError(string.Format("SendMessage {0} has no receiver!", name));
			}
		}

		/// <summary>
		/// Calls the method of that name, of any access, with the argument when it takes one. An
		/// exception is logged as an error and the frame goes on. False when there is no such method.
		/// </summary>
		internal static bool Call(MonoBehaviour b, string name, object value, bool hasValue)
		{
			Type type = b.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (mi.Name == name && mi.GetParameters().Length <= 1) list.Add(mi);
					}
				}
				methods[(type, name)] = found = list.ToArray();
			}
			MethodInfo one = Array.Find(found, mi => mi.GetParameters().Length == 1 && hasValue
				&& (value == null ? !mi.GetParameters()[0].ParameterType.IsValueType : mi.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
			MethodInfo none = Array.Find(found, mi => mi.GetParameters().Length == 0);
			if (one == null && none == null) return false;
			try
			{
				object result = one != null ? one.Invoke(b, new[] { value }) : none.Invoke(b, null);
				if (result is IEnumerator routine) b.StartCoroutine(routine);
			}
			catch (TargetInvocationException ex)
			{
				LogException(ex.InnerException);
			}
			return true;
		}

		internal static void LogException(Exception ex)
		{
			string[] trace = (ex.StackTrace ?? string.Empty).Split('\n');
			Debug.LogError(string.Format("{0}: {1} {2}", ex.GetType().Name, ex.Message, trace[0].Trim()));
		}

		/// <summary>Runs the coroutine to its next yield and reads when it wants to go on.</summary>
		internal static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch (Exception ex)
			{
				co.done = true;
				LogException(ex);
				return;
			}
			object current = co.routine.Current;
			co.resumeFrame = FrameCount + 1;
			// In this stub any yield other than WaitForSeconds, WaitForFixedUpdate or another
			// Coroutine among them, resumes on the next frame. Unity resumes WaitForFixedUpdate
			// after the physics step and waits for a yielded Coroutine to finish.
			co.resumeTime = current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int resumeFrame;
		internal float resumeTime;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
