/*
 * Resolves a shot fired from this object's position along its forward axis. shotBullet1 first
 * raycasts to estimate a flight delay from the hit object's depth, waits it out, then raycasts
 * again and acts on the tag of whatever is hit then. Ground and tyre hits reuse three smoke
 * sprites in turn, and body and head hits reuse the blood sprite. Each tagged hit except ground
 * calls the matching component on the collider's parent object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class classSphereHelper : MonoBehaviour {

	public RaycastHit hit0;
	public Ray ray0;
	public RaycastHit hit;
	public Ray ray;

	public float bulletFlyTime;

	public GameObject bulletBody;
	public GameObject explosion1;
	public GameObject explosion2;

	public GameObject SphereHit;

	/// <summary>
	/// Start fills slots 0 to 2 by child name, so the array needs at least three elements set in
	/// the inspector.
	/// </summary>
	public Transform[] Smoke;
	public int smokeOrder = 0;

	public Transform[] Blood;
	public int bloodOrder = 0;
	
	public virtual void Start () {
		Smoke[0] = transform.Find("SmokeSprite0");
		Smoke[1] = transform.Find("SmokeSprite1");
		Smoke[2] = transform.Find("SmokeSprite2");

		Blood[0] = transform.Find("BloodSprite0");
	}

	public virtual IEnumerator shotBullet1 () {

		ray0 = new Ray (transform.position, transform.forward);
		// Example: a hit object at z 225 gives 225 / 450 = 0.5 seconds; on a miss, bulletFlyTime
		// keeps its previous value.
		if (Physics.Raycast (ray0, out hit0, 550))
			bulletFlyTime = hit0.transform.position.z / 450;

		yield return new WaitForSeconds(bulletFlyTime);
		
		// Casting again after the wait means a target that moved during the delay can be missed,
		// or a different one hit.
		ray = new Ray (transform.position, transform.forward);
		if (Physics.Raycast (ray, out hit, 550)) {
			if (hit.transform.tag == "Ground") {
				Smoke[smokeOrder].position = hit.point + new Vector3 (0, 0.8f, -0.5f);
				Smoke[smokeOrder].rotation = Quaternion.Euler(new Vector3 (Random.Range(40f, 120f), 90f, -90f));
				StartCoroutine (Smoke[smokeOrder].GetComponent<classSpriteAnim>().AnimateSprite ());
				smokeOrder++;
				// Cycles smokeOrder through 0, 1, 2, 0, so the oldest smoke sprite is the one
				// reused next.
				if (smokeOrder >= 3) smokeOrder = 0;
			}

			// The hit results possible are as following:
			// 1) EnemyCollider hit
			if (hit.transform.tag == "EnemyBody") {
				Blood[bloodOrder].position = hit.point + new Vector3 (0, 0.6f, -0.5f);
				Blood[bloodOrder].rotation = Quaternion.Euler(new Vector3 (Random.Range(50f, 120f), 90f, -90f));
				StartCoroutine (Blood[bloodOrder].GetComponent<classSpriteAnim>().AnimateSprite ());
				bloodOrder++;
				if (bloodOrder >= 0) bloodOrder = 0;

				// Tagged colliders sit on child objects, so the game logic component is fetched
				// from the parent.
				hit.transform.parent.gameObject.GetComponent<classEnemy>().HasBeenShot();
			}

			// 2) HostageCollider hit, for instant death
			if (hit.transform.tag == "HostageBody") {
				Blood[bloodOrder].position = hit.point + new Vector3 (0, 0.6f, -0.5f);
				Blood[bloodOrder].rotation = Quaternion.Euler(new Vector3 (Random.Range(60f, 120f), 90f, -90f));
				StartCoroutine (Blood[bloodOrder].GetComponent<classSpriteAnim>().AnimateSprite ());
				bloodOrder++;
				if (bloodOrder >= 0) bloodOrder = 0;

				hit.transform.parent.gameObject.GetComponent<classHostage>().HostageDeath();
			}

			// 3) FuelTank dedicated collider hit
			if (hit.transform.tag == "FuelTank") {
				// Fuel tank hits trigger the explosion only, with no smoke or blood sprite placed.
				hit.transform.parent.gameObject.GetComponent<classEnemyCar>().FuelExplosion();
			}

			// 4) Tyre dedicated collider hit
			if (hit.transform.tag == "Tyre") {
				Smoke[smokeOrder].position = hit.point + new Vector3 (0, 0.8f, -0.5f);
				Smoke[smokeOrder].rotation = Quaternion.Euler(new Vector3 (Random.Range(60f, 90f), 90f, -90f));
				StartCoroutine (Smoke[smokeOrder].GetComponent<classSpriteAnim>().AnimateSprite ());
				smokeOrder++;
				if (smokeOrder >= 3) smokeOrder = 0;

				hit.transform.parent.gameObject.GetComponent<classEnemyCar>().TyreExplosion();
			}

			// 5) Zombie BodyCollider dedicated collider hit
			if (hit.transform.tag == "ZombieBody") {
				Blood[bloodOrder].position = hit.point + new Vector3 (0, 0.6f, -0.5f);
				Blood[bloodOrder].rotation = Quaternion.Euler(new Vector3 (Random.Range(60f, 120f), 90f, -90f));
				StartCoroutine (Blood[bloodOrder].GetComponent<classSpriteAnim>().AnimateSprite ());
				bloodOrder++;
				if (bloodOrder >= 0) bloodOrder = 0;

				hit.transform.parent.gameObject.GetComponent<classZombie>().BodyShot();
			}

			// 6) Zombie HeadCollider dedicated collider hit
			if (hit.transform.tag == "ZombieHead") {
				Blood[bloodOrder].position = hit.point + new Vector3 (0, 0.6f, -0.5f);
				Blood[bloodOrder].rotation = Quaternion.Euler(new Vector3 (Random.Range(60f, 120f), 90f, -90f));
				// Unlike the other branches, the animation coroutine here is started by the blood
				// sprite's own component rather than by this one.
				Blood[bloodOrder].GetComponent<classSpriteAnim>().RunAnim ();
				bloodOrder++;
				if (bloodOrder >= 0) bloodOrder = 0;

				hit.transform.parent.gameObject.GetComponent<classZombie>().HeadShot();
			}
		}
	}

	public virtual void Main () {}
}
