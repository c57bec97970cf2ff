using UnityEngine;

[System.Serializable]
public class classRenderOrder : MonoBehaviour {

	public int renderLayer;

	/// <summary>
	/// The render queue value is taken directly from renderLayer. Higher values draw later.
	/// </summary>
	public virtual void Start () {
		// Here, just to reduce the amount of variables in the sprite's inspector
		GetComponent<Renderer>().material.renderQueue = renderLayer;
	}

	public virtual void Main () {}
}
