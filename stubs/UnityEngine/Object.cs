// Stand-in for Unity (not Unity itself): objects, components and the scene they live in.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		// A destroyed object, or a component that no object holds, compares equal to null, as in Unity.
		internal virtual bool Alive() { return true; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || !a.Alive();
			bool bNull = (object)b == null || !b.Alive();
			if (aNull || bNull) {
				return aNull == bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Copies the whole tree with each component's fields; arrays and materials are copied, not shared.
		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied: a component passed here fails the cast, whereas
			// Unity clones that component's whole object and returns the matching component.
			GameObject source = (GameObject)original;
			GameObject copy = Copy(source);
			copy.name = source.name + "(Clone)";
			copy.transform.position = source.transform.position;
			return copy;
		}

		static GameObject Copy(GameObject source)
		{
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.active = source.active;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component c in source.components) {
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				for (System.Type t = clone.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue(clone) is System.Array a) {
							f.SetValue(clone, a.Clone());
						}
					}
				}
				if (clone is MonoBehaviour) {
					((MonoBehaviour)clone).started = false;
				}
				if (clone is Renderer) {
					Material[] materials = ((Renderer)clone).materials;
					for (int i = 0; i < materials.Length; i++) {
						materials[i] = new Material(materials[i]);
					}
				}
				copy.components.Add(clone);
			}
			foreach (Transform child in source.transform) {
				GameObject childCopy = Copy(child.gameObject);
				Vector3 local = childCopy.transform.localPosition;
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = local;
			}
			return copy;
		}

		// Takes the object and its children out of the scene at the end of the frame.
		public static void Destroy(Object obj)
		{
			// A component passed here is ignored, whereas Unity's Destroy removes just that
			// component.
			if (obj is GameObject && obj != null) {
				Engine.toDestroy.Add((GameObject)obj);
			}
		}

		/// <summary>
		/// Empty here; in Unity the object survives loading a new scene in place of the current
		/// one.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
		}
	}

	public sealed class GameObject : Object
	{
		public string name;
		public int layer;
		public bool active = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		internal bool inScene = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Engine.scene.Add(this);
		}

		internal override bool Alive() { return !destroyed; }

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) { active = value; }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// A destroyed object's components can't be had: Unity throws, and so does this.
		public T GetComponent<T>() where T : Component
		{
			if (destroyed) {
				throw new System.NullReferenceException("The object " + name + " has been destroyed.");
			}
			foreach (Component c in components) {
				if (c is T) {
					return (T)c;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// Active scene objects only.
		public static GameObject Find(string name)
		{
			// Matches the whole name only; Unity's GameObject.Find also takes a slash-separated
			// path.
			foreach (GameObject go in Engine.scene) {
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		internal override bool Alive() { return (object)gameObject != null && gameObject.Alive(); }

		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.GetComponent<Renderer>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message)
		{
			// Goes to standard error here, where Unity logs it to its console.
			System.Console.Error.WriteLine(message);
		}
	}

	// Parents move their children; rotation and scale stay each object's own.
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
				position = world;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform Find(string name)
		{
			// Direct children by exact name only; Unity's Transform.Find also follows a
			// slash-separated path.
			foreach (Transform child in children) {
				if (child.gameObject.name == name) {
					return child;
				}
			}
			return null;
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 eulerAngles { set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }

		public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position); }

		public void Rotate(float x, float y, float z) { rotation = rotation * Quaternion.Euler(x, y, z); }
	}
}
