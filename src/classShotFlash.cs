/*
 * Sets the flash material's alpha to zero at start, so it begins invisible; ShotFlash has no body.
 */
using UnityEngine;

[System.Serializable]
public class classShotFlash : MonoBehaviour {
	
	// Use this for initialization
	public virtual void Start () {
		Color col = transform.GetComponent<Renderer>().material.color;
		col.a = 0;
		transform.GetComponent<Renderer>().material.color = col;
	}
	
	public virtual void ShotFlash () {}

	public virtual void Main () {}
}
