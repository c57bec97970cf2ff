/*
 * Each test launches the game with a fresh or a given saved-progress file, drives it only through
 * taps and waits (via the Play helpers), then checks the drawn screen lines and the gun's state.
 * Tests share static game state and a player-prefs file, so they run one at a time. Several tests
 * relaunch with the same prefs file to prove that settings and purchases persist.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Launch, exit, options, missions, bag, store and the HUD.</summary>
public class MenuTests
{
	[Fact]
	public void LaunchDrawsTheFirstMenuWithSettingsThatTheOptionsOffer()
	{
		// The file holds three saved keys; the assertions below pin what launch makes of them:
		// sensitivity reads 0.9, not the stored 0.5, while the inverted axis and the second
		// unlocked mission carry over.
		string prefs = Path.GetTempFileName();
		File.WriteAllLines(prefs, new[] { "Sensetivity=0.5", "Inverted=-1", "isLevel_2_unlocked=1" });
		Play.Launch(prefs);
		foreach (string texture in new[] { "MainBG", "btnExit", "btnPlay", "btnStore", "btnOptions" }) Assert.True(Play.Shows(texture), texture);
		Assert.Equal(0.9f, Play.Gun.sensetivity);
		Assert.Equal(-1f, Play.Gun.accelInverse);
		Assert.Equal(new[] { 1, 1, 0 }, Play.Gun.targetUnlocked[0..3]);
		// The clock counts up: two seconds of waiting adds exactly 2 to timeLeft.
		int clock = Play.Gun.timeLeft;
		Game.Wait(2);
		Assert.Equal(clock + 2, Play.Gun.timeLeft);
	}

	[Fact]
	public void ExitSavesThenQuitsHalfASecondLater()
	{
		string prefs = Play.Launch();
		Play.Tap("btnExit");
		// Saving happens at the tap itself, but quitting waits: the file already holds the
		// settings while Host.QuitCalled stays false until 0.5 s pass.
		Assert.Contains("Sensetivity=0.9", File.ReadAllText(prefs));
		Assert.False(Host.QuitCalled);
		Game.Wait(0.5f);
		Assert.True(Host.QuitCalled);
	}

	[Fact]
	public void OptionsAreMarkedAndSurviveARelaunch()
	{
		string prefs = Play.Launch();
		Play.Tap("btnOptions");
		// Fixed screen points pick option radios; the marks asserted next sit at y 249 and 361,
		// and the tap at (80, 400) leaves the options screen.
		Game.Tap(427, 270);
		Game.Tap(567, 375);
		Assert.Contains("texture btnRadio 546 249 46 46", Host.Screen());
		Assert.Contains("texture btnRadio 546 361 46 46", Host.Screen());
		Game.Tap(80, 400);
		Play.Tap("btnExit");
		Game.Wait(1);
		Play.Launch(prefs);
		Assert.Equal(-1f, Play.Gun.accelInverse);
		Assert.Equal(1.9f, Play.Gun.sensetivity);
		Play.Tap("btnOptions");
		// The point at y 80 switches the joystick on; its radio is drawn at y 59.
		Game.Tap(427, 80);
		Assert.Equal(1, Play.Gun.joystickOn);
		Assert.Contains("texture btnRadio 546 59 46 46", Host.Screen());
	}

	[Fact]
	public void MissionPagesStopAtTheEndsAndALockedMissionDoesNothing()
	{
		Play.Launch();
		Play.Tap("btnPlay");
		// Left on page 1 stays on page 1, and a locked mission neither leaves the target menu nor
		// opens the legend.
		Play.Tap("texButtonsArrowL");
		Assert.Equal(1, Play.Gun.targetPageNumber);
		Play.Tap("btnTargetLocked[1]");
		Assert.True(Play.Gun.targetMenuOn);
		Assert.False(Play.Gun.missionLegendOn);
		// Four right taps from page 1 would reach page 5 if unbounded; asserting 4 shows the pages
		// stop at the last one.
		for (int i = 0; i < 4; i++) Play.Tap("texButtonsArrowR");
		Assert.Equal(4, Play.Gun.targetPageNumber);
		Assert.True(Play.Shows("levelPages[3]"));
		for (int i = 0; i < 3; i++) Play.Tap("texButtonsArrowL");
		Play.Tap("btnTarget[0]");
		Assert.True(Play.Shows("missionDiscription[0]"));
		Play.Tap("btnBack");
		Assert.True(Play.Shows("btnTarget[0]"));
	}

	[Fact]
	public void BagFillsAndEmptiesSlotsAndEngageStartsTheLevel()
	{
		Play.Launch();
		Play.Tap("btnPlay");
		Play.Tap("btnTarget[0]");
		Play.Tap("btnNext");
		// Tapping the same gun twice leaves the primary slot empty again, and Engage stays hidden
		// until both slots are filled.
		Play.Tap("btnGun[2]");
		Play.Tap("btnGun[2]");
		Assert.False(Play.Shows("menuBagPrimary"));
		Game.Tap(334, 397);
		Assert.True(Play.Shows("menuBagPrimary"));
		Assert.Equal(new[] { 12, 2 }, Play.Gun.chosenGun);
		Assert.False(Play.Shows("btnEngage"));
		Play.Tap("btnGun[0]");
		// Engage shows the loading screen first; the level objects exist only after the 2.5 s
		// wait.
		Play.Tap("btnEngage");
		Assert.True(Play.Shows("loadingBG"));
		Game.Wait(2.5f);
		Assert.NotNull(GameObject.Find("EnemyAhead"));
		Assert.Equal("SphereHelper5", Play.Gun.SphereHelper[4].gameObject.name);
		Assert.False(classGun.gameStoped);
		Assert.True(Play.Shows("texButtonsFire"));
		// gunType is one more than the chosen gun's index: gun 0 in the first slot gives 1.
		Assert.Equal(1, Play.Gun.gunType);
	}

	[Fact]
	public void LockedGunOpensTheStore()
	{
		Play.Launch();
		Play.Tap("btnPlay");
		Play.Tap("btnTarget[0]");
		Play.Tap("btnNext");
		Play.Tap("texButtonsArrowR");
		// Locked guns sit on the bag's second page, hence the arrow tap first.
		Play.Tap("btnGunLocked[3]");
		Game.Wait(2);
		Assert.True(Play.Gun.storeOn);
		Assert.True(Play.Shows("btnPurchaseGuns"));
	}

	[Fact]
	public void StoreAnswersUnpaidUntilATestMovesTheHelperBelowZero()
	{
		string prefs = Play.Launch();
		Play.Tap("btnStore");
		Assert.True(Play.Shows("loadingBG"));
		Game.Wait(2);
		// The buy button sits at x 0 while unpaid and is moved to x -1000 once the purchase
		// registers.
		Assert.Equal(0, Play.Gun.ButtonBuy.localPosition.x);
		Assert.True(Play.Shows("btnPurchaseGuns"));
		Play.Tap("btnPurchaseGuns");
		Game.Wait(1);
		Assert.True(Play.Shows("btnPurchaseGuns"));

		// Moving the helper below zero is what the store reads as a completed purchase; pressing
		// the buy button alone leaves it unpaid.
		Play.Gun.IAPHelper.transform.position = new Vector3(0, -1, 0);
		Game.Wait(0.1f);
		Assert.True(Play.Shows("btnGunsPurchased"));
		Play.Tap("btnBack");
		Game.Wait(2);
		Assert.Equal(-1000, Play.Gun.ButtonBuy.localPosition.x);
		Assert.True(Play.Shows("btnPlay"));

		// After relaunch from the same prefs file no gun remains locked, so the purchase was
		// saved.
		Play.Launch(prefs);
		Assert.DoesNotContain(0, Play.Gun.gunUnlocked);
		Play.Gun.UnlockLevels();
		Play.Tap("btnPlay");
		Assert.True(Play.Shows("btnTarget[2]"));
	}

	[Fact]
	public void HudCountsTheClockAndShowsHealthAmmoAndTheGunsButtons()
	{
		Play.Launch();
		Play.Gun.IAPHelper.transform.position = new Vector3(0, -1, 0);
		Game.Wait(0.1f);
		Play.Tap("btnPlay");
		Play.Tap("btnTarget[0]");
		Play.Tap("btnNext");
		Play.Tap("btnGun[0]");
		Play.Tap("texButtonsArrowR");
		Play.Tap("btnGun[3]");
		Play.Tap("btnEngage");
		Game.Wait(2.5f);
		Assert.True(Play.Shows("texRoundsBG30"));
		Assert.True(Play.Shows("btnIllum"));
		Assert.False(Play.Shows("btnZoom"));
		Assert.True(Play.Shows("texButtonsBag"));
		// After 60 seconds the clock label reads as a minute, starting with "01".
		Game.Wait(60);
		Assert.Contains(Host.Screen(), l => l.StartsWith("label 01 "));
		Assert.Contains("label 100 502 12 skinSmallWhiteText", Host.Screen());
		// Health below some threshold switches the label style from white to red text.
		classGun.health = 20;
		Game.Wait(0.05f);
		Assert.Contains("label 20 502 12 redText", Host.Screen());
	}

	[Fact]
	public void PublicCallsThatNothingMakesDoWhatTheySay()
	{
		Play.Launch();
		Play.StartLevel(1);
		classGun gun = Play.Gun;
		// These calls are started directly because no shown tap path reaches them.
		gun.StartCoroutine(gun.HighlightGreen());
		gun.StartCoroutine(gun.HighlightRed());
		Assert.True(gun.targetWasShot && gun.hostageWasShot);
		classEnemy enemy = GameObject.Find("EnemyAhead").GetComponent<classEnemy>();
		enemy.ShotBullet();
		Assert.Equal(1, enemy.transform.Find("EnemyShotSprite").GetComponent<Renderer>().material.color.a);
		// Resuming from a pause must clear both the pause and the stopped flags; the shot flags
		// clear shortly after.
		Play.Tap("texButtonsPause");
		Game.Wait(0.1f);
		gun.StartCoroutine(gun.ResumeGame());
		Game.Wait(0.1f);
		Assert.False(classGun.isPaused || classGun.gameStoped);
		Game.Wait(0.1f);
		Assert.False(gun.targetWasShot || gun.hostageWasShot);
		gun.StartCoroutine(gun.InitializeMainMenu());
		Game.Wait(0.5f);
		Assert.True(Play.Shows("loadingBG") && Play.Shows("btnPlay"));
		Game.Wait(1);
		Assert.False(gun.isLoading);
		// A zombie built from scratch still steps its animation: one Idle call moves to frame 1.
		classZombie zombie = new GameObject("zombie").AddComponent<classZombie>();
		zombie.Idle();
		Assert.Equal(1, zombie.frameNumber);
	}
}
