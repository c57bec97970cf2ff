/*
 * Switch passes a SwitchWeapon message to the parent object's components; the other methods do
 * nothing.
 */
using UnityEngine;

[System.Serializable]
public class classScope : MonoBehaviour {

	public virtual void Start () {

	}

	public virtual void Switch () {
		transform.parent.SendMessage ("SwitchWeapon");
	}

	public virtual void StopAnim () {
	}

	public virtual void Update () {

	}

	public virtual void Main () {}
}
