/*
 * Moves one enemy bullet from its car's muzzle toward a fixed target point with random scatter,
 * and plays hit or fly-by sounds on trigger contact. Start parks it at a fixed point with speed 0.
 * PutBulletToMuzzle detaches it, places it at the muzzle and re-aims it. Update advances it along
 * its own forward axis.
 */
using System;
using UnityEngine;

[Serializable]
public class classEnemyBullet : MonoBehaviour
{
	[HideInInspector]
	public Vector3 playerPosition;
	[HideInInspector]
	public Vector3 enemyMuzzlePosition;
	[HideInInspector]
	public AudioClip bulletFly;
	[HideInInspector]
	public AudioClip bulletHit;
	public float delta;
	[HideInInspector]
	public Vector3 bulletDirectionRnd;
	[HideInInspector]
	public float bulletSpeed;
	
	public virtual void  Start()
	{
		// The muzzle point is the parent's EnemyShotSprite child shifted by delta on x, captured
		// here because PutBulletToMuzzle later clears the parent.
		enemyMuzzlePosition = transform.parent.transform.Find("EnemyShotSprite").transform.position+new Vector3(delta,0,0);
		bulletSpeed = 0;
		transform.position = new Vector3(100,2,-15);
		// Each axis gets its own offset in [-enemyScatter, enemyScatter], so the aim misses the
		// target point by up to that much per axis.
		bulletDirectionRnd = new Vector3(UnityEngine.Random.Range(-1 * classGun.enemyScatter, classGun.enemyScatter), UnityEngine.Random.Range(-1 * classGun.enemyScatter, classGun.enemyScatter), UnityEngine.Random.Range(-1 * classGun.enemyScatter, classGun.enemyScatter));
		playerPosition = new Vector3(100, 2, 0);
		transform.LookAt(playerPosition + bulletDirectionRnd);
	}
	
	public virtual void  OnTriggerEnter( Collider other)
	{
		if (other.tag == "PlayerCollider")
		{
			AudioSource.PlayClipAtPoint(bulletHit, transform.position, UnityEngine.Random.Range(0.1f, 0.3f));
			other.SendMessage("HasBeenHit", 0f);
		}
		if (other.tag == "PlayerNear") AudioSource.PlayClipAtPoint(bulletFly, transform.position, UnityEngine.Random.Range(0.1f, 0.9f));
	}
	
	public virtual void  PutBulletToMuzzle()
	{
		transform.parent = null;
		transform.position = enemyMuzzlePosition;
		bulletDirectionRnd = new Vector3(UnityEngine.Random.Range(-1 * classGun.enemyScatter, classGun.enemyScatter), UnityEngine.Random.Range(-1 * classGun.enemyScatter, classGun.enemyScatter), UnityEngine.Random.Range(-1 * classGun.enemyScatter, classGun.enemyScatter));
		transform.LookAt(playerPosition + bulletDirectionRnd);
	}
	
	public virtual void  Update()
	{
		transform.Translate(Vector3.forward * Time.deltaTime * bulletSpeed, Space.Self);
		// Speed drops to 0 once z reaches -5, leaving the bullet there until it is fired again.
		if (transform.position.z <= -5) bulletSpeed = 0;
	}
	
	public virtual void  Main()
	{
	}
	
}
