using UnityEngine;

/// <summary>
/// The level scenes. Their real layouts are scene data that the scripts don't hold, so each Level_N gets a
/// small layout placed in the line of the level's first aim: five SphereHelpers, the Ground, and enemies on
/// foot (one with a hostage), the car (Level_2) or the zombies (Level_10). The values are the inspector's.
/// </summary>
public static class Levels
{
	static Vector3 eye = new Vector3(100, 2, 0);
	static float aimHor, aimVert;

	/// <summary>A point seen from the player at these degrees off the level's first aim, this far away.</summary>
	public static Vector3 Ahead(float hor, float vert, float distance)
	{
		return eye + Quaternion.Euler(new Vector3(aimVert + vert, aimHor + hor, 0)) * Vector3.forward * distance;
	}

	public static void Build(int level)
	{
		aimHor = Game.Gun.angleHor;
		aimVert = Game.Gun.angleVert;
		for (int i = 1; i <= 5; i++) SphereHelper("SphereHelper" + i);
		GameObject ground = new GameObject("Ground");
		ground.transform.position = new Vector3(100, 0, 200);
		Game.Box(ground, "Ground", new Vector3(1000, 1000, 10));

		if (level == 2) Car();
		else if (level == 10) Zombies();
		else
		{
			Enemy("EnemyAhead", null, Ahead(0, 0, 90));
			classEnemy captor = Enemy("EnemyWithHostage", null, Ahead(6, 0, 90));
			captor.hasShelter = true;
			captor.isHidden = true;
			// He starts ducked, and Unhide lifts his hit boxes by colliderDelta a hide frame, so they start that much lower.
			Vector3 lift = new Vector3(0, (captor.hideFrames[1] - captor.hideFrames[0] + 1) * captor.colliderDelta, 0);
			foreach (string box in new[] { "ColliderBody", "ColliderHead" }) captor.transform.Find(box).position -= lift;
			captor.hasHostage = true;
			Hostage(captor.gameObject);
			classEnemy walker = Enemy("EnemyMoving", null, Ahead(-6, 0, 90));
			walker.isMoving = true;
		}
	}

	static void SphereHelper(string name)
	{
		GameObject helper = new GameObject(name);
		classSphereHelper script = helper.AddComponent<classSphereHelper>();
		script.Smoke = new Transform[3];
		script.Blood = new Transform[1];
		foreach (string sprite in new[] { "SmokeSprite0", "SmokeSprite1", "SmokeSprite2", "BloodSprite0" })
		{
			GameObject s = Game.Child(helper, sprite);
			s.AddComponent<Renderer>();
			classSpriteAnim anim = s.AddComponent<classSpriteAnim>();
			anim.hitSpriteDimension = 3;
			anim.frameDelay = 0.05f;
			s.AddComponent<classRenderOrder>().renderLayer = 3100;
		}
	}

	/// <summary>An enemy on foot with the children that classEnemy looks up.</summary>
	public static classEnemy Enemy(string name, GameObject parent, Vector3 at)
	{
		GameObject e = parent == null ? new GameObject(name) : Game.Child(parent, name);
		e.transform.position = at;
		e.AddComponent<Renderer>();
		Game.Box(Game.Child(e, "ColliderBody"), "EnemyBody", new Vector3(1.6f, 2.4f, 1));
		GameObject head = Game.Child(e, "ColliderHead");
		head.transform.localPosition = new Vector3(0, 1.6f, 0);
		Game.Box(head, "EnemyBody", new Vector3(0.8f, 0.8f, 1));
		GameObject muzzle = Game.Child(e, "EnemyShotSprite");
		muzzle.transform.localPosition = new Vector3(0.5f, 0.8f, -0.5f);
		muzzle.AddComponent<Renderer>();
		muzzle.AddComponent<classEnemyShotFlash>();
		Game.Child(e, "Blood").AddComponent<Renderer>();
		for (int i = 1; i <= 5; i++)
		{
			GameObject bullet = Game.Child(e, "EnemyBullets" + i);
			Game.Box(bullet, "Untagged", new Vector3(0.3f, 0.3f, 0.3f));
			Game.Placeholders(bullet.AddComponent<classEnemyBullet>());
		}
		classEnemy script = e.AddComponent<classEnemy>();
		script.bulletScript = new classEnemyBullet[5];
		script.spriteDimension = 8;
		script.hideFrames = new Vector2(1, 4);
		script.deathFrames = new Vector2(10, 17);
		script.frameDelayHide = 0.05f;
		script.frameDelayDeath = 0.05f;
		script.hideDelta = 0.3f;
		script.colliderDelta = 0.6f;
		script.engageDelay = 3;
		script.engageRndLower = -1;
		script.engageRndUpper = 1;
		script.isRespawning = true;
		script.respawnTime = 1;
		script.respawnNumberMax = 5;
		script.hasBloodSplash = true;
		script.isVisibleToOthers = true;
		script.moveSpeedDefined = 3;
		script.moveDelta = 8;
		Game.Placeholders(script);
		return script;
	}

