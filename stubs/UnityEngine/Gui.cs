// Stand-in for the Unity engine: immediate-mode GUI, screen, input, application, saved preferences and time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyle
	{
		public string name;
	}

	/// <summary>Records what OnGUI draws (screen pixels, origin top-left) into Host.drawn.</summary>
	public static class GUI
	{
		/// <summary>The tint of what is drawn next; a texture drawn with alpha 0 is not seen.</summary>
		public static Color color { get; set; } = Color.white;
		internal static readonly Stack<Rect> groups = new Stack<Rect>();
		static Rect Place(Rect r)
		{
			if (groups.Count == 0) return r;
			Rect g = groups.Peek();
			float x = Math.Max(r.x + g.x, g.x), y = Math.Max(r.y + g.y, g.y);
			float right = Math.Min(r.x + g.x + r.width, g.x + g.width), bottom = Math.Min(r.y + g.y + r.height, g.y + g.height);
			return new Rect(x, y, Math.Max(0, right - x), Math.Max(0, bottom - y));
		}
		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			if (image == null) { Console.Error.WriteLine("GUI.DrawTexture: texture is null"); return; }
			if (color.a <= 0) return;
			Rect r = Place(position);
			Host.drawn.Add("texture " + image.name + " " + Host.N(r.x) + " " + Host.N(r.y) + " " + Host.N(r.width) + " " + Host.N(r.height));
		}
		public static void Label(Rect position, string text, GUIStyle style)
		{
			Rect r = Place(position);
			Host.drawn.Add("label " + text + " " + Host.N(r.x) + " " + Host.N(r.y) + " " + style?.name);
		}
		/// <summary>True for the first button that holds this frame's click; that button uses the click up.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			if (Host.click == null) return false;
			if (!Place(position).Contains(Host.click.Value)) return false;
			Host.click = null;
			return true;
		}
		public static void BeginGroup(Rect position) { groups.Push(groups.Count == 0 ? position : Place(position)); }
		public static void EndGroup() { groups.Pop(); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 854 by 480 unless the host sets them, where Unity reports the real window size
		/// and lets no script set these.
		/// </summary>
		public static int width { get; set; } = 854;
		public static int height { get; set; } = 480;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The host feeds each frame's touches, tilt and mouse; positions have the origin bottom-left.</summary>
	public static class Input
	{
		public static Touch[] touches { get; set; } = new Touch[0];
		public static Vector3 acceleration { get; set; }
		public static Vector3 mousePosition { get; set; }
		internal static bool buttonDown, buttonUp;
		/// <summary>
		/// Only Fire1 is known here and any other name gives false, where Unity throws for a button
		/// that is not set up.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && buttonDown; }
		public static bool GetButtonUp(string buttonName) { return buttonName == "Fire1" && buttonUp; }
		/// <summary>Host side: whether Fire1 went down or up this frame.</summary>
		public static void SetButton(bool down, bool up) { buttonDown = down; buttonUp = up; }
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate { get; set; }
		public static void LoadLevel(string name) { Host.levelToLoad = name; }
		public static void Quit() { Host.quit = true; }
	}

	public static class Time
	{
		/// <summary>
		/// A fixed step from targetFrameRate (1/60 when it is 0), where Unity measures the time the
		/// last frame took.
		/// </summary>
		public static float deltaTime { get { return Host.deltaTime; } }
	}

	/// <summary>Int and float values by key, kept in the file that UNITY_PLAYERPREFS names (else PlayerPrefs.txt here).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string Path { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt"; } }
		internal static void Forget() { values = null; }
		static Dictionary<string, string> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, string>();
			if (File.Exists(Path))
				foreach (string line in File.ReadAllLines(Path))
				{
					int eq = line.IndexOf('=');
					if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
				}
			return values;
		}
		/// <summary>
		/// Every set rewrites the whole file at once, where Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		static void Set(string key, string value)
		{
			Values()[key] = value;
			List<string> lines = new List<string>();
			foreach (var kv in values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(Path, lines);
		}
		static string Get(string key) { string v; return Values().TryGetValue(key, out v) ? v : "0"; }
		public static int GetInt(string key) { int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
		public static float GetFloat(string key) { float v; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
	}
}
