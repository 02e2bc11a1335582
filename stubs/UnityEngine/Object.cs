// Stand-in for the Unity engine (not the engine itself): objects, components and transforms, with
// only the members that the game's scripts, the example and the tests call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Copies the original's GameObject with its components and returns the copy's match.
		/// </summary>
		public static Object Instantiate (Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)");
			copy.transform.localPosition = source.transform.localPosition;
			Object match = copy;
			foreach (Component c in source.components) {
				Component clone = c is Transform ? copy.transform : copy.Add((Component)c.MemberwiseClone());
				if (c == original) {
					match = clone;
				}
			}
			return match;
		}

		/// <summary>
		/// The object goes, with its children, at the end of the frame.
		/// </summary>
		public static void Destroy (Object obj) {
			Engine.destroyed.Add((GameObject)obj);
		}

		public static Object FindObjectOfType (Type type) {
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType (Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.objects) {
				found.AddRange(g.components.FindAll(type.IsInstanceOfType));
			}
			return found.ToArray();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject (string name) {
			this.name = name;
			transform = (Transform)Add(new Transform());
			Engine.objects.Add(this);
		}

		internal Component Add (Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		/// <summary>
		/// Awake runs at once, as when the engine loads the component.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			T c = (T)Add(new T());
			(c as MonoBehaviour)?.Call("Awake");
			return c;
		}

		public T GetComponent<T> () where T : Component {
			return (T)components.Find(c => c is T);
		}

		internal void Remove () {
			Engine.objects.Remove(this);
			transform.parent = null;
			while (transform.childCount > 0) {
				transform.GetChild(0).gameObject.Remove();
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		/// <summary>
		/// The engine calls Awake, Start and Update by name, private or not.
		/// </summary>
		internal void Call (string method) {
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) {
				m.Invoke(this, null);
			}
		}
	}

	public class Transform : Component {
		Transform _parent;
		List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 position { get { return _parent == null ? localPosition : _parent.position + localPosition; } }
		public int childCount { get { return children.Count; } }

		/// <summary>
		/// Children stay in the order they were given this parent; the local position is kept.
		/// </summary>
		public Transform parent {
			get { return _parent; }
			set {
				_parent?.children.Remove(this);
				_parent = value;
				_parent?.children.Add(this);
			}
		}

		public Transform GetChild (int index) {
			return children[index];
		}
	}
}
