/*
 * Lowers the shared health in classGun by a random amount when hit, clamps it at zero and shows
 * damage.
 */
using UnityEngine;

[System.Serializable]
public class classPlayerCollider : MonoBehaviour {

	public int healthDecrement;

	public virtual void Start () {

	}

	public virtual void HasBeenHit () {
		classGun.health -= Random.Range (healthDecrement - 10, healthDecrement);
		if (classGun.health < 0) classGun.health = 0;
		classGun.textureDamageAlpha = 1;
	}

	public virtual void Main () {}
}
