/*
 * These tests play level 1 after launch, exercising aiming by tilt or joystick, firing, reloading,
 * weapon switching, illumination, zoom and the pause menu. A tilt of (0, -0.6) is the phone at
 * rest, so aiming moves only while the tilt differs from it. Guns are picked by bag index; gunType
 * is that index plus one.
 */
using UnityEngine;
using Xunit;

/// <summary>Aim, fire, reload, switch weapon, illumination, zoom and pause inside a level.</summary>
public class PlayTests
{
	/// <summary>
	/// The helper is below zero for one 0.1 s window, enough for the unlock to register, then
	/// lifted back to y 2.
	/// </summary>
	static void UnlockGuns()
	{
		Play.Gun.IAPHelper.transform.position = new Vector3(0, -1, 0);
		Game.Wait(0.1f);
		Play.Gun.IAPHelper.transform.position = new Vector3(0, 2, 0);
	}

	[Fact]
	public void TiltAimsWithinTheLockAnglesAndThePlayerFollows()
	{
		Play.Launch();
		Play.StartLevel(1);
		// The level starts with the aim 7 degrees down.
		Assert.Equal(-7, Play.Gun.angleVert, 3);
		Game.Tilt(0.5f, -0.6f);
		Game.Wait(0.25f);
		// Half a horizontal tilt for 0.25 s turns the aim 4.5 degrees, and the player's rotation
		// follows with the same yaw.
		Assert.Equal(4.5f, Play.Gun.angleHor, 3);
		Assert.Equal(100.009f, Play.Gun.transform.position.x, 4);
		Assert.Equal(4.5f, Play.Gun.transform.rotation.eulerAngles.y, 2);
		Game.Tilt(1, 0.4f);
		// Three seconds of full tilt run into the lock angles: 25 horizontally and -35 vertically.
		Game.Wait(3);
		Assert.Equal(25, Play.Gun.angleHor);
		Assert.Equal(-35, Play.Gun.angleVert);
		Assert.Equal(2.07f, Play.Gun.transform.position.y, 4);
	}

	[Fact]
	public void InvertedTiltTurnsTheOtherWay()
	{
		Play.Launch();
		Play.Tap("btnOptions");
		Game.Tap(427, 270);
		// This option point sets the inverted axis (y 375 is the same row as the 1.9 sensitivity
		// choice in MenuTests).
		Game.Tap(285, 375);
		Game.Tap(80, 400);
		Play.StartLevel(1);
		Game.Tilt(0, -0.1f);
		Game.Wait(0.25f);
		// Tilting 0.5 above rest normally lowers the aim (AimAt subtracts from -0.6 to raise it);
		// inverted, it raises the aim from -7 to -6.
		Assert.Equal(-7 + 0.5f * 0.2f * 10, Play.Gun.angleVert, 3);
	}

	[Fact]
	public void JoystickDragAimsAndTheKnobReturns()
	{
		Play.Launch();
		Play.Tap("btnOptions");
		Game.Tap(427, 80);
		Game.Tap(80, 400);
		Play.StartLevel(1);
		Assert.True(Play.Shows("areaTexture"));
		Game.Drag(90, 390, 150, 390, 2);
		// A 60-pixel horizontal knob offset held for 2 s gives about 5.5 degrees, with vertical
		// aim untouched.
		Assert.Equal(60 * 0.045f * 2.05f, Play.Gun.angleHor, 1);
		Assert.Equal(-7, Play.Gun.angleVert, 3);
		Game.Wait(0.5f);
		Game.Drag(90, 390, 90, 290, 1);
		// The drag is 100 pixels upward, yet the expected change uses 60, as if the knob offset
		// stops at 60 pixels.
		Assert.Equal(-7 - 60 * 0.045f * 1.05f, Play.Gun.angleVert, 1);
		Game.Wait(0.5f);
		Assert.Equal(Vector2.zero, classGun.joyTouch);
	}

