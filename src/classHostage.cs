/*
 * Drives a flat sprite hostage from a square sprite-sheet: Start sizes the texture tile and
 * remembers the spawn position, while the coroutines step hostFrameNumber through inspector-set
 * frame ranges at fixed delays. Update reads hostFrameNumber every frame and turns it into a
 * texture offset, so the coroutines only ever change the number. Unhide plays the hide range
 * forward and then enables the head and body colliders, while Hide disables them first and plays
 * the range backward. Death and Down end by making the material transparent, and Respawn restores
 * opacity and frame 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class classHostage : MonoBehaviour {

	public float hostFrameNumber;
	[HideInInspector] public float hostSetSign;
	[HideInInspector] public float hostBaseTileX;
	[HideInInspector] public float hostBaseTileY;
	[HideInInspector] public float hostBaseOffsetX;
	[HideInInspector] public float hostBaseOffsetY;
	[HideInInspector] public bool hostIsDead;
	[HideInInspector] public Vector3 hostInitialPos;

	public bool hostIsHidden;
	public bool hostIsLeft;
	public float hostSpriteDimension;
	/// <summary>
	/// Inclusive first and last frame (x, y) of the hide animation; for example (2, 5) shows frames
	/// 2, 3, 4, 5 when unhiding and 5 down to 2 when hiding.
	/// </summary>
	public Vector2 hostHideFrames;
	public Vector2 hostDeathFrames;
	public Vector2 hostDownFrames;
	public float hostHideDelta;
	public float hostFrameDelayHide;
	public float hostFrameDelayDeath;
	public float hostFrameDelayDown;
	public int hostOnce;

	public virtual void Start () {

		// Horizontal direction of image movement, speed:
		if (hostIsLeft) hostSetSign = -1;
		else hostSetSign = 1;
		
		// The size of the sprite image is calculated, based on the total amount of frames:
		hostBaseTileX = 1.0f / hostSpriteDimension;
		// The sheet is treated as square, dimension by dimension frames; with hostSpriteDimension
		// 4 each tile covers 0.25 of the texture on both axes.
		hostBaseTileY = 1.0f / hostSpriteDimension;
		GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(hostBaseTileX, hostBaseTileY));
		
		// Initial values assignment:
		hostInitialPos = transform.position;
	}

	public virtual IEnumerator HostageUnhide () {
		if (!hostIsDead) {
			for (float i = hostHideFrames[0]; i <= hostHideFrames[1]; i += 1) {
				hostFrameNumber = i;
				yield return new WaitForSeconds (hostFrameDelayHide);
			}
			
			hostIsHidden = false;
			transform.Find("HostColliderHead").transform.GetComponent<Collider>().enabled = true;
			transform.Find("HostColliderBody").transform.GetComponent<Collider>().enabled = true;
		}
	}

	public virtual IEnumerator HostageHide () {

		transform.Find("HostColliderHead").transform.GetComponent<Collider>().enabled = false;
		transform.Find("HostColliderBody").transform.GetComponent<Collider>().enabled = false;
		
		for (float i = hostHideFrames[1]; i >= hostHideFrames[0]; i -= 1) {
			hostFrameNumber = i;
			yield return new WaitForSeconds (hostFrameDelayHide);
		}
	}

	public virtual void HostageDeath () { StartCoroutine(HostageDeathAnimation()); }

	public virtual IEnumerator HostageDeathAnimation () {
		for (float i = hostDeathFrames[0]; i <= hostDeathFrames[1]; i += 1) {
			hostFrameNumber = i;
			yield return new WaitForSeconds (hostFrameDelayDeath);
		}
			
		transform.Find("HostColliderHead").transform.GetComponent<Collider>().enabled = false;
		transform.Find("HostColliderBody").transform.GetComponent<Collider>().enabled = false;		
		HostageDisappear();
		// The loss flag is set only after the full death animation has played and the hostage has
		// disappeared.
		classGun.loseCase = true;
	}

	public virtual IEnumerator HostageDown () {

		// The fixed 0.3 second pause runs before the hostIsDead check, so the flag is read after
		// the wait.
		yield return new WaitForSeconds (0.3f);

		if (!hostIsDead) {
			for (float i = hostDownFrames[0]; i <= hostDownFrames[1]; i += 1) {
				hostFrameNumber = i;
				yield return new WaitForSeconds (hostFrameDelayDown);
			}			

			// Hiding works through alpha rather than by disabling the renderer, and HostageRespawn
			// undoes it by setting alpha back to 1.
			Color col = transform.GetComponent<Renderer>().material.color;
			col.a = 0;
			transform.GetComponent<Renderer>().material.color = col;
			
			transform.Find("HostColliderHead").transform.GetComponent<Collider>().enabled = false;
			transform.Find("HostColliderBody").transform.GetComponent<Collider>().enabled = false;
		}
	}

	public virtual void HostageRespawn () {
		hostFrameNumber = 0;

		Color col = transform.GetComponent<Renderer>().material.color;
		col.a = 1;
		transform.GetComponent<Renderer>().material.color = col;
		
		hostIsDead = false;
	}

	public virtual void HostageDisappear () {
		Color col = transform.GetComponent<Renderer>().material.color;
		col.a = 0;
		transform.GetComponent<Renderer>().material.color = col;
	}

	/// <summary>
	/// Example with hostSpriteDimension 4: frame 5 gives offset X 0.25 * 5 = 1.25 and offset Y
	/// floor(1.25) * 0.25 = 0.25.
	/// </summary>
	public virtual void Update () {
		// The top left vertex of mesh texture gets its coordinates calculated on each frame,
		// according to the current frame number and sprite's dimension:
		// Horizontal coordinate:
		hostBaseOffsetX = hostBaseTileX*hostFrameNumber;
		// Vertical coordinate: floor value is multiplied by vertical size:
		hostBaseOffsetY = Mathf.Floor(hostBaseOffsetX) * hostBaseTileY;
		// The texture is displayed based on off-retrieved vertices:
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", 
		                                                   new Vector2(hostBaseOffsetX, hostBaseOffsetY));
	}

	public virtual void Main () {}
}
