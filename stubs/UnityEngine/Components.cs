// Stand-in for the Unity engine: renderers, materials, colliders, physics, camera, animation, particles and sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class AudioClip : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public int renderQueue = 2000;
		internal readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>(), offsets = new Dictionary<string, Vector2>();
		public void SetTextureScale(string property, Vector2 scale) { scales[property] = scale; }
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
		public Vector2 GetTextureScale(string property) { Vector2 v; return scales.TryGetValue(property, out v) ? v : new Vector2(1, 1); }
		public Vector2 GetTextureOffset(string property) { Vector2 v; return offsets.TryGetValue(property, out v) ? v : Vector2.zero; }
		internal Material Copy()
		{
			Material m = new Material { name = name, color = color, renderQueue = renderQueue };
			foreach (var kv in scales) m.scales[kv.Key] = kv.Value;
			foreach (var kv in offsets) m.offsets[kv.Key] = kv.Value;
			return m;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal Material own;
		/// <summary>The object's own material; a copy of the object gets its own.</summary>
		public Material material { get { return own ?? (own = new Material { name = gameObject.name }); } set { own = value; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>An axis-aligned box around its object's position.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		public Vector3 center;
		/// <summary>
		/// Min and Max ignore the object's rotation and scale, unlike Unity, where a box collider
		/// turns and scales with its transform.
		/// </summary>
		internal Vector3 Min { get { return transform.position + center - size / 2; } }
		internal Vector3 Max { get { return transform.position + center + size / 2; } }
		internal bool Holds(Vector3 p)
		{
			Vector3 a = Min, b = Max;
			return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
		}
		internal bool Overlaps(BoxCollider o)
		{
			Vector3 a = Min, b = Max, c = o.Min, d = o.Max;
			return a.x <= d.x && c.x <= b.x && a.y <= d.y && c.y <= b.y && a.z <= d.z && c.z <= b.z;
		}
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider that the ray crosses within maxDistance; one that holds the start is skipped.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (BoxCollider box in Host.Colliders())
			{
				if (box.Holds(ray.origin)) continue;
				float near = 0, far = maxDistance;
				Vector3 min = box.Min, max = box.Max;
				bool crosses = true;
				for (int i = 0; i < 3 && crosses; i++)
				{
					float o = ray.origin[i], d = ray.direction[i];
					if (Math.Abs(d) < 1e-9f) { crosses = o >= min[i] && o <= max[i]; continue; }
					float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					crosses = near <= far;
				}
				if (crosses && near < best)
				{
					best = near;
					hitInfo = new RaycastHit { collider = box, distance = near, point = ray.origin + ray.direction * near };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>Host side: a clip's length and its events, each a time and the name of the function it sends.</summary>
	public class AnimationClip : Object
	{
		public float length;
		internal readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
		public void AddEvent(float time, string functionName)
		{
			events.Add(new KeyValuePair<float, string>(time, functionName));
			events.Sort((a, b) => a.Key.CompareTo(b.Key));
			// An event past the end lengthens the clip here; in Unity a clip's length comes from
			// its curves, not from its events.
			if (time > length) length = time;
		}
	}

	public class Animation : Behaviour
	{
		internal Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		internal AnimationClip playing;
		internal double startTime;
		internal int nextEvent;

		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
		public bool Play(string animation)
		{
			AnimationClip clip;
			if (!clips.TryGetValue(animation, out clip)) { Console.Error.WriteLine("Animation clip " + animation + " not found on " + gameObject.name); return false; }
			playing = clip;
			startTime = Host.time;
			nextEvent = 0;
			return true;
		}
		internal void Step()
		{
			if (playing == null) return;
			double elapsed = Host.time - startTime;
			AnimationClip clip = playing;
			while (playing == clip && nextEvent < clip.events.Count && clip.events[nextEvent].Key <= elapsed + 1e-6)
				gameObject.SendMessage(clip.events[nextEvent++].Value);
			if (playing == clip && nextEvent >= clip.events.Count && elapsed >= clip.length) playing = null;
		}
	}

	public class AudioSource : Behaviour
	{
		/// <summary>There is no sound device: the clip's name is written to Host.Out and kept in Host.sounds.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
		/// <summary>
		/// The volume is ignored, whereas Unity plays the clip at that volume from a temporary
		/// object at the position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			string name = clip == null ? "(none)" : clip.name;
			Host.sounds.Add(name);
			Host.Out.WriteLine("sound " + name);
		}
	}
}
