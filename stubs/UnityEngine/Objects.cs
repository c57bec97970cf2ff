// Stand-in for the Unity engine: objects, components, the transform hierarchy and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Host.Clone(source);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.Awaken(copy);
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}
		/// <summary>
		/// Given a component, this stub queues its whole GameObject for removal, while Unity
		/// destroys only that component and leaves the object and its other components in place.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			Host.destroyQueue.Add(go);
		}
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.kept = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene, kept, destroyed;
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			if (inScene) Host.AddRoot(this);
		}
		/// <summary>Host side: an object kept out of the scene that is only copied.</summary>
		public static GameObject CreatePrefab(string name) { return new GameObject(name, false); }

		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }
		internal bool InScene { get { GameObject root = transform.root.gameObject; return root.inScene && !root.destroyed && !destroyed; } }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (InScene) Host.Message(c, "Awake");
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public static GameObject Find(string name)
		{
			foreach (GameObject root in Host.roots.ToArray())
			{
				GameObject found = Search(root.transform, name);
				if (found != null) return found;
			}
			return null;
		}
		static GameObject Search(Transform t, string name)
		{
			if (t.gameObject.destroyed) return null;
			if (t.gameObject.name == name) return t.gameObject;
			foreach (Transform child in t.children)
			{
				GameObject found = Search(child, name);
				if (found != null) return found;
			}
			return null;
		}
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			if (!InScene) return;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && Host.Message(c, methodName, value)) received = true;
			if (!received) Console.Error.WriteLine("SendMessage " + methodName + " has no receiver on " + name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponentInChildren(Type type) { return Depth(transform, type); }
		static Component Depth(Transform t, Type type)
		{
			Component c = t.gameObject.GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in t.children)
				if ((c = Depth(child, type)) != null) return c;
			return null;
		}
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Host.Routine r = new Host.Routine { owner = this, iterator = routine };
			if (Host.Advance(r)) Host.routines.Add(r);
			return new Coroutine();
		}
	}

	/// <summary>Position and rotation, kept local to the parent; a child's world pose follows its parent's.</summary>
	public class Transform : Component
	{
		Vector3 local;
		Quaternion localRot = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				else Host.roots.Remove(gameObject);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				else Host.AddRoot(gameObject);
				position = p;
				rotation = r;
			}
		}
		internal void Adopt(Transform child) { child.parentTransform = this; children.Add(child); }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 position
		{
			get { return parentTransform == null ? local : parentTransform.position + parentTransform.rotation * local; }
			set { local = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == part && !c.gameObject.destroyed);
				if (t == null) return null;
			}
			return t;
		}
		public void LookAt(Vector3 target)
		{
			Vector3 dir = target - position;
			if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir, Vector3.up);
		}
		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}
	}
}
