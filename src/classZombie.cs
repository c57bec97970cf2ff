/*
 * Moves a sprite-sheet enemy toward the object named ZombieTarget each frame and animates it by
 * shifting the material's texture offset by frameNumber. Walk cycles frameNumber while the enemy
 * is alive. HeadShot, or a second BodyShot, starts Death, which stops movement, counts the kill
 * once, plays frames 20 to 52 and then fades. Reaching the target starts Passed, which sets the
 * loss flag and fades the object until it is destroyed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class classZombie : MonoBehaviour
{
	public GameObject Target_1;
	public Vector3 toTarget_1_Vector;
	public Vector3 toTarget_1_direction;
	public float distanceToTarget;
	public float frameNumber;
	public bool dead;
	public bool fadeCase;
	public float baseTileX;
	public float speed;
	public float baseTileY;
	public float baseOffsetX;
	public float baseOffsetY;
	public float spriteDimension;
	public int bodyShotsNumber;
	public int enemyHealth;
	public int once;
	
	public virtual void Start ()
	{
		enemyHealth = 100;
		var c = GetComponent<Renderer>().material.color;
		c.a = 1;
		GetComponent<Renderer>().material.color = c;
		Target_1 = GameObject.Find("ZombieTarget");
		toTarget_1_Vector = Target_1.transform.position - transform.position;
		distanceToTarget = toTarget_1_Vector.magnitude;
		toTarget_1_direction = toTarget_1_Vector/distanceToTarget;
		StartCoroutine(Walk());
		// Each cell is 1/spriteDimension of the texture, so a spriteDimension of 8 gives a scale
		// of 0.125 on both axes.
		baseTileX = 1.0f/spriteDimension;
		baseTileY = 1.0f/spriteDimension;
		GetComponent<Renderer>().material.SetTextureScale ("_MainTex", new Vector2(baseTileX,baseTileY));
		
		transform.position = new Vector3 (transform.position.x + UnityEngine.Random.Range(-1.5f, 1.5f), transform.position.y, transform.position.z);
		transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z + UnityEngine.Random.Range(-1.5f, 1.5f));
	}
	
	public virtual IEnumerator Disappear (){
		for(int i = 0; i < 51; i++) {
		    var c = GetComponent<Renderer>().material.color;
		    c.a -= 0.02f;
		    GetComponent<Renderer>().material.color = c;
			yield return new WaitForSeconds(1);
		}
	}
	
	public virtual IEnumerator Death (){
			// The dead flag keeps repeated hits from counting one kill twice, and it also ends the
			// Walk loop.
			if(dead == false) {
				dead = true;
				classGun.EnemyCount += 1;
				classZombieInst.zombieDeadCount += 1;
				speed = 0;
				for(int i = 20; i <=52; i++) {
					frameNumber = i;
					yield return new WaitForSeconds (0.04f);
					
				}
				
				StartCoroutine(Disappear());
				
			}
	}
	
	public virtual IEnumerator Passed (){
		classGun.loseCase = true;
		for(int i = 0; i < 51; i++) {
		    var c = GetComponent<Renderer>().material.color;
		    c.a -= 0.02f;
		    GetComponent<Renderer>().material.color = c;
			// After about 50 steps of 0.02, alpha reaches zero and the object is destroyed, which
			// ends this coroutine too.
			if(GetComponent<Renderer>().material.color.a <= 0) Destroy(gameObject);
			yield return null;
		}
	}
	
	public virtual void HeadShot (){
		StartCoroutine(Death());	
	}
	
	public virtual void Idle (){
		frameNumber = 1;
	}
	
	public virtual void BodyShot ()
	{
		bodyShotsNumber++;
		if(bodyShotsNumber >= 2){
		StartCoroutine(Death());
		}		
	}
	
	public virtual IEnumerator Walk (){
	int i = 0;
	while(dead == false) {
				// The first cycle shows frames 0 to 19, and later cycles show 1 to 19, because i
				// resets to 0 and is incremented before it is assigned again.
				frameNumber = i;	
			if(i >= 19){
				i = 0;
			}
			i++;
			yield return new WaitForSeconds (0.075f);
	}
}
	
	public virtual void Update ()
	{
		toTarget_1_Vector = Target_1.transform.position - transform.position;
		distanceToTarget = toTarget_1_Vector.magnitude;
		toTarget_1_direction = toTarget_1_Vector/distanceToTarget;
		
		// Translate works in local space, so the direction's y and z components are swapped before
		// they are scaled by speed.
		if(distanceToTarget>0.1f)
		transform.Translate(new Vector3(
          	toTarget_1_direction[0],
          	toTarget_1_direction[2],
          	toTarget_1_direction[1])*speed*Time.deltaTime);
		else{
			// The once flag means Passed starts only on the first frame within 0.1 of the target.
			if(once == 0){
				StartCoroutine(Passed());
				once = 1;
			}
		}
		baseOffsetX = baseTileX * frameNumber;
		// With spriteDimension 8 and frame 10, the X offset is 1.25 and the Y offset is
		// floor(1.25)*0.125 = 0.125, so the row steps every eight frames.
		baseOffsetY = Mathf.Floor(baseOffsetX) * baseTileY; 

		GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", new Vector2(baseOffsetX,baseOffsetY));
	}
	
	public virtual void Main (){}
}
