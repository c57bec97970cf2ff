using UnityEngine;
using System.Collections;

[System.Serializable]
public class classSpriteAnim : MonoBehaviour {

	public int i = 1;
	public int j = 1;
	public float hitTileX;
	public float hitTileY;
	public bool isFuel;
	public float hitOffsetX;
	public float hitOffsetY;
	public float hitSpriteDimension;
	public float numberOfFrames;
	public float frameDelay;
	public Vector3 hitRotation;
	public float hitAngle;

	/// <summary>
	/// Worked example: a dimension of 3 gives 9 frames and a tile size of 1/3 in each direction.
	/// </summary>
	public virtual void Start () {

		// The size of the sprite image is calculated, based on the total amount of frames:
		numberOfFrames = hitSpriteDimension*hitSpriteDimension;
		hitTileX = 1 / hitSpriteDimension;
		hitTileY = 1 / hitSpriteDimension;
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(hitTileX, hitTileY));

		// Fuel effects animate as soon as they spawn. Other effects wait for a hit to start them.
		if (isFuel) StartCoroutine(AnimateSprite ());
	}

	// Animates sprite based on its amount of frames:
	public virtual void RunAnim () { StartCoroutine(AnimateSprite ()); }

	/// <summary>
	/// Plays every frame once, then leaves the last frame showing. Calling it again while it is
	/// still running starts a second loop that competes for the texture offset.
	/// </summary>
	public virtual IEnumerator AnimateSprite () {

		// The animation runs once through all frames, with the set delay between them:

		for (int hitFrameNumber = 0; hitFrameNumber < numberOfFrames; hitFrameNumber++) {

			// The top left vertex of mesh texture gets its coordinates calculated on each frame,
			// according to the current frame number and sprite's dimension:
			// Horizontal coordinate:
			hitOffsetX = hitTileX*hitFrameNumber;
			// Vertical coordinate: floor value is multiplied by vertical size:
			hitOffsetY = Mathf.Floor(hitOffsetX) * hitTileY;
			// The texture is displayed based on off-retrieved vertices:
			GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(hitOffsetX, hitOffsetY));

			// Total length is numberOfFrames times frameDelay. For example, 9 frames at 0.05 s
			// take 0.45 s.
			yield return new WaitForSeconds (frameDelay);
		}
	}

	public virtual void Update () {
	}

	public virtual void Main () {}
}
