/*
 * Spawns pairs of enemies around two child spawn points in timed waves, and declares a win once
 * every spawned enemy has died after the last wave. waveOn switches the shared zombieAppear flag
 * on for waveDuration and off for wavePause, then advances waveNumber. Wave checks that flag every
 * zombieRate seconds and spawns while it is on. The static counters are reset here and incremented
 * by spawns and by classZombie.Death.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class classZombieInst : MonoBehaviour
{
	public int i;
	public GameObject zombieLeft;
	public GameObject zombieRight;
	public float zombieRate;
	[System.NonSerialized]
	public static int zombieCount;
	[System.NonSerialized]
	public static int zombieDeadCount;
	public float waveDuration;
	public float wavePause;
	public int waveNumber;
	public int waveNumberMax;
	public bool zombieAppear;
	public Transform Place_1;
	public Transform Place_2;
	public int once;
	
	public virtual void Start ()
	{
		zombieCount = 0;
		zombieDeadCount = 0;
		Place_1 = transform.Find("ZombieBornPlace1");
		Place_2 = transform.Find("ZombieBornPlace2");
		StartCoroutine(waveOn());
		StartCoroutine(Wave());
	}
	
	public virtual IEnumerator waveOn (){
		while(waveNumber <= waveNumberMax){
			zombieAppear = true;
			yield return new WaitForSeconds(waveDuration);
			zombieAppear = false;
			yield return new WaitForSeconds(wavePause);
			waveNumber++;
			// The spawn interval shortens by half a second each wave, for example from 3 to 2.5
			// seconds.
			zombieRate -= 0.5f;
		}
	}
	
	public virtual IEnumerator Wave (){
		while(waveNumber <= waveNumberMax){
			if(zombieAppear == true) {
				Instantiate(zombieLeft, new Vector3(Random.Range(Place_1.position.x - 5, Place_1.position.x + 5),
												Place_1.position.y,
												Random.Range(Place_1.position.z - 2, Place_1.position.z + 2)),Quaternion.Euler(new Vector3(90, 180, 0)));
				
				Instantiate(zombieRight, new Vector3(Random.Range(Place_2.position.x - 5, Place_2.position.x + 5),
												Place_2.position.y,
												Random.Range(Place_2.position.z - 2, Place_2.position.z + 2)),Quaternion.Euler(new Vector3(90, 180, 0)));
				zombieCount += 2;
			}
			yield return new WaitForSeconds(zombieRate);
		}
	}
	
	public virtual void Update ()
	{
		// The once flag makes sure winCase is set only the first time all three conditions hold.
		if(zombieDeadCount >= zombieCount && waveNumber > waveNumberMax && once == 0){
			once = 1;
			classGun.winCase = true;
		}
	}
	
	public virtual void Main (){}
}
