/*
 * Spins the light about its vertical axis by 4 degrees every rendered frame, so turn speed follows
 * frame rate.
 */
using UnityEngine;

[System.Serializable]
public class classPoliceLight : MonoBehaviour {

	public virtual void Start () {

	}

	public virtual void Update () {
		
		// Make light rotate
		Quaternion rot = transform.rotation;
		Vector3 euler = rot.eulerAngles;
		euler.y += 4;
		rot.eulerAngles = euler;
		transform.rotation = rot;
	}

	public virtual void Main () {}

}
