/*
 * Holds an unlit and a lit material; it has no behaviour itself.
 */
using UnityEngine;

[System.Serializable]
public class classReticle : MonoBehaviour {

	public Material Unlit;
	public Material Lit;

	public virtual void Start () {

	}

	public virtual void Main () {}
}
