/*
 * Builds one sprite object per test and steps the host's frame loop to check the effect scripts
 * and MyClass1 through what they change on the object. Sprite resets the host, silences its output
 * and sets the frame rate to 40 before making the object and its Renderer. The tests then read the
 * material's texture offset and scale, render queue, alpha, the Renderer's enabled flag and the
 * object's rotation after set numbers of steps.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The effect scripts and MyClass1, on objects made as a scene would hold them.</summary>
public class EffectsTests
{
	static GameObject Sprite()
	{
		Host.Reset();
		Host.Out = System.IO.TextWriter.Null;
		Application.targetFrameRate = 40;
		GameObject go = new GameObject("sprite");
		go.AddComponent<Renderer>();
		return go;
	}

	[Fact]
	public void FuelSpriteSheetPlaysEachFrameOnceThenStops()
	{
		classSpriteAnim anim = Sprite().AddComponent<classSpriteAnim>();
		anim.hitSpriteDimension = 3;
		anim.frameDelay = 0.05f;
		anim.isFuel = true;
		List<Vector2> shown = new List<Vector2>();
		// An offset is recorded only when its x differs from the last one recorded, so each run of
		// equal frames counts once. Nine entries for a dimension of 3 is a 3 by 3 sheet, x grows
		// by a third per frame, and shown[3].y of one third marks a new row.
		for (int i = 0; i < 30; i++)
		{
			Host.Step();
			Vector2 offset = anim.GetComponent<Renderer>().material.GetTextureOffset("_MainTex");
			if (shown.Count == 0 || shown[shown.Count - 1].x != offset.x) shown.Add(offset);
		}
		Assert.Equal(9, shown.Count);
		Assert.Equal(1f / 3, shown[1].x, 4);
		Assert.Equal(2f / 3, shown[2].x, 4);
		Assert.Equal(1f / 3, shown[3].y, 4);
		Assert.Equal(8f / 3, shown[8].x, 4);
		Assert.Equal(1f / 3, anim.GetComponent<Renderer>().material.GetTextureScale("_MainTex").x, 4);
	}

	[Fact]
	public void HitSpriteWaitsForItsHit()
	{
		classSpriteAnim anim = Sprite().AddComponent<classSpriteAnim>();
		anim.hitSpriteDimension = 2;
		anim.frameDelay = 0.05f;
		// Five steps with no hit must leave the offset at 0. After RunAnim, eight steps reach x =
		// 1.5, three frames of one half each on a sheet 2 wide.
		for (int i = 0; i < 5; i++) Host.Step();
		Assert.Equal(0, anim.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x);
		anim.RunAnim();
		for (int i = 0; i < 8; i++) Host.Step();
		Assert.Equal(1.5f, anim.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x, 4);
	}

	[Fact]
	public void RenderOrderShotFlashesScopeHoleAndPoliceLight()
	{
		GameObject go = Sprite();
		go.AddComponent<classRenderOrder>().renderLayer = 3100;
		go.AddComponent<classShotFlash>();
		classEnemyShotFlash enemyFlash = go.AddComponent<classEnemyShotFlash>();
		go.AddComponent<classScopeHole>();
		go.AddComponent<classPoliceLight>();
		Material material = go.GetComponent<Renderer>().material;
		// After one step the render queue has taken renderLayer, the flash alpha is 0, and the
		// police light stands at 4 degrees about y.
		Host.Step();
		Assert.Equal(3100, material.renderQueue);
		Assert.Equal(0, material.color.a);
		Assert.Equal(4, go.transform.rotation.eulerAngles.y, 3);

		// The alpha is already 1 straight after StartCoroutine, before any step, and two steps
		// later it is 0 again.
		enemyFlash.StartCoroutine(enemyFlash.ShotFlash());
		Assert.Equal(1, material.color.a);
		Host.Step(); Host.Step();
		Assert.Equal(0, material.color.a);

		go.SendMessage("MakeInvisible");
		Assert.False(go.GetComponent<Renderer>().enabled);
		go.SendMessage("MakeVisible");
		Assert.True(go.GetComponent<Renderer>().enabled);
		for (int i = 0; i < 100; i++) Host.Step();
		Assert.Equal(52, go.transform.rotation.eulerAngles.y, 2);
	}

	[Fact]
	public void SmoothingKeepsBothAxesAtATenthOrMore()
	{
		// Smoothing starts with x at 20. Any axis set below 0.1, including 0 and negative values,
		// reads back as 0.1, while 5 is kept as it was.
		MyClass1 smoothing = Sprite().AddComponent<MyClass1>();
		Assert.Equal(20, smoothing.Smoothing.x);
		smoothing.Smoothing = new Vector2(0, -3);
		Assert.Equal(0.1f, smoothing.Smoothing.x);
		Assert.Equal(0.1f, smoothing.Smoothing.y);
		smoothing.Smoothing = new Vector2(5, 0.05f);
		Assert.Equal(5, smoothing.Smoothing.x);
		Assert.Equal(0.1f, smoothing.Smoothing.y);
	}
}
