// Stand-in for the Unity engine: the player loop. The host (example/ and tests/) builds scenes, feeds input,
// steps frames and reads back what a frame drew, which sounds played and whether the player quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator iterator;
			public int frame;
			public double wake;
		}

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
		internal static List<string> drawn = new List<string>();
		static List<string> lastDrawn = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
		internal static Vector2? click;
		internal static string levelToLoad;
		internal static bool quit;
		internal static double time;
		internal static int frame;

		/// <summary>Every sound played since the last Reset, by clip name.</summary>
		public static readonly List<string> sounds = new List<string>();
		/// <summary>Where a played sound is written ("sound NAME").</summary>
		public static TextWriter Out = Console.Out;
		public static bool QuitCalled { get { return quit; } }
		internal static float deltaTime { get { return Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60; } }

		/// <summary>Empties the scene and the player's state, as at a new launch of the player.</summary>
		public static void Reset()
		{
			roots.Clear(); routines.Clear(); destroyQueue.Clear(); drawn.Clear(); lastDrawn.Clear(); sounds.Clear(); scenes.Clear(); touching.Clear();
			GUI.groups.Clear();
			click = null; levelToLoad = null; quit = false; time = 0; frame = 0;
			Input.touches = new Touch[0]; Input.acceleration = Vector3.zero; Input.mousePosition = Vector3.zero; Input.SetButton(false, false);
			Application.targetFrameRate = 0;
			Random.rng = new System.Random(1);
			PlayerPrefs.Forget();
		}

		/// <summary>Registers the code that builds the scene that Application.LoadLevel(name) loads.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		internal static void AddRoot(GameObject go) { go.inScene = true; if (!roots.Contains(go)) roots.Add(go); }

		/// <summary>One frame: Start, triggers, Update, coroutines, animation events, LateUpdate, OnGUI, then the end of the frame.</summary>
		public static void Step(Vector2? guiClick = null)
		{
			click = guiClick;
			frame++;
			time += deltaTime;
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started) { mb.started = true; Message(mb, "Start"); }
			Triggers();
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started) Message(mb, "Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.iterator == null) continue;
				if (r.owner.gameObject.destroyed) r.iterator = null;
				else if (frame > r.frame && time >= r.wake - 1e-6 && !Advance(r)) r.iterator = null;
			}
			routines.RemoveAll(r => r.iterator == null);
			foreach (Component c in Components()) if (c is Animation) ((Animation)c).Step();
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started) Message(mb, "LateUpdate");
			drawn = new List<string>();
			GUI.groups.Clear();
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started) Message(mb, "OnGUI");
			lastDrawn = drawn;
			EndOfFrame();
			click = null;
		}

		static void EndOfFrame()
		{
			foreach (GameObject go in destroyQueue.ToArray()) Kill(go);
			destroyQueue.Clear();
			if (levelToLoad == null) return;
			string name = levelToLoad;
			levelToLoad = null;
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Console.Error.WriteLine("Level '" + name + "' couldn't be loaded: no scene is registered under that name"); return; }
			foreach (GameObject root in roots.ToArray()) if (!root.kept) Kill(root);
			build();
		}

		static void Kill(GameObject go)
		{
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			else roots.Remove(go);
			Mark(go.transform);
		}
		static void Mark(Transform t) { t.gameObject.destroyed = true; foreach (Transform c in t.children) Mark(c); }

		/// <summary>Runs a coroutine up to its next yield; false once it has ended.</summary>
		internal static bool Advance(Routine r)
		{
			try
			{
				if (!r.iterator.MoveNext()) return false;
			}
			catch (Exception e) { Console.Error.WriteLine(e); return false; }
			WaitForSeconds wait = r.iterator.Current as WaitForSeconds;
			r.frame = frame;
			r.wake = time + (wait == null ? 0 : wait.seconds);
			return true;
		}

		/// <summary>Calls the method of that name on the component, with the value when it takes one.</summary>
		internal static bool Message(Component c, string name, object value = null)
		{
			MethodInfo m = Receiver(c.GetType(), name);
			if (m == null) return false;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value }); }
			catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
			return true;
		}

		/// <summary>The method of that name (public or not, with at most one parameter) on the type or its bases, looked up once.</summary>
		static MethodInfo Receiver(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
				methods[key] = m;
			}
			return m;
		}

		static void Walk(Transform t, List<Component> into)
		{
			into.AddRange(t.gameObject.components);
			foreach (Transform c in t.children) Walk(c, into);
		}
		internal static List<Component> Components()
		{
			List<Component> all = new List<Component>();
			foreach (GameObject root in roots.ToArray()) Walk(root.transform, all);
			return all;
		}
		/// <summary>Host side: every component of this type in the scene.</summary>
		public static List<T> All<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in Components()) if (c is T) list.Add((T)c);
			return list;
		}
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in Components()) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}
		internal static List<BoxCollider> Colliders()
		{
			List<BoxCollider> list = new List<BoxCollider>();
			foreach (Component c in Components()) if (c is BoxCollider && ((BoxCollider)c).enabled) list.Add((BoxCollider)c);
			return list;
		}

		/// <summary>Sends OnTriggerEnter once to an object whose collider begins to overlap another.</summary>
		static void Triggers()
		{
			List<BoxCollider> boxes = Colliders();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (BoxCollider r in boxes)
			{
				bool receives = false;
				foreach (Component c in r.gameObject.components)
					if (c is MonoBehaviour && Receiver(c.GetType(), "OnTriggerEnter") != null) receives = true;
				if (!receives) continue;
				foreach (BoxCollider o in boxes)
				{
					if (o.gameObject == r.gameObject || !r.Overlaps(o)) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(r, o);
					now.Add(pair);
					if (!touching.Contains(pair)) r.gameObject.SendMessage("OnTriggerEnter", o);
				}
			}
			touching = now;
		}

		/// <summary>A deep copy of the object and its children, outside the scene until AddRoot.</summary>
		internal static GameObject Clone(GameObject source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			AddRoot(copy);
			return copy;
		}
		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false) { tag = source.tag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) parent.Adopt(copy.transform);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component made = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}
		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t != typeof(MonoBehaviour)) f.SetValue(copy, Remap(f.GetValue(source), map));
			if (copy is Renderer && ((Renderer)source).own != null) ((Renderer)copy).own = ((Renderer)source).own.Copy();
		}
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (o != null && map.TryGetValue(o, out mapped)) return mapped;
			Array array = value as Array;
			if (array == null) return value;
			Array copy = (Array)array.Clone();
			for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
			return copy;
		}
		internal static void Awaken(GameObject go)
		{
			List<Component> all = new List<Component>();
			Walk(go.transform, all);
			foreach (Component c in all) if (c is MonoBehaviour) Message(c, "Awake");
		}

		/// <summary>What the last frame showed: "texture NAME X Y W H" and "label TEXT X Y STYLE" for the GUI, then
		/// "object NAME X Y Z MATERIAL" for each object whose renderer is on and whose alpha is above 0, and
		/// "camera NAME FOV" for each enabled camera.</summary>
		public static List<string> Screen()
		{
			List<string> lines = new List<string>(lastDrawn);
			foreach (Component c in Components())
			{
				Renderer r = c as Renderer;
				if (r == null || !r.enabled || r.material.color.a <= 0) continue;
				Vector3 p = r.transform.position;
				lines.Add("object " + r.gameObject.name + " " + N(p.x) + " " + N(p.y) + " " + N(p.z) + " " + r.material.name);
			}
			foreach (Camera camera in All<Camera>()) if (camera.enabled) lines.Add("camera " + camera.gameObject.name + " " + N(camera.fieldOfView));
			return lines;
		}
		internal static string N(float v) { return v.ToString("0.##", CultureInfo.InvariantCulture); }
	}
}
