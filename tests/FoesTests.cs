/*
 * Plays whole levels through the Play and Game helpers and checks enemies on foot, the hostage,
 * the enemy car and the zombie waves, along with winning, losing and what gets saved. Each test
 * launches the game and starts a level, then alternates Game.Wait with Play.Shoot, whose aim is
 * given as a Func<Vector3>. Results are read from the static flags and counters on classGun, from
 * component fields, material alpha, collider state, Host.Screen and Host.sounds. Some tests set
 * statics such as classGun.alarm directly to force a state. Polling loops wait in small steps up
 * to a fixed bound, so a state that never arrives makes an assertion fail rather than hanging the
 * run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Enemies on foot, their fire, the hostage, the car, the zombies, winning and losing.</summary>
public class FoesTests
{
	static classEnemy Enemy(string name) { return GameObject.Find(name).GetComponent<classEnemy>(); }
	/// <summary>
	/// Level 2 is reached by launching with a temporary prefs file that already holds its unlock
	/// line.
	/// </summary>
	static void CarLevel()
	{
		string prefs = Path.GetTempFileName();
		File.WriteAllLines(prefs, new[] { "isLevel_2_unlocked=1" });
		Play.Launch(prefs);
		Play.StartLevel(2);
	}

	/// <summary>
	/// Returns a getter rather than a point, so ColliderBody's position is read whenever the getter
	/// is called. dx shifts that position along world x.
	/// </summary>
	static Func<Vector3> Body(Component c, float dx = 0) { return () => c.transform.Find("ColliderBody").position + new Vector3(dx, 0, 0); }

	/// <summary>Whether the enemy's shot flash shows within this many seconds.</summary>
	static bool FiresWithin(classEnemy e, float seconds)
	{
		// The loop runs seconds times Game.FrameRate rounds and each round waits 0.025 s, so the
		// time covered equals seconds only when FrameRate is 40; with 40, a call for 3 seconds
		// makes 120 checks. The flash counts as shown only at an alpha of exactly 1.
		for (int i = 0; i < seconds * Game.FrameRate; i++)
		{
			Game.Wait(0.025f);
			if (e.childFlashScript.GetComponent<Renderer>().material.color.a == 1) return true;
		}
		return false;
	}

	[Fact]
	public void AlarmedEnemiesHideMoveDieFadeAndRespawn()
	{
		Play.Launch();
		Play.StartLevel(1);
		classEnemy ahead = Enemy("EnemyAhead"), sheltered = Enemy("EnemyWithHostage"), walker = Enemy("EnemyMoving");
		Game.Wait(3);
		Assert.True(sheltered.isHidden);
		Assert.Equal(walker.initialPos, walker.transform.position);

		Play.Shoot(Body(ahead));
		Assert.True(classGun.alarm);
		Assert.Equal(1, classGun.EnemyCount);
		Assert.True(ahead.isDead);
		bool unhid = false, walkedToLeftShelter = false;
		// Ten seconds in 0.05 s waits. Each flag needs to turn true only once: the sheltered enemy
		// out of hiding and more than one unit right of where it started, and the walker in its
		// left shelter at least moveDelta left of where it started.
		for (int i = 0; i < 200; i++)
		{
			Game.Wait(0.05f);
			unhid |= !sheltered.isHidden && sheltered.transform.position.x > sheltered.initialPos.x + 1;
			walkedToLeftShelter |= walker.isInLeftShelter && walker.transform.position.x <= walker.initialPos.x - walker.moveDelta;
		}
		Assert.True(unhid);
		Assert.True(walkedToLeftShelter);
		// By this point the first victim has respawned once, is fully opaque, and must fire within
		// engageDelay plus 2 seconds.
		Assert.False(ahead.isDead);
		Assert.Equal(1, ahead.respawnNumber);
		Assert.Equal(1, ahead.GetComponent<Renderer>().material.color.a);
		Assert.True(FiresWithin(ahead, ahead.engageDelay + 2));
	}

	[Fact]
	public void AnEnemyInTheOpenKilledAfterItEngagedFiresAgainOnceRespawned()
	{
		Play.Launch();
		Play.StartLevel(1);
		classEnemy ahead = Enemy("EnemyAhead");
		// Setting the alarm directly stands in for a first kill. Waiting engageDelay plus half a
		// second lets the enemy engage before it is shot.
		classGun.alarm = true;
		Game.Wait(ahead.engageDelay + 0.5f);
		Play.Shoot(Body(ahead));
		Assert.True(ahead.isDead);
		// Polls for up to 400 × 0.025 = 10 s until the first respawn, then waits a quarter second
		// more before checking that the enemy is out in the open and fires.
		for (int i = 0; i < 400 && ahead.respawnNumber == 0; i++) Game.Wait(0.025f);
		Game.Wait(0.25f);
		Assert.False(ahead.isHidden);
		Assert.True(FiresWithin(ahead, 5));
	}

	[Fact]
	public void AnAlarmRestartedWhileDeadThatEndsInTheRespawnDelayLeavesTheEnemyInPlace()
	{
		Play.Launch();
		Play.StartLevel(1);
		classEnemy ahead = Enemy("EnemyAhead");
		// The kill raises the alarm. The alarm is then cleared until the enemy hides, and
		// restarted with an engage delay of 0.1 s; the enemy and its body and head colliders must
		// still be at their starting heights and place.
		Play.Shoot(Body(ahead));
		classGun.alarm = false;
		for (int i = 0; i < 400 && !ahead.isHidden; i++) Game.Wait(0.025f);
		ahead.engageDelay = 0.1f;
		classGun.alarm = true;
		Game.Wait(1);
		Assert.Equal(ahead.initialPos, ahead.transform.position);
		Assert.Equal(ahead.colliderInitialPos[0], ahead.transform.Find("ColliderBody").position.y);
		Assert.Equal(ahead.colliderInitialPos[1], ahead.transform.Find("ColliderHead").position.y);
	}

	[Fact]
	public void AnEnemyPastItsLastRespawnStaysGone()
	{
		Play.Launch();
		Play.StartLevel(1);
		classEnemy ahead = Enemy("EnemyAhead");
		// With respawnNumberMax at 0 the first kill is final: after 8 s the enemy is still dead,
		// faded to zero alpha, and its body collider is off.
		ahead.respawnNumberMax = 0;
		Play.Shoot(Body(ahead));
		Game.Wait(8);
		Assert.True(ahead.isDead);
		Assert.True(ahead.GetComponent<Renderer>().material.color.a <= 0);
		Assert.False(ahead.transform.Find("ColliderBody").GetComponent<Collider>().enabled);
	}

	[Fact]
	public void EnemyBulletsHitThePlayerUntilHeRollsOverAndLoses()
	{
		CarLevel();
		classEnemy gunman = Enemy("Enemy1");
		classEnemyCar car = GameObject.Find("EnemyCar").GetComponent<classEnemyCar>();
		// A shot just left of the tyre stops the car without killing it, and no damage texture
		// shows yet.
		Play.Shoot(() => GameObject.Find("Tyre").transform.position + new Vector3(-0.5f, 0, 0));
		Game.Wait(1);
		Assert.Equal(0, car.speed);
		Assert.False(car.isDead);
		Assert.False(Play.Shows("textureDamage"));
		// Waits up to 60 s for the first hit. Health is then between 91 and 100 inclusive, the
		// gunman is out of hiding, and his first bullet has no parent.
		for (int i = 0; i < 2400 && classGun.health == 100; i++) Game.Wait(0.025f);
		Assert.False(gunman.isHidden);
		Assert.Null(gunman.bulletScript[0].transform.parent);
		Assert.InRange(classGun.health, 91, 100);
		Assert.Contains("texture textureDamage 0 0 854 480", Host.Screen());
		Assert.Contains("bulletHit", Host.sounds);
		Assert.Contains("bulletFly", Host.sounds);
		// Waits up to 120 s for the player to die. Health is then 0, and 1.1 s later the gun has
		// rolled to 56 degrees about z.
		for (int i = 0; i < 4800 && !Play.Gun.isPlayerDead; i++) Game.Wait(0.025f);
		Assert.Equal(0, classGun.health);
		Game.Wait(1.1f);
		Assert.Equal(56, Play.Gun.transform.rotation.eulerAngles.z, 1);
		Game.Wait(2.5f);
		Assert.Contains("texture textureDeath 0 0 854 480", Host.Screen());
		Game.Wait(2);
		List<string> screen = Host.Screen();
		// The death texture line must come before the first textTooBad line in the same screen
		// listing. A missing entry gives -1 from either search, so the range check also fails in
		// that case.
		Assert.InRange(screen.IndexOf("texture textureDeath 0 0 854 480"), 0, screen.FindIndex(l => l.StartsWith("texture textTooBad ")));
	}

	[Fact]
	public void HostageRisesWithItsCaptorAndDucksWhenHeDies()
	{
		Play.Launch();
		Play.StartLevel(1);
		classEnemy captor = Enemy("EnemyWithHostage");
		classHostage hostage = captor.childHostageScript;
		classGun.alarm = true;
		// Polls for up to 10 s until the captor comes out of hiding; the hostage then shows frame
		// 3.
		for (int i = 0; i < 400 && captor.isHidden; i++) Game.Wait(0.025f);
		Assert.Equal(3, hostage.hostFrameNumber);
		// A shot half a unit right of the captor's position kills him. Half a second later the
		// hostage is fully transparent, its collider is off, and the level is not lost.
		Play.Shoot(() => captor.transform.position + new Vector3(0.5f, 0, 0));
		Assert.True(captor.isDead);
		Game.Wait(0.5f);
		Assert.Equal(0, hostage.GetComponent<Renderer>().material.color.a);
		Assert.False(hostage.transform.Find("HostColliderBody").GetComponent<Collider>().enabled);
		Assert.False(classGun.loseCase);
	}

	[Fact]
	public void ShootingTheHostageLosesTheLevel()
	{
		Play.Launch();
		Play.StartLevel(1);
		// Hitting the hostage's collider sets loseCase within 0.2 s. Two seconds later the lose
		// screen shows without a Next button, and Repeat leads back to the first mission
		// description.
		Play.Shoot(() => GameObject.Find("HostColliderBody").transform.position);
		Game.Wait(0.2f);
		Assert.True(classGun.loseCase);
		Game.Wait(2);
		Assert.True(Play.Shows("textTooBad"));
		Assert.False(Play.Shows("texButtonsNext"));
		Play.Tap("texButtonsRepeat");
		Assert.True(Play.Shows("missionDiscription[0]"));
	}

	[Fact]
	public void ShotFuelTankExplodesAndStopsTheCarAndItsGunmanEngages()
	{
		CarLevel();
		classEnemyCar car = GameObject.Find("EnemyCar").GetComponent<classEnemyCar>();
		classEnemy driver = Enemy("EnemyDriver"), gunman = Enemy("Enemy1");
		Assert.True(car.transform.Find("ParticlesDust").GetComponent<ParticleSystem>().isPlaying);
		float x = car.transform.position.x, turn = car.transform.Find("PoliceLight").rotation.eulerAngles.y;
		// A shot half a unit left of the car's centre pushes the car back along x, turns the
		// police light, adds FuelExplosion under ExplosionPlace, starts the smoke and hides the
		// driver.
		Play.Shoot(() => car.transform.position + new Vector3(-0.5f, 0, 0));
		Assert.True(car.transform.position.x < x);
		Assert.NotEqual(turn, car.transform.Find("PoliceLight").rotation.eulerAngles.y);
		Assert.True(car.isDead);
		Assert.NotNull(car.transform.Find("ExplosionPlace/FuelExplosion"));
		Assert.True(car.transform.Find("ParticlesSmoke").GetComponent<ParticleSystem>().isPlaying);
		Assert.True(driver.driverHidden);
		Game.Wait(2);
		Assert.Equal(0, car.speed);
		Assert.False(car.transform.Find("ParticlesDust").GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal(driver.hideFrames[1], driver.frameNumber);
		Game.Wait(3);
		Assert.False(gunman.isHidden);
	}

	[Fact]
	public void KilledDriverStopsTheCar()
	{
		CarLevel();
		classEnemyCar car = GameObject.Find("EnemyCar").GetComponent<classEnemyCar>();
		// Killing the driver leaves EnemyCount at 0, and two seconds later the car has stopped but
		// is not dead.
		Play.Shoot(() => GameObject.Find("EnemyDriver").transform.position + new Vector3(-0.5f, 0, 0));
		Assert.True(Enemy("EnemyDriver").isDead);
		Assert.Equal(0, classGun.EnemyCount);
		Game.Wait(2);
		Assert.Equal(0, car.speed);
		Assert.False(car.isDead);
	}

	[Fact]
	public void CarPastTheLineLosesTheLevel()
	{
		CarLevel();
		// The car has not caused a loss after 40 s but has after 60 s.
		Game.Wait(40);
		Assert.False(classGun.loseCase);
		Game.Wait(20);
		Assert.True(classGun.loseCase);
	}

	[Fact]
	public void ZombiesWalkToTheTargetAndReachingItLoses()
	{
		Play.Launch();
		Play.Gun.UnlockLevels();
		Play.StartLevel(10);
		GameObject zombie = GameObject.Find("zombieLeft");
		Vector3 target = GameObject.Find("ZombieTarget").transform.position;
		// After one second the zombie is 2 units closer to its target, to one decimal place.
		float distance = (target - zombie.transform.position).magnitude;
		Game.Wait(1);
		Assert.Equal(distance - 2, (target - zombie.transform.position).magnitude, 1);
		// Waits up to 40 s for the loss; at least one zombie must then be within 0.1 of the
		// target.
		for (int i = 0; i < 1600 && !classGun.loseCase; i++) Game.Wait(0.025f);
		Assert.Contains(Host.All<classZombie>(), z => (target - z.transform.position).magnitude < 0.1f);
		Game.Wait(2.1f);
		Assert.True(Play.Shows("textTooBad"));
	}

	[Fact]
	public void HeadShotOrTwoBodyShotsKillAZombie()
	{
		Play.Launch();
		Play.Gun.UnlockLevels();
		Play.StartLevel(10);
		classZombie first = GameObject.Find("zombieLeft").GetComponent<classZombie>();
		// The first body shot leaves the zombie alive and the second kills it. A single head shot
		// kills the next one, which brings EnemyCount to 2.
		Play.Shoot(Lead(first, "ZombieBody"));
		Assert.False(first.dead);
		Play.Shoot(Lead(first, "ZombieBody"));
		Assert.True(first.dead);
		Assert.Equal(1, classZombieInst.zombieDeadCount);
		classZombie second = GameObject.Find("zombieRight").GetComponent<classZombie>();
		Play.Shoot(Lead(second, "ZombieHead"));
		Assert.True(second.dead);
		Assert.Equal(2, classGun.EnemyCount);
	}

	/// <summary>
	/// The aim is the part's current position moved 2 × 0.35 = 0.7 units along the zombie's
	/// direction toward its first target.
	/// </summary>
	static Func<Vector3> Lead(classZombie zombie, string part)
	{
		return () => zombie.transform.Find(part).position + zombie.toTarget_1_direction * 2 * 0.35f;
	}

	[Fact]
	public void EveryZombieDeadAfterTheLastWaveWins()
	{
		Play.Launch();
		Play.Gun.UnlockLevels();
		Play.StartLevel(10);
		// Up to 300 rounds: shoot the head of the first living zombie, or wait 0.1 s when none is
		// alive, until the level is won or lost.
		for (int i = 0; i < 300 && !classGun.winCase && !classGun.loseCase; i++)
		{
			classZombie next = Host.All<classZombie>().Find(z => !z.dead);
			if (next == null) Game.Wait(0.1f);
			else Play.Shoot(Lead(next, "ZombieHead"));
		}
		Assert.True(classGun.winCase);
		Assert.Equal(3, GameObject.Find("ZombieInst").GetComponent<classZombieInst>().waveNumber);
		// Winning on the third wave must stop spawning, so zombieCount stays the same through the
		// 2.1 s before the win screen.
		int spawned = classZombieInst.zombieCount;
		Game.Wait(2.1f);
		Assert.True(Play.Shows("textGoodJob"));
		Assert.Equal(spawned, classZombieInst.zombieCount);
	}

	[Fact]
	public void KillTotalWinsUnlocksAndSavesTheNextLevel()
	{
		string prefs = Play.Launch();
		Play.StartLevel(1);
		string[] names = { "EnemyAhead", "EnemyMoving", "EnemyWithHostage" };
		// Cycles through the three enemies, waiting half a second instead of shooting whenever one
		// is dead or has its body collider off. Each shot leads by 0.4 + moveSpeed × 0.3 along x;
		// for example, a moveSpeed of 2 gives 1.0.
		for (int i = 0; i < 400 && classGun.EnemyCount < 16; i++)
		{
			classEnemy e = Enemy(names[i % 3]);
			if (e.isDead || !e.transform.Find("ColliderBody").GetComponent<Collider>().enabled) { Game.Wait(0.5f); continue; }
			Play.Shoot(() => e.transform.Find("ColliderBody").position + new Vector3(0.4f + e.moveSpeed * 0.3f, 0, 0));
		}
		Assert.Equal(16, classGun.EnemyCount);
		Game.Wait(2.1f);
		Assert.True(Play.Shows("textGoodJob"));
		// Sixteen kills win the level. Level 2 is unlocked both in targetUnlocked[1] and in the
		// prefs file whose path Launch returned, and Next opens the second mission description.
		Assert.Equal(1, Play.Gun.targetUnlocked[1]);
		Assert.Contains("isLevel_2_unlocked=1", File.ReadAllText(prefs));
		Play.Tap("texButtonsNext");
		Assert.True(Play.Shows("missionDiscription[1]"));
	}
}
