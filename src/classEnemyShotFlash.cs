/*
 * Shows a muzzle flash by switching the material's alpha: Start hides it, and ShotFlash makes it
 * opaque for 0.05 seconds before hiding it again.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class classEnemyShotFlash : MonoBehaviour
{
	
	public virtual void  Start()
	{
		Color color = GetComponent<Renderer>().material.color;
		color.a = 0;
		GetComponent<Renderer>().material.color = color;
	}
	
	public virtual IEnumerator  ShotFlash()
	{
		Color color = GetComponent<Renderer>().material.color;
		color.a = 1.0f;
		GetComponent<Renderer>().material.color = color;
		yield return new WaitForSeconds(0.05f);
		
		Color color2 = GetComponent<Renderer>().material.color;
		color2.a = 0;
		GetComponent<Renderer>().material.color = color2;
	}
	
	public virtual void  Main()
	{
	}
	
}
