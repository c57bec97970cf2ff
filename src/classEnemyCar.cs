/*
 * Drives an enemy car leftward across the scene, animating it from a square sprite sheet and
 * reacting to fuel and tyre hits. Start plays the dust and shadow particles, sizes the texture
 * tiles and launches Moving, which steps frameNumber. Update moves the car by speed unless paused
 * and turns frameNumber into a texture offset. FuelExplosion and TyreExplosion both start CarStop,
 * which slows the car to zero and then raises the crew alarm, and both alert the driver.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class classEnemyCar : MonoBehaviour
{
	public bool isHidden;
	public float speed;
	[HideInInspector]
	public float frameNumber;
	[HideInInspector]
	public float setSign;
	[HideInInspector]
	public bool isAlarm;
	public bool isRespawning;
	public bool isLeft;
	public bool hasShelter;
	public bool isVisibleToOthers;
	public AudioClip soundEnemyFire;
	public GameObject enemyBullet;
	public GameObject bulletBody;
	public Vector2[] flashPosition;
	public Vector3 muzzlePosition;
	public float spriteDimension;
	public float frameDelayHide;
	public float frameDelayDeath;
	public Vector2 hideFrames;
	public float hideDelta;
	public float colliderDelta;
	public Vector2 deathFrames;
	public Vector2 deathFrames2;
	[HideInInspector]
	public float baseTileX;
	[HideInInspector]
	public float baseTileY;
	[HideInInspector]
	public float baseOffsetX;
	[HideInInspector]
	public float baseOffsetY;
	[HideInInspector]
	public bool isDead;
	[HideInInspector]
	public bool triggerOn;
	public GameObject fuelExplosion;
	[HideInInspector]
	public Vector3 initialPos;
	public int once;
	public int once2;
	public int once3;
	[HideInInspector]
	public bool isInFirePose;
	[HideInInspector]
	public classEnemyShotFlash childFlashScript;
	
	public virtual void  Start()
	{
		transform.Find("ParticlesDust").GetComponent<ParticleSystem>().Play();
		transform.Find("ParticlesShadow").GetComponent<ParticleSystem>().Play();
		childFlashScript = (classEnemyShotFlash)GetComponentInChildren(typeof(classEnemyShotFlash));
		// The sheet is spriteDimension by spriteDimension frames; with 4, each tile spans 0.25 of
		// the texture on each axis.
		baseTileX = 1 / spriteDimension;
		baseTileY = 1 / spriteDimension;
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(baseTileX, baseTileY));
		initialPos = transform.position;
		StartCoroutine(Moving());
	}
	
	public virtual IEnumerator  Moving()
	{
		for (int i = 0; i <= 19; i++)
		{
			if (!isDead)
			{
				frameNumber = i;
				// Above speed 1, reaching frame 19 sets i to 0 and the loop increment makes the
				// next frame 1, so frame 0 shows only once; at speed 1 or less the cycle ends on
				// 19. Once isDead is set, the remaining iterations pass without waiting.
				if (frameNumber == 19 && speed > 1) i = 0;
				yield return new WaitForSeconds(0.04f);
			}
		}
	}
	
	public virtual void  FuelExplosion()
	{
		if (!isDead)
		{
			isDead = true;
			GameObject expl = (GameObject)Instantiate(fuelExplosion, transform.Find("ExplosionPlace").transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
			expl.transform.parent = transform.Find("ExplosionPlace").transform;
			// Frame 20 lies past the 0 to 19 running cycle, and Moving stops writing frameNumber
			// once isDead is set.
			frameNumber = 20;
			transform.Find("ParticlesSmoke").GetComponent<ParticleSystem>().Play();
			
			StartCoroutine(CarStop());
		}
		transform.Find("EnemyDriver").GetComponent<classEnemy>().AlarmForDriver();
	} 
	
	public virtual IEnumerator  CarStop()
	{
		// Speed falls by 0.3 every 0.1 s, so a car at 3 stops in about 1 s; the crew alarm starts
		// only after the stop. once2 keeps a later hit or the driver's death from running it again.
		if (once2 == 1) yield break;
		once2 = 1;
		while (speed>0)
		{
			speed-=0.3f;
			if (speed < 0)
			{
				speed = 0;
				transform.Find("ParticlesDust").GetComponent<ParticleSystem>().Stop();
				transform.Find("ParticlesShadow").GetComponent<ParticleSystem>().Stop();
			}
			
			yield return new WaitForSeconds(0.1f);
		}
		StartCoroutine(transform.Find("Enemy1").GetComponent<classEnemy>().Alarm());
	} 

	public virtual void  TyreExplosion()
	{ 
		if (!isDead) frameNumber = 19;
		// Runs even when already dead; CarStop itself runs only once.
		StartCoroutine(CarStop());
		transform.Find("EnemyDriver").GetComponent<classEnemy>().AlarmForDriver();
	}
	
	public virtual void  Passed()
	{
		classGun.loseCase = true;
	}
	
	public virtual void  Update()
	{
		// once3 makes Passed fire only the first time the car crosses x = -75.
		if (transform.position.x < -75 && once3 ==0) {
			Passed();
			once3 = 1;
		}
		if (!classGun.isPaused) { transform.position = new Vector3 (transform.position.x - speed * Time.deltaTime, transform.position.y, transform.position.z); }
		if (classGun.alarm && once == 0) {
				once = 1;
		}
		// With spriteDimension 4 and frame 6, offset x is 1.5 and y is floor(1.5) × 0.25 = 0.25,
		// so y moves one row for each full texture width that x covers.
		baseOffsetX = baseTileX * frameNumber;
		baseOffsetY = Mathf.Floor(baseOffsetX) * baseTileY;
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(baseOffsetX, baseOffsetY));	
	}
	
	public virtual void  Main()
	{
	}
	
}
