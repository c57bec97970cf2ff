/*
 * Drives the game from text commands. Launch resets the host, restores script statics, fixes an
 * 854×480 Android screen, registers builders for Level_1 to Level_12, builds the menu rig and
 * steps one frame. Run splits each input line into a verb and numeric arguments, and dispatches on
 * the verb and argument count to Tap, Hold, Drag, Tilt, Wait or a screen dump. Each gesture
 * becomes a series of Frame calls, which set the Input touches, mouse position and button state
 * and then step the host once. Gun holds the menu's classGun, which Levels.Build reads when a
 * level scene is built, so the menu must exist before any level loads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host's part of the game: the menu scene with the player rig, the level scenes (Levels), the frame
/// stepping and the typed commands. Positions in commands are screen pixels from the top left.
/// </summary>
public static class Game
{
	/// <summary>
	/// Converts command seconds to frame counts: wait 0.5 steps Math.Round(0.5 × 40) = 20 frames,
	/// and a duration under about 1/80 s steps none.
	/// </summary>
	public const int FrameRate = 40;
	/// <summary>
	/// Set by BuildMenu; Levels.Build reads its angleHor and angleVert to place each level's layout
	/// along the current aim.
	/// </summary>
	public static classGun Gun;

	/// <summary>Starts the player as a new launch would: an empty scene, then the menu scene and its first frame.</summary>
	public static void Launch()
	{
		Host.Reset();
		// Runs after Host.Reset, so the scene and the script statics are both back to their
		// first-launch state before the menu is rebuilt.
		FreshStatics();
		Screen.width = 854;
		Screen.height = 480;
		Application.platform = RuntimePlatform.Android;
		// The phone is held at the angle that deviceAngle takes for level, so the aim rests until tilted.
		Input.acceleration = new Vector3(0, -0.6f, 0);
		for (int n = 1; n <= 12; n++)
		{
			// A copy is needed because a for loop shares one variable across iterations; without
			// it, every lambda would see the final value 13.
			int level = n;
			Host.RegisterScene("Level_" + n, () => Levels.Build(level));
		}
		BuildMenu();
		// This first frame runs Start on the menu's behaviours.
		Frame(new Touch[0], null);
	}

	/// <summary>
	/// Filled on the first launch and only read after that, keyed by field.
	/// </summary>
	static Dictionary<FieldInfo, object> initialStatics;

	/// <summary>A launch starts with the scripts' static fields as they were at the process's first launch.</summary>
	static void FreshStatics()
	{
		bool first = initialStatics == null;
		if (first) initialStatics = new Dictionary<FieldInfo, object>();
		foreach (Type t in typeof(classGun).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.IsLiteral || f.IsInitOnly) continue;
				else if (first) initialStatics[f] = f.GetValue(null);
				else f.SetValue(null, initialStatics[f]);
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	public static BoxCollider Box(GameObject go, string tag, Vector3 size)
	{
		go.tag = tag;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	/// <summary>
	/// Arguments alternate between a time and a function name: Clip(1.0f, "Switch", 2.0f,
	/// "StopAnim") gives two events. Times must be float literals, because unboxing a boxed double
	/// as float throws InvalidCastException. An odd argument count throws IndexOutOfRangeException.
	/// </summary>
	public static AnimationClip Clip(params object[] events)
	{
		AnimationClip clip = new AnimationClip();
		for (int i = 0; i < events.Length; i += 2) clip.AddEvent((float)events[i], (string)events[i + 1]);
		return clip;
	}

	/// <summary>Missing art: every Texture, Material and AudioClip field (and array entry) gets a blank named after it,
	/// and every GUIStyle field a plain style of that name.</summary>
	public static void Placeholders(object script)
	{
		// Only public instance fields are filled. A single art field is filled only while it is
		// null. An array gets every entry overwritten, so it must already be allocated; a null
		// array is left alone. The entry scopeMaterials[3] becomes a Material named
		// "scopeMaterials[3]". A GUIStyle field is always replaced.
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			Type t = f.FieldType;
			Array array = f.GetValue(script) as Array;
			if (IsArt(t) && f.GetValue(script) == null) f.SetValue(script, Blank(t, f.Name));
			else if (t == typeof(GUIStyle)) f.SetValue(script, new GUIStyle { name = f.Name });
			else if (array != null && IsArt(t.GetElementType()))
				for (int i = 0; i < array.Length; i++) array.SetValue(Blank(t.GetElementType(), f.Name + "[" + i + "]"), i);
		}
	}
	/// <summary>
	/// This is an exact type match, so a field declared as a subclass of these types gets no blank.
	/// </summary>
	static bool IsArt(Type t) { return t == typeof(Texture) || t == typeof(Material) || t == typeof(AudioClip); }
	static UnityEngine.Object Blank(Type t, string name)
	{
		// Needs a public parameterless constructor on the type.
		UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(t);
		o.name = name;
		return o;
	}

	/// <summary>
	/// Count(1, 12) gives 1, 2, …, 12.
	/// </summary>
	static int[] Count(int from, int n) { int[] a = new int[n]; for (int i = 0; i < n; i++) a[i] = from + i; return a; }

	/// <summary>The menu scene: the player rig carrying classGun and everything that it looks up.</summary>
	static void BuildMenu()
	{
		GameObject rig = new GameObject("Player");
		// This is the same point that Levels uses as the eye for its layouts.
		rig.transform.position = new Vector3(100, 2, 0);
		classGun gun = Gun = rig.AddComponent<classGun>();

		// These arrays are sized before Placeholders, because it fills only existing entries.
		gun.texTips = new Texture[1];
		gun.levelPages = new Texture[4];
		gun.btnGun = new Texture[12]; gun.btnGunLocked = new Texture[12];
		gun.btnTarget = new Texture[12]; gun.btnTargetLocked = new Texture[12]; gun.missionDiscription = new Texture[12];
		gun.gunSight = new Texture[12]; gun.gunSightLight = new Texture[12];
		gun.scopeMaterials = new Material[12]; gun.reticleMaterials = new Material[12]; gun.reticleLightMaterials = new Material[12];
		gun.scopeMaterialsSwitch = new Material[2]; gun.reticleMaterialsSwitch = new Material[2]; gun.reticleLightMaterialsSwitch = new Material[2];
		gun.soundFireSlots = new AudioClip[12]; gun.soundReloadSlots = new AudioClip[12];
		Placeholders(gun);

		gun.gunSlots = Count(1, 12);
		// Only the first three guns start unlocked.
		gun.gunUnlocked = new int[] { 1, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
		gun.chosenGun = new int[] { 12, 12 };
		gun.targetSlots = Count(1, 12);
		gun.targetUnlocked = new int[12];
		gun.targetPageNumber = 1;
		gun.targetPageNumberMax = 4;
		gun.missionButtonsPosX = new int[] { 200, 65, -70, 200, 65, -70, 200, 65, -70, 200, 65, -70 };
		gun.missionButtonsPosY = new int[12];
		for (int i = 0; i < 12; i++) gun.missionButtonsPosY[i] = 100;
		gun.ScopesTransforms = new Transform[12];
		gun.ScopesToSwitch = new Transform[2];
		gun.SphereHelper = new Transform[5];
		gun.SphereScript = new classSphereHelper[5];
		gun.zoneRadius = 80; gun.touchSize = 30; gun.deadZone = 5; gun.touchSizeCoef = 20;

		GameObject scope = Child(rig, "Scope");
		scope.AddComponent<classScope>();
		Animation scopeAnimation = scope.AddComponent<Animation>();
		scopeAnimation.AddClip(Clip(1.0f, "Switch", 2.0f, "StopAnim"), "Switch");
		scopeAnimation.AddClip(Clip(), "GunOff");
		Placeholders(Child(scope, "Reticle").AddComponent<classReticle>());
		for (int i = 0; i < 12; i++)
		{
			GameObject sight = Child(scope, "Scope" + (i + 1));
			Renderer r = sight.AddComponent<Renderer>();
			// The renderer stores this placeholder instance, so the sight and
			// gun.scopeMaterials[i] share one material.
			r.material = gun.scopeMaterials[i];
			r.enabled = false;
			Renderer reticle = Child(sight, "reticle").AddComponent<Renderer>();
			reticle.material = gun.reticleMaterials[i];
			reticle.enabled = false;
			gun.ScopesTransforms[i] = sight.transform;
		}

		GameObject flash = Child(rig, "Flash");
		flash.AddComponent<Renderer>();
		flash.AddComponent<classShotFlash>();
		Child(rig, "CameraScope").AddComponent<Camera>();
		GameObject hole = Child(rig, "ScopeHole");
		hole.AddComponent<Renderer>();
		hole.AddComponent<classScopeHole>();
		hole.AddComponent<Animation>().AddClip(Clip(0.5f, "MakeInvisible", 2.5f, "MakeVisible"), "ScopeHoleSwitch");

		GameObject body = Child(rig, "ColliderBody");
		Box(body, "PlayerCollider", new Vector3(0.1f, 0.1f, 10));
		body.AddComponent<classPlayerCollider>().healthDecrement = 10;
		Box(Child(rig, "PlayerNear"), "PlayerNear", new Vector3(4, 4, 10));

		gun.IAPHelper = Child(rig, "IAPHelper");
		gun.ButtonBuy = Child(rig, "ButtonBuy").transform;
		// The buy button is parked far off to the left.
		gun.ButtonBuy.localPosition = new Vector3(-1000, 0, 0);
	}

	/// <summary>
	/// Converts a top-left y to Unity's bottom-left screen y: with height 480, y 100 becomes 380.
	/// </summary>
	static Vector2 Touch(float x, float y) { return new Vector2(x, Screen.height - y); }

	/// <summary>One frame with these touches (and the mouse where the first one is) and this GUI click.</summary>
	public static void Frame(Touch[] touches, Vector2? click)
	{
		// Once the game has quit, no further frames are stepped.
		if (Host.QuitCalled) return;
		Input.touches = touches;
		// With no touches, the mouse keeps its last position.
		if (touches.Length > 0) Input.mousePosition = touches[0].position;
		// Only the first touch drives the button: it goes down on Began and up on Ended.
		Input.SetButton(touches.Length > 0 && touches[0].phase == TouchPhase.Began, touches.Length > 0 && touches[0].phase == TouchPhase.Ended);
		Host.Step(click);
	}
	static void Frames(float seconds, Vector2 at, TouchPhase phase)
	{
		for (int i = 0; i < Math.Round(seconds * FrameRate); i++)
			Frame(new Touch[] { new Touch { position = at, phase = phase } }, null);
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * FrameRate); i++) Frame(new Touch[0], null);
	}

	public static void Tap(float x, float y)
	{
		// A tap is two frames. The GUI click goes with the Began frame only, and it keeps top-left
		// coordinates, unlike the touch position.
		Frame(new Touch[] { new Touch { position = Touch(x, y), phase = TouchPhase.Began } }, new Vector2(x, y));
		Frame(new Touch[] { new Touch { position = Touch(x, y), phase = TouchPhase.Ended } }, null);
	}

	public static void Hold(float x, float y, float seconds)
	{
		// A hold steps 1 + round(seconds × 40) + 1 frames, so hold 100 200 1 steps 42 frames.
		Frame(new Touch[] { new Touch { position = Touch(x, y), phase = TouchPhase.Began } }, null);
		Frames(seconds, Touch(x, y), TouchPhase.Stationary);
		Frame(new Touch[] { new Touch { position = Touch(x, y), phase = TouchPhase.Ended } }, null);
	}

	public static void Drag(float x1, float y1, float x2, float y2, float seconds)
	{
		Frame(new Touch[] { new Touch { position = Touch(x1, y1), phase = TouchPhase.Began } }, null);
		// The touch jumps to the end point in one Moved frame, with no positions in between.
		Frame(new Touch[] { new Touch { position = Touch(x2, y2), phase = TouchPhase.Moved } }, null);
		Frames(seconds, Touch(x2, y2), TouchPhase.Stationary);
		Frame(new Touch[] { new Touch { position = Touch(x2, y2), phase = TouchPhase.Ended } }, null);
	}

	/// <summary>
	/// Only stored; it takes effect in the next frame and lasts until the next tilt.
	/// </summary>
	public static void Tilt(float x, float y) { Input.acceleration = new Vector3(x, y, 0); }

	/// <summary>Reads commands, one a line, until the end of input or until the game quits.</summary>
	public static void Run(TextReader input, TextWriter output)
	{
		Host.Out = output;
		string line;
		while (!Host.QuitCalled && (line = input.ReadLine()) != null)
		{
			// A line that is blank or only whitespace yields no words and is skipped.
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			float[] n = new float[w.Length - 1];
			bool numbers = true;
			// Every argument must parse as an invariant-culture float, so "tap 10 x" and "tap 10,5
			// 20" both fall to the error.
			for (int i = 1; i < w.Length; i++) numbers &= float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1]);
			// The key pairs the verb with its argument count: "tap 10 20" becomes "tap/2". Verbs
			// are case-sensitive, so "Tap" is unknown.
			string command = w[0] + "/" + n.Length;
			// The empty key falls to the default case.
			if (!numbers) command = "";
			switch (command)
			{
				case "tap/2": Tap(n[0], n[1]); break;
				case "hold/3": Hold(n[0], n[1], n[2]); break;
				case "drag/5": Drag(n[0], n[1], n[2], n[3], n[4]); break;
				case "tilt/2": Tilt(n[0], n[1]); break;
				case "wait/1": Wait(n[0]); break;
				case "screen/0": foreach (string s in Host.Screen()) output.WriteLine(s); break;
				default: output.WriteLine("error: unknown command '" + line.Trim() + "' (tap X Y, hold X Y S, drag X1 Y1 X2 Y2 S, tilt X Y, wait S, screen)"); break;
			}
		}
		// Printed only when the loop ended because the game quit, not because input ran out.
		if (Host.QuitCalled) output.WriteLine("quit");
	}
}
