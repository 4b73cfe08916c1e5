// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): what the game's scripts use of it, run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal string objectName;
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Removes the object at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (obj) Host.destroyQueue.Add(obj); }

		public static void DestroyImmediate(Object obj)
		{
			if (obj is GameObject go) Host.DestroyObject(go);
			else if (obj is Component c && c) Host.RemoveComponent(c);
		}

		/// <summary>
		/// The rotation argument is ignored in this stub, while Unity sets the copy's rotation to
		/// it.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			((copy as GameObject) ?? ((Component)copy).gameObject).transform.position = position;
			return copy;
		}

		/// <summary>
		/// Deep copy of the GameObject and its children: every component's fields are copied, and
		/// references into the original are rewired to the copy. The copy is a root of the scene.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (original as GameObject) ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Clone(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			}
			Host.Activated(Host.Tree(copy), null);
			return map[original];
		}

		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			copy.activeSelf = source.activeSelf;
			copy.tag = source.tag;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			if (parent != null) Host.Attach(copy.transform, parent);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.go = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children) Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Every field not marked NonSerialized is copied here, private ones included.
					// Unity copies only serialized fields, so in its copy private fields without
					// SerializeField start at their defaults.
					if (f.IsNotSerialized) continue;
					object value = f.GetValue(from);
					if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
					f.SetValue(to, value);
				}
			}
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			Host.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parentTransform is null || transform.parentTransform.gameObject.activeInHierarchy); }
		}
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value)
		{
			if (value == activeSelf) return;
			List<GameObject> tree = Host.Tree(this);
			bool[] before = tree.ConvertAll(g => g.activeInHierarchy).ToArray();
			activeSelf = value;
			Host.Activated(tree, before);
		}

		public T AddComponent<T>() where T : Component
		{
			var c = (T)Activator.CreateInstance(typeof(T), true);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy) Host.Awaken(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (GameObject g in Host.Tree(this)) if (g.activeInHierarchy && g.GetComponent<T>() is T t) return t;
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			var found = new List<T>();
			foreach (GameObject g in Host.Tree(this))
			{
				if (includeInactive || g.activeInHierarchy) foreach (Component c in g.components) if (c is T t) found.Add(t);
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Host.Send(new List<GameObject> { this }, methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Host.Send(Host.Tree(this), methodName, value, options);
		}

		/// <summary>Active objects only.</summary>
		public static GameObject Find(string name)
		{
			// Only an exact name matches in this stub, while Unity's Find also takes a path with
			// '/' and walks the hierarchy along it.
			return Host.objects.Find(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that was never defined gives null in this stub, while Unity throws for an
			// undefined tag.
			return Host.objects.Find(g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public Renderer renderer { get { return go.renderer; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }

		/// <summary>Called by the engine each frame on components of active objects.</summary>
		internal virtual void EngineUpdate() { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled) return;
				isEnabled = value;
				if (go != null && go.activeInHierarchy && (!(this is MonoBehaviour m) || m.awoken)) Host.Enable(this, value);
			}
		}

		/// <summary>The engine's own behaviours hear OnEnable here.</summary>
		internal virtual void EngineEnabled() { }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError(string.Format("Coroutine couldn't be started because the game object '{0}' is inactive!", name));
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(co);
			Host.Step(co);
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Host.coroutines) if (co.owner == (object)this) co.done = true;
		}
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		/// <summary>The parent's position plus localPosition.</summary>
		public Vector3 position
		{
			// World position in this stub is only the sum of local positions, while Unity also
			// applies each parent's rotation and scale.
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		/// <summary>Setting it keeps the world position, and may activate or deactivate the object.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				List<GameObject> tree = Host.Tree(gameObject);
				bool[] before = tree.ConvertAll(g => g.activeInHierarchy).ToArray();
				Host.Attach(this, value);
				position = world;
				Host.Activated(tree, before);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>By index, as the engine's: a child removed on the way shifts the ones after it.</summary>
		public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }
	}
}