	static void Hostage(GameObject captor)
	{
		GameObject h = Game.Child(captor, "Hostage");
		h.transform.localPosition = new Vector3(-2.4f, 0, -1);
		h.AddComponent<Renderer>();
		Game.Box(Game.Child(h, "HostColliderBody"), "HostageBody", new Vector3(1, 2, 0.5f));
		GameObject head = Game.Child(h, "HostColliderHead");
		head.transform.localPosition = new Vector3(0, 1.4f, 0);
		Game.Box(head, "HostageBody", new Vector3(0.6f, 0.6f, 0.5f));
		classHostage script = h.AddComponent<classHostage>();
		script.hostSpriteDimension = 4;
		script.hostHideFrames = new Vector2(1, 3);
		script.hostDeathFrames = new Vector2(4, 7);
		script.hostDownFrames = new Vector2(8, 10);
		script.hostFrameDelayHide = 0.05f;
		script.hostFrameDelayDeath = 0.05f;
		script.hostFrameDelayDown = 0.05f;
	}

	/// <summary>Level_2: a car that drives left across the aim, with its driver, its gunman and a police light.</summary>
	static void Car()
	{
		GameObject car = new GameObject("EnemyCar");
		car.transform.position = Ahead(0, 0, 100);
		car.AddComponent<Renderer>();
		foreach (string p in new[] { "ParticlesDust", "ParticlesShadow", "ParticlesSmoke" }) Game.Child(car, p).AddComponent<ParticleSystem>();
		GameObject place = Game.Child(car, "ExplosionPlace");
		place.transform.localPosition = new Vector3(-1, 0, -1);
		Game.Box(Game.Child(car, "FuelTank"), "FuelTank", new Vector3(4, 1.2f, 2));
		GameObject tyre = Game.Child(car, "Tyre");
		tyre.transform.localPosition = new Vector3(0, -1.4f, 0);
		Game.Box(tyre, "Tyre", new Vector3(4, 0.8f, 2));
		GameObject light = Game.Child(car, "PoliceLight");
		light.transform.localPosition = new Vector3(0, 1.6f, 0);
		light.AddComponent<Renderer>();
		light.AddComponent<classPoliceLight>();

		classEnemy driver = Enemy("EnemyDriver", car, car.transform.position + new Vector3(2, 1.5f, 0.5f));
		driver.isDriver = true;
		driver.isInCar = true;
		driver.isRespawning = false;
		classEnemy gunman = Enemy("Enemy1", car, car.transform.position + new Vector3(-2.5f, 1.5f, 0.5f));
		gunman.isInCar = true;
		gunman.isHidden = true;
		gunman.respawnNumberMax = 6;

		GameObject explosion = GameObject.CreatePrefab("FuelExplosion");
		explosion.AddComponent<Renderer>();
		classSpriteAnim anim = explosion.AddComponent<classSpriteAnim>();
		anim.isFuel = true;
		anim.hitSpriteDimension = 4;
		anim.frameDelay = 0.05f;
		explosion.AddComponent<classRenderOrder>().renderLayer = 3200;

		classEnemyCar script = car.AddComponent<classEnemyCar>();
		script.speed = 3;
		script.spriteDimension = 5;
		script.fuelExplosion = explosion;
		Game.Placeholders(script);
	}

	/// <summary>Level_10: waves of zombies from two birth places, walking to ZombieTarget in front of the player.</summary>
	static void Zombies()
	{
		GameObject target = new GameObject("ZombieTarget");
		target.transform.position = Ahead(0, 0, 12);
		GameObject inst = new GameObject("ZombieInst");
		Game.Child(inst, "ZombieBornPlace1").transform.position = Ahead(-6, 0, 70);
		Game.Child(inst, "ZombieBornPlace2").transform.position = Ahead(6, 0, 70);
		classZombieInst script = inst.AddComponent<classZombieInst>();
		script.zombieLeft = Zombie("zombieLeft");
		script.zombieRight = Zombie("zombieRight");
		script.zombieRate = 2;
		script.waveDuration = 4;
		script.wavePause = 4;
		script.waveNumber = 1;
		script.waveNumberMax = 2;
	}

	/// <summary>A zombie prefab, built for the spawn turn Euler(90, 180, 0): its local -z is world up, and the
	/// negative speed brings it to the target through Translate in its own axes.</summary>
	static GameObject Zombie(string name)
	{
		GameObject z = GameObject.CreatePrefab(name);
		z.AddComponent<Renderer>();
		Game.Box(Game.Child(z, "ZombieBody"), "ZombieBody", new Vector3(1.4f, 2, 1.4f));
		GameObject head = Game.Child(z, "ZombieHead");
		head.transform.localPosition = new Vector3(0, 0, -1.5f);
		Game.Box(head, "ZombieHead", new Vector3(0.7f, 0.7f, 0.7f));
		classZombie script = z.AddComponent<classZombie>();
		script.speed = -2;
		script.spriteDimension = 8;
		return z;
	}
}
