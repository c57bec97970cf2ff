/*
 * Shows or hides the hole by toggling its renderer; the scope position and scale fields are stored
 * but not read by this class.
 */
using UnityEngine;

[System.Serializable]
public class classScopeHole : MonoBehaviour {

	public Vector3 parentScopeInitialPos;
	public Vector3 parentScopeRelativePos;
	public Transform parentScope;
	public Vector3 holeScaleVector;
	public float scaleVectorComponent;

	public virtual void Start () {

	}

	public virtual void MakeInvisible () {
		transform.GetComponent<Renderer>().enabled = false;
	}

	public virtual void MakeVisible () {
		transform.GetComponent<Renderer>().enabled = true;
	}

	public virtual void Main () {}
}
