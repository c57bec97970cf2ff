/*
 * Holds a two-axis smoothing value that starts at 20 on each axis; the setter raises any component
 * below 0.1 to 0.1.
 */
using System;
using UnityEngine;

[Serializable]
public class MyClass1 : MonoBehaviour		//not EDITOR
{
	private Vector2 _smoothing;
	
	public MyClass1 () 
	{
		_smoothing = new Vector2(20.0f,20.0f);
	}
	
	public virtual Vector2 Smoothing 
	{
		get { return _smoothing; }
		set 
		{
			_smoothing = value;
			if ( _smoothing.x < 0.1f ) _smoothing.x = 0.1F; 
			if ( _smoothing.y < 0.1f ) _smoothing.y = 0.1F; 
		}
		
	}
}
