using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the example's scenes and frames, as a player would.</summary>
public static class Play
{
	/// <summary>Launches the game; without a file given, with a new player's empty saved progress.</summary>
	public static string Launch(string prefs = null)
	{
		if (prefs == null) prefs = Path.GetTempFileName();
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
		Game.Launch();
		Host.Out = TextWriter.Null;
		return prefs;
	}

	public static classGun Gun { get { return Game.Gun; } }

	static string[] Drawn(string texture)
	{
		return Host.Screen().LastOrDefault(l => l.StartsWith("texture " + texture + " "))?.Split(' ');
	}
	public static bool Shows(string texture) { return Drawn(texture) != null; }

	/// <summary>Taps the middle of the texture last drawn for this field.</summary>
	public static void Tap(string texture)
	{
		string[] d = Drawn(texture);
		if (d == null) throw new InvalidOperationException(texture + " is not on the screen");
		Game.Tap(float.Parse(d[2]) + float.Parse(d[4]) / 2, float.Parse(d[3]) + float.Parse(d[5]) / 2);
	}

	/// <summary>From the first menu: the mission, its legend, two guns of the first page of the bag, engage.</summary>
	public static void StartLevel(int level, int primary = 0, int secondary = 1)
	{
		Tap("btnPlay");
		for (int page = 1; page < (level + 2) / 3; page++) Tap("texButtonsArrowR");
		Tap("btnTarget[" + (level - 1) + "]");
		Tap("btnNext");
		Tap("btnGun[" + primary + "]");
		Tap("btnGun[" + secondary + "]");
		Tap("btnEngage");
		Game.Wait(2.5f);
	}

	/// <summary>Tilts the phone until the aim points at the target, then holds it at rest.</summary>
	public static void AimAt(Func<Vector3> target)
	{
		for (int i = 0; i < 400; i++)
		{
			Vector3 d = target() - Gun.transform.position;
			float hor = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
			float vert = (float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
			if (Math.Abs(hor - Gun.angleHor) < 0.1f && Math.Abs(vert - Gun.angleVert) < 0.1f) break;
			Game.Tilt(Mathf.Clamp((hor - Gun.angleHor) / Gun.sensetivity, -1, 1), -0.6f - Mathf.Clamp((vert - Gun.angleVert) / (Gun.sensetivity * Gun.accelInverse), -1, 1));
			Game.Wait(0.025f);
		}
		Game.Tilt(0, -0.6f);
	}

	/// <summary>Aims at the target and fires one shot, then waits for the bullet to arrive.</summary>
	public static void Shoot(Func<Vector3> target)
	{
		AimAt(target);
		Fire(0);
		Game.Wait(0.5f);
	}

	/// <summary>Holds the fire button for this long.</summary>
	public static void Fire(float seconds) { string[] d = Drawn("texButtonsFire"); Game.Hold(float.Parse(d[2]) + 80, float.Parse(d[3]) + 80, seconds); }
}