	[Fact]
	public void OffAPhoneTheMouseDrivesTheJoystick()
	{
		Play.Launch();
		// Setting a desktop platform makes the mouse, not touches, drive the joystick.
		Application.platform = RuntimePlatform.LinuxPlayer;
		Play.Tap("btnOptions");
		Game.Tap(427, 80);
		Game.Tap(80, 400);
		Play.StartLevel(1);
		Game.Drag(90, 390, 30, 390, 1);
		Assert.True(Play.Gun.angleHor < -2);
	}

	[Fact]
	public void HoldingFireShootsAtTheGunsRateUntilReleased()
	{
		Play.Launch();
		Play.StartLevel(1);
		classEnemy enemy = GameObject.Find("EnemyAhead").GetComponent<classEnemy>();
		Play.Fire(0.5f);
		// Half a second of held fire gives 6 shots: 6 rounds leave the 30-round magazine and 6
		// fire sounds play.
		Assert.Equal(30 - 6, Play.Gun.magazineAmmo);
		Assert.Equal(6, Host.sounds.FindAll(s => s == "soundFireSlots[0]").Count);
		Assert.True(classGun.alarm);
		// Recoil pushes the aim below the starting -7.
		Assert.True(Play.Gun.angleVert < -7);
		Assert.True(Play.Shows("texRounds"));
		Game.Wait(0.5f);
		// The hit registers only after the further 0.5 s wait, the time the bullet needs to
		// arrive.
		Assert.True(enemy.isDead);
		Assert.Equal(1, classGun.EnemyCount);
		Assert.Equal(1, GameObject.Find("Blood").GetComponent<Renderer>().material.color.a);
		Assert.Contains(Host.Screen(), l => l.StartsWith("object SmokeSprite") && l.Contains(" 194.5 "));
	}

	[Fact]
	public void FlashShowsForAShotAndAnEmptyMagazineClicks()
	{
		Play.Launch();
		// Gun 2 holds one round, so a single shot empties it.
		Play.StartLevel(1, 2, 0);
		Assert.Equal(1, Play.Gun.magazineCapacity);
		Assert.True(Play.Shows("texRoundsBG1"));
		Renderer flash = Play.Gun.transform.Find("Flash").GetComponent<Renderer>();
		Play.Fire(0);
		Assert.Equal(0.3f, flash.material.color.a);
		Game.Wait(0.05f);
		Assert.Equal(0, flash.material.color.a);
		Assert.Equal(0, Play.Gun.magazineAmmo);
		Host.sounds.Clear();
		// Holding fire on an empty magazine plays the click once, not at the firing rate.
		Play.Fire(0.5f);
		Assert.Equal(new[] { "click" }, Host.sounds.ToArray());
	}

	[Fact]
	public void ReloadFillsTheMagazineAfterTheReloadTimeAndBlocksFire()
	{
		Play.Launch();
		Play.StartLevel(1);
		Play.Fire(0.2f);
		int left = Play.Gun.magazineAmmo;
		Game.Wait(0.1f);
		Play.Tap("texButtonsReload");
		Game.Wait(0.5f);
		// Fire held during the reload does nothing; the magazine is full 3 s after the reload tap.
		Play.Fire(1);
		Assert.Equal(left, Play.Gun.magazineAmmo);
		Game.Wait(1.5f);
		Assert.Equal(30, Play.Gun.magazineAmmo);
	}

	[Fact]
	public void BagSwitchesToTheOtherScopeThroughTheSwitchAnimation()
	{
		Play.Launch();
		Play.StartLevel(1, 0, 2);
		Transform first = Play.Gun.ScopesTransforms[0], second = Play.Gun.ScopesTransforms[2];
		Assert.True(first.GetComponent<Renderer>().enabled);
		Play.Tap("texButtonsBag");
		// The switch is not immediate: gunType stays 1 until the 1.1 s animation ends.
		Assert.Equal(1, Play.Gun.gunType);
		Game.Wait(1.1f);
		Assert.Equal(3, Play.Gun.gunType);
		Assert.False(first.GetComponent<Renderer>().enabled);
		Assert.True(second.GetComponent<Renderer>().enabled);
		Assert.True(second.Find("reticle").GetComponent<Renderer>().enabled);
		Assert.Equal(1, Play.Gun.magazineAmmo);
		Assert.Equal(5.8f, Play.Gun.ScopeCamera.GetComponent<Camera>().fieldOfView);
	}

