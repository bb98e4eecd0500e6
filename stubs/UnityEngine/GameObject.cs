// Stand-in for UnityEngine.GameObject (not Unity itself): name, tag, layer, active flag, components,
// Find by name or "A/B/C" path, tag lookups, SendMessage. Objects made with new are in the scene at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, inScene;
		bool active = true;
		/// <summary>
		/// tag is a plain field here, so any string is stored as given, unlike Unity, which throws
		/// when a tag that is not defined in the Tag Manager is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] types) : this(name, true)
		{
			foreach (Type t in types) AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			AddComponentRaw(typeof(Transform));
			if (register) Register();
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return inScene && !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal Component AddComponentRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			if (c is MonoBehaviour) JsonUtility.Prepare(c);
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = AddComponentRaw(type);
			if (activeInHierarchy) EngineHost.Wake(c);
			return c;
		}

		// Puts this object and its children into the scene, waking what is active.
		internal void Register()
		{
			foreach (GameObject go in Tree()) if (!go.inScene) { go.inScene = true; EngineHost.Objects.Add(go); }
			foreach (GameObject go in Tree()) if (go.activeInHierarchy) foreach (Component c in go.components.ToArray()) EngineHost.Wake(c);
		}

		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject go in child.gameObject.Tree()) yield return go;
		}

		internal GameObject CopyTree(Dictionary<object, object> map)
		{
			var copy = new GameObject(name, false) { tag = tag, layer = layer, active = active };
			map[this] = copy;
			map[transform] = copy.transform;
			transform.CopyTo(copy.transform);
			foreach (Component c in components.Skip(1))
			{
				Component cc = c.CloneFor(copy);
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform.children)
				child.gameObject.CopyTree(map).transform.SetParent(copy.transform, false);
			return copy;
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if (was == now) return;
			foreach (GameObject go in Tree().ToArray())
			{
				if (now ? !go.activeInHierarchy : !go.ActiveBelow(this)) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (now) EngineHost.Wake(c);
					else EngineHost.Sleep(c, true);
				}
			}
		}

		bool ActiveBelow(GameObject top)
		{
			for (GameObject g = this; g != top; g = g.transform.parent.gameObject)
				if (!g.active) return false;
			return true;
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			foreach (GameObject go in Tree().ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (go.activeInHierarchy) EngineHost.Sleep(c, true);
					if (c is MonoBehaviour && c.awoken) EngineHost.Send(c, "OnDestroy", null);
					c.destroyed = true;
				}
				go.destroyed = true;
				EngineHost.Objects.Remove(go);
			}
			if (transform.parent != null) transform.parent.children.Remove(transform);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Tree().Where(go => includeInactive || go.activeInHierarchy || !go.inScene).SelectMany(go => go.GetComponents<T>()).ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) received |= EngineHost.Send(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in EngineHost.Objects.Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy).ToArray())
				{
					Transform t = root.transform.Find(parts[1]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return EngineHost.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws for an
		/// undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return EngineHost.Objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		/// <summary>
		/// An undefined tag gives an empty array here, whereas Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.Objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}
}
