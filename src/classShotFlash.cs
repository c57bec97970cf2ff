using UnityEngine;

[System.Serializable]
public class classShotFlash : MonoBehaviour {
	
	// Use this for initialization
	public virtual void Start () {
		float a = 0;
		Color col = transform.GetComponent<Renderer>().material.color;
		col.a = a;
		transform.GetComponent<Renderer>().material.color = col;
	}
	
	public virtual void ShotFlash () {}

	public virtual void Main () {}
}