	[Fact]
	public void NoBagButtonWhenBothSlotsHoldTheSameGun()
	{
		Play.Launch();
		Play.StartLevel(1, 1, 1);
		Assert.False(Play.Shows("texButtonsBag"));
		// Without a bag button, a tap at this point still changes gun after 3.2 s, ending on gun
		// index 1 with its scope shown.
		Game.Tap(67, 67);
		Game.Wait(3.2f);
		Assert.Equal(2, Play.Gun.gunType);
		Assert.True(Play.Gun.ScopesTransforms[1].GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void IlluminationLightsTheShownReticleAndTurnsOff()
	{
		Play.Launch();
		Play.StartLevel(1);
		Play.Tap("btnIllum");
		// The reticle swaps between its lit and plain material on each tap.
		Assert.Contains("object reticle 100 2.01 0 reticleLightMaterials[0]", Host.Screen());
		Play.Tap("btnIllum");
		Assert.Contains("object reticle 100 2.01 0 reticleMaterials[0]", Host.Screen());
	}

	[Fact]
	public void ZoomNarrowsAndWidensWithinTheGunsLimits()
	{
		Play.Launch();
		UnlockGuns();
		Play.Tap("btnPlay");
		Play.Tap("btnTarget[0]");
		Play.Tap("btnNext");
		Play.Tap("texButtonsArrowR");
		Play.Tap("btnGun[3]");
		Play.Tap("btnGun[3]");
		Play.Tap("btnEngage");
		Game.Wait(2.5f);
		Assert.True(Play.Shows("btnZoom"));
		// Holding the upper point narrows the view: 6.5 after 0.5 s, then 3.4 after 2 s more; the
		// lower point widens it to 12 and stops there.
		Game.Hold(237, 190, 0.5f);
		Assert.Contains("camera CameraScope 6.5", Host.Screen());
		Game.Hold(237, 190, 2);
		Assert.Contains("camera CameraScope 3.4", Host.Screen());
		Game.Hold(237, 290, 10);
		Assert.Contains("camera CameraScope 12", Host.Screen());
	}

	[Fact]
	public void PauseStopsTheClockAndItsMenuUnpausesRepeatsAndGoesToOptionsAndMain()
	{
		Play.Launch();
		Play.StartLevel(1);
		Play.Tap("texButtonsPause");
		Game.Wait(0.1f);
		Assert.True(classGun.isPaused);
		int clock = Play.Gun.timeLeft;
		// While paused neither the clock nor tilt aiming moves.
		Game.Tilt(1, -0.6f);
		Game.Wait(2);
		Assert.Equal(clock, Play.Gun.timeLeft);
		Assert.Equal(0, Play.Gun.angleHor);
		Game.Tilt(0, -0.6f);
		Play.Tap("texButtonsUnpause");
		Assert.False(classGun.isPaused);
		Assert.False(classGun.gameStoped);

		Play.Tap("texButtonsPause");
		Game.Wait(0.1f);
		Play.Tap("texButtonsOptionsSmall");
		Assert.True(Play.Shows("optionsMenuBG"));
		// Options opened from the pause menu change settings live: sensitivity reads 1.9 after
		// unpausing.
		Game.Tap(567, 375);
		Play.Tap("texButtonsUnpause");
		Assert.Equal(1.9f, Play.Gun.sensetivity);
		Assert.False(classGun.isPaused);

		Play.Tap("texButtonsPause");
		Game.Wait(0.1f);
		// Repeat goes back to the mission legend and requires the bag and Engage steps again.
		Play.Tap("texButtonsRepeat");
		Assert.True(Play.Shows("missionDiscription[0]"));
		Play.Tap("btnNext");
		Play.Tap("btnEngage");
		Game.Wait(2.5f);
		Play.Tap("texButtonsPause");
		Game.Wait(0.1f);
		Play.Tap("texButtonsMain");
		Assert.True(Play.Shows("btnPlay"));
	}
}
